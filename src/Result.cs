/*
 * Shows the battle outcome. Character sets Win or Lose and KeyAction sets Escape; while any of
 * them is true, Battle ignores input. Each draw shows the first true flag in the order Win, Lose,
 * Escape, and stops the marker animation.
 */
using System.Drawing;

// バトル結果
class Result : IDraw
{
    /// <summary>
    /// These are static so that Character, KeyAction and Battle can test them without a Result
    /// instance.
    /// </summary>
    public static bool Win = false;
    public static bool Lose = false;
    public static bool Escape = false;

    private SolidBrush sbBlack = new SolidBrush(Color.Black);
    private Font[] f = new Font[]{
        new Font("Yu Gothic UI", 36),
        new Font("Yu Gothic UI", 64)
    };

    public void draw(Graphics g)
    {
        if (!Program.TitleScene)
        {
            if (Win)
            {
                // 勝利
                g.DrawString("Win!", f[1], sbBlack, 350, 200);
                TimerProgram.mMarkAnime = false;
                MessageLog.mMark = "▶";
            }
            else if (Lose)
            {
                // 敗北
                g.DrawString("Lose", f[1], sbBlack, 350, 200);
                TimerProgram.mMarkAnime = false;
                MessageLog.mMark = "▶";
            }
            else if (Escape)
            {
                // 逃亡
                g.DrawString("あなたは逃げました。", f[0], sbBlack, 120, 50);
                TimerProgram.mMarkAnime = false;
                MessageLog.mMark = "▶";
            }
        }
    }
}
