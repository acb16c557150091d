/*
 * Draws an HP and MP gauge with their numbers above a given position. The constructor turns the
 * 120 px width into pixels per point. BarHPupdate, which Character calls after each hit, rebuilds
 * the green and blue fill rectangles from the new values, while the red and gray backgrounds stay
 * full width.
 */
using System.Drawing;

//HPとMPのバー
class HPBar : IDraw
{
    private Rectangle mHPNumberRect;
    private Rectangle mMHPRect;
    private Rectangle mMMPRect;
    private Rectangle mHPRect;
    private Rectangle mMPRect;
    private SolidBrush sbRed = new SolidBrush(Color.FromArgb(255, 255, 20, 20));
    private SolidBrush sbBlue = new SolidBrush(Color.FromArgb(255, 60, 90, 255));
    private SolidBrush sbGray = new SolidBrush(Color.FromArgb(255, 60, 60, 60));
    private SolidBrush sbGreen = new SolidBrush(Color.FromArgb(255, 0, 230, 0));
    private SolidBrush sbBlack = new SolidBrush(Color.Black);
    private Font f10 = new Font("Yu Gothic UI", 10);
    private Font f11 = new Font("Yu Gothic UI", 11);
    private Font f12 = new Font("Yu Gothic UI", 12);

    private float mBarHP = 120.0f;
    private float mBarMP = 120.0f;
    private float BarHP;
    private float BarMP;
    private int MHP;
    private int MMP;
    private int HP;
    private int MP;
    private int mX;
    private int mY;
    //画像の拡大縮小
    public int Image_S = 1;

    public HPBar(int x, int y, int mhp, int hp, int mmp, int mp)
    {
        HP = hp;
        MP = mp;
        MHP = mhp;
        MMP = mmp;
        mX = x;
        mY = y;
        // These become pixels per point. With MHP 200 this is 0.6, so 150 HP fills 90 px; the int
        // cast then truncates any fraction.
        mBarHP /= MHP;
        mBarMP /= MMP;
        BarHP = mBarHP * HP;
        BarMP = mBarMP * MP;
        mHPNumberRect = new Rectangle(mX, mY - 23, 120, 30);
        mMHPRect = new Rectangle(mX, mY, 120, 10);
        mMMPRect = new Rectangle(mX, mY + 11, 120, 4);
        mHPRect = new Rectangle(mX, mY, (int)BarHP, 10);
        mMPRect = new Rectangle(mX, mY + 11, (int)BarMP, 4);
    }
    public void BarHPupdate(int hp, int mp)
    {
        HP = hp;
        MP = mp;

        BarHP = mBarHP * HP;
        BarMP = mBarMP * MP;
        mHPRect = new Rectangle(mX, mY, (int)BarHP, 10);
        mMPRect = new Rectangle(mX, mY + 11, (int)BarMP, 4);
    }
    public void draw(Graphics g)
    {
        // The bars are drawn only outside the title and at scale 1.
        if (!Program.TitleScene && Image_S == 1)
        {
            g.DrawString("HP", f12, sbBlack, mX, mY - 33);
            g.DrawString("MP", f10, sbBlack, mX + 1, mY - 18);
            // A black frame one pixel larger on each side sits behind both bars, and a one-pixel
            // line separates the HP bar from the MP bar.
            g.FillRectangle(sbBlack, mX - 1, mY - 1, 122, 12 + 5);
            g.FillRectangle(sbBlack, mX, mY + 10, 120, 1);
            g.FillRectangle(sbRed, mMHPRect);
            g.FillRectangle(sbGray, mMMPRect);
            g.FillRectangle(sbGreen, mHPRect);
            g.FillRectangle(sbBlue, mMPRect);
            //HPの数字
            g.DrawString(HP.ToString() + "/" + MHP.ToString(),
                 f12, sbBlack,
                 mX + 30,
                 mY - 33);
            //MPの数字
            g.DrawString(MP.ToString(), f10, sbBlack, mX + 30, mY - 18);
        }
    }
}
