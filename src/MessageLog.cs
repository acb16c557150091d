/*
 * Draws the battle menu and holds the menu state that KeyAction changes: static flags for the
 * selected command and the open mode, the cursor y positions, and the selected skill and enemy
 * rows. Each draw rebuilds enemyidx from the enemies still alive, so KeyAction's row numbers refer
 * to living enemies. Windows are black fills with a white frame inset 5 px. The skill window and
 * the enemy marker appear only in their own modes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

// メッセージログ
class MessageLog : IDraw
{
    private SolidBrush sb = new SolidBrush(Color.Black);
    private SolidBrush sbWhite = new SolidBrush(Color.White);
    private Pen p = new Pen(Color.White, 4);
    private Font[] f = new Font[]{
        new Font("Yu Gothic UI", 14),
        new Font("Yu Gothic UI", 18)
    };
    // スキルの選択をしているか
    public static bool mSkillChoice = false;
    // 敵の選択をしているか
    public static bool mEnemyChoice = false; 
    // バトルでの最初に「▶」がある位置に判定
    public static bool mAttack = true;
    /// <summary>
    /// KeyAction moves a single true value among these four as the cursor moves, and mMark_Y shows
    /// which row holds it.
    /// </summary>
    public static bool mSkill = false;
    public static bool mDefense = false;
    public static bool mEscape = false;

    // messagelogにある▶の位置を変更する
    public static int mMark_Y = 393;
    // 攻撃　の文字の左に▶を表示する
    public static string mMark = "▶";
    // スキル名の左に▶を表示する
    public static string mMark_SkillChoice = "▶";
    // 敵の左に▶を表示する
    public static string mMark_EnemyChoice = "▶";

    // メッセージログにあるスキルのインデックス
    public int mSkillIdx = 0;
    // 敵のメッセージログインデックス
    public int mEnemyIdx = 0;
    // 生存している敵のインデックスを格納（敵を倒して消えた時のため）
    public List<int> enemyidx = new List<int>();
    
    // スキル選択の▶の位置
    public int mMark_SkillChoice_Y = 293;
    // 敵選択の▶の位置
    public int mMark_EnemyChoice_Y = 393;

    // バトル選択肢
    static string[] sCommand = new string[]
    {
        "　通常攻撃",
        "　スキル",
        "　防御",
        "　逃げる"
    };

    public MessageLog()
    {
        //線を繋げて角を丸くする
        p.LineJoin = LineJoin.Round;
    }

    //----------------------------------------------------
    // ウィンドウ描画（四角と白枠）
    //----------------------------------------------------
    void drawWindow(Graphics g, int x, int y, int width, int height)
    {
        g.FillRectangle(sb, x, y, width, height);
        // The frame lies 5 px inside the fill, and the 4 px pen straddles that line.
        g.DrawRectangle(p, x + 5, y + 5, width - 10, height - 10);
    }

    //---------------------------------------------------
    // ウィンドウ描画（文字付き）
    //---------------------------------------------------
    void drawWindow(Graphics g, int x, int y, int width, int height, string[] cmd)
    {
        drawWindow(g, x, y, width, height);
        // Command rows are 30 px apart from y + 10; with y 380 they sit at 390 to 480, and the
        // marker at x 70 lines up with them at 393 plus 30 per row.
        for (int i = 0; i < cmd.Length; ++i)
            g.DrawString(cmd[i], f[1], sbWhite, x + 20, y + 10 + i * 30);
    }
    // ドロー
    public void draw(Graphics g)
    {
        if (!Program.TitleScene)
        {
            //---------------------------------------------------
            // メッセージログ
            //---------------------------------------------------
            drawWindow(g, 50, 380, 205, 200, sCommand);
            // The right-hand window lists enemy names and levels.
            drawWindow(g, 260, 380, 590, 200);

            //▶
            g.DrawString(mMark, f[0], sbWhite, 70, mMark_Y);

            //--------------------------------------------------
            // 生きている敵に番号を入れる
            //--------------------------------------------------
            for (int i = enemyidx.Count - 1; i >= 0; i--)
            {
                // Emptying and refilling the list every frame keeps it in step with deaths. Enemy
                // HP of [0, 30, 12] gives [1, 2], which lists two rows.
                enemyidx.Remove(enemyidx[i]);
            }
            for (int i = 0; i < Battle.mEnemy.Length; i++)
            {
                if (Battle.mEnemy[i].mHP > 0)
                {
                    enemyidx.Add(i);//ID保存
                }
            }
            //---------------------------------------------------
            // 敵の数だけ出現させる
            //---------------------------------------------------
            for (int i = 0; i < enemyidx.Count; ++i)
            {
                // Row i shows enemy enemyidx[i], the same mapping KeyAction uses for targets.
                g.DrawString(Battle.mEnemy[enemyidx[i]].mName, f[1], sbWhite, 320, i * 30 + 390);
                g.DrawString("Lv." + Battle.mEnemy[enemyidx[i]].mLV, f[1], sbWhite, 520, i * 30 + 390);
            }
            //---------------------------------------------------
           // スキル選択
            //---------------------------------------------------
            if (mSkillChoice && !mEnemyChoice)
            {
                // スキルメッセージログ
                drawWindow(g, 220, 280, 420, 210);
                // ▶
                g.DrawString(mMark_SkillChoice, f[0], sbWhite, 240, mMark_SkillChoice_Y);
                // The skill window is drawn only while no enemy is being chosen, so it closes once
                // a single-target skill moves to enemy choice.
                for (int i = 0; i < SkillList.SkillNumberList.Length; ++i)
                {
                    // 撃つスキルの名前
                    g.DrawString("　" + SkillList.SkillNumberList[i].Name, f[1], sbWhite, 240, i * 30 + 290);

                    //全体攻撃・単体攻撃
                    //全体攻撃の場合
                    if (SkillList.SkillNumberList[i].All)
                        g.DrawString("（全）", f[0], sbWhite, 490, i * 30 + 295);
                    //単体攻撃の場合
                    else
                        g.DrawString("（単）", f[0], sbWhite, 490, i * 30 + 295);

                    // MPの消費量描画
                    string mp = SkillList.SkillNumberList[i].PullMP.ToString() + "/" + Battle.mPlayer.mMP.ToString();
                    // Measuring the text right-aligns the cost/MP pair, such as "15/100", at x
                    // 620.
                    SizeF measuresize = g.MeasureString(mp, f[0]);
                    g.DrawString(mp, f[0], sbWhite, 620 - measuresize.Width, i * 30 + 295);
                }
                // 戻る
                g.DrawString("　やめる", f[1], sbWhite, 240, (SkillList.SkillNumberList.Length)* 30 + 290);
            }
            //---------------------------------------------------
            // 敵選択
            //---------------------------------------------------
            if (mEnemyChoice)
            {
                // ▶
                g.DrawString( mMark_EnemyChoice, f[0], sbWhite, 290, mMark_EnemyChoice_Y);
            }
        }
    }
}
