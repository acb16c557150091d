/*
 * Handles scene switching and drawing for a small Windows Forms game. While Battle_Flag is set,
 * each Timer_Tick call advances a static counter and flashes the boss theme. Once the counter
 * reaches 5, the next call moves the game from the map scene into battle: it builds enemies and an
 * HP bar, adds them to the battle draw list, carries the map HP over and starts battle music. The
 * menu, the title screen and the title image all paint through IDraw, and a key press on the title
 * starts the current map's music.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Media;
using System.Windows;

class MapTimer
{
    static public System.Random r = new System.Random();

    //ボス前戦闘カウント
    static public int Battle_Enter = 0;
    static public bool Battle_Flag = false;

    //ボス戦テーマを点滅させるためのフラグ   
    static public bool Battle_Flag_Flash = false;

    public static void Timer_Tick()
    {
        // This check comes before the flag check. With Battle_Flag set and the counter starting at
        // 0, five calls raise it to 5 and the sixth call does the switch. Resetting the counter
        // and flag at the end stops the switch from repeating.
        if (Battle_Enter == 5)
        {
            //シーンを変更
            Program.MapScene = false;
            Program.BattleScene = true;

            //現在の配列の番号0に戻すことで複数戦闘可
            KeyAction.EnemyArrayNumber = 0;

            //敵生成
            int n = r.Next(0, 3) + 1;
            // Next(0, 3) returns 0 to 2, so n is 1 to 3.
            new EnemyGenerate(n);
            Battle.mHPBar[0] = new HPBar(180, 150, Battle.mPlayer.mMHP, Battle.mPlayer.mHP, Battle.mPlayer.mMMP, Battle.mPlayer.mMP);
            // Enemies go in at index 2 and the HP bars right after them, so both draw after the
            // first two existing items. The second index depends on mEnemy.Length, so these two
            // calls must stay in this order.
            Battle.mBattleDraw.InsertRange(2, Battle.mEnemy);
            Battle.mBattleDraw.InsertRange(2 + Battle.mEnemy.Length, Battle.mHPBar);

            //char３の白マーク
            TimerProgram.mMarkAnime = true;

            //マップのHPを引き継ぐ
            Battle.mPlayer.mHP = Map.HP;
            // The bar was built with the battle player's old HP, so it must be refreshed after the
            // map HP is copied in.
            Battle.mHPBar[0].BarHPupdate(Battle.mPlayer.mHP, Battle.mPlayer.mMP);

            //戦闘BGM再生
            Program.BattleMP.RoopPlayMP();

            //フラグ初期化
            Battle_Enter = 0;
            Battle_Flag = false;

            return;
        }

        //戦闘直前にテーマを点滅させる
        if (Battle_Flag)
        {
            // The flag toggles only at counts 0 to 3. Those four toggles leave it in the state it
            // started in before the battle begins.
            if (Battle_Enter < 4)
            {
                //テーマを点滅させる
                if (!Battle_Flag_Flash)
                {
                    Battle_Flag_Flash = true;
                }
                else
                {
                    Battle_Flag_Flash = false;
                }
            }

            //ボス戦カウント
            Battle_Enter++;
        }
    }
}
class MenuCommand : IDraw
{
    public int ComIdx = 0;
    public string ComMark = "▶";

    SolidBrush sbBlack = new SolidBrush(Color.Black);
    SolidBrush sbWhite = new SolidBrush(Color.White);
    SolidBrush sbGreen = new SolidBrush(Color.FromArgb(255, 120, 200, 50));
    SolidBrush sbBlue = new SolidBrush(Color.FromArgb(255, 100, 100, 200));
    Pen p = new Pen(Color.White, 4);
    Font f12 = new Font("Yu Gothic UI", 12);
    Font f16 = new Font("Yu Gothic UI", 16);
    Font f20 = new Font("Yu Gothic UI", 20);
    Bitmap Icon_BM;

    //コマンドのList
    public CommandList[] ComList = { new CommandList("取得済みスキル一覧", false), new CommandList("操作方法", false) };

    //見る事が出来るスキルの確認
    public CommandList[] GetSkillList;

    //操作方法用のComList
    public CommandList[] OperationLeft = { new CommandList("↑", true), new CommandList("→", false), new CommandList("↓", true), new CommandList("←", false), new CommandList("Z", false) };
    /// <summary>
    /// An entry with Choose true is the first line of a two-line description and advances the y
    /// position by 30 instead of 40. In the left column, a true entry is pushed down 15 to sit
    /// between its two right-hand lines. For example, ↑ is drawn at y offset 35, between the right
    /// lines at 20 and 50.
    /// </summary>
    public CommandList[] OperationRight = { new CommandList("マップ上のキャラを上に動かします", true), new CommandList("コマンドの上下移動にも使用します", false),
                                    new CommandList("マップ上のキャラを右に動かします", false), new CommandList("マップ上のキャラを下に動かします", true),
                                    new CommandList("コマンドの上下移動にも使用します", false), new CommandList("マップ上のキャラを左に動かします", false),
                                    new CommandList("メニューを開いたり閉じたりします", false) };

    public MenuCommand()
    {
        //線を丸くする
        p.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
        Icon_BM = new Bitmap("charaIcon.png");

        //現時点でのスキルのみListに入れる
        GetSkillList = new CommandList[SkillList.SkillNumberList.Length];
        for (int i = 0; i < GetSkillList.Length; i++)
        {
            GetSkillList[i] = new CommandList(SkillList.SkillNumberList[i].Name, SkillList.SkillNumberList[i].All);
        }
    }

    private void drawWindow(Graphics g, int x, int y, int width, int height)
    {
        g.FillRectangle(sbBlack, x, y, width, height);
        g.DrawRectangle(p, x + 5, y + 5, width - 10, height - 10);
    }

    //ComListを描くためだけのメソッド
    private void drawWindow(Graphics g, int x, int y, int width, int height, CommandList[] comlist)
    {
        g.FillRectangle(sbBlack, x, y, width, height);
        g.DrawRectangle(p, x + 5, y + 5, width - 10, height - 10);
        // The marker uses the same 25-pixel row spacing as the entries, so ComIdx picks the row.
        // The +15 offset against the entries' +10 allows for the smaller font.
        g.DrawString(ComMark, f12, sbWhite, x + 10, ComIdx * 25 + y + 15);
        for (int i = 0; i < comlist.Length; i++)
        {
            g.DrawString(comlist[i].Word, f16, sbWhite, x + 10 + 20, i * 25 + y + 10);
        }
    }

    public void draw(Graphics g)
    {
        //コマンドのwindow
        drawWindow(g, 75, 30, 250, 550, ComList);
        drawWindow(g, 335, 30, 500, 550);

        //コマンドの先のキャラ
        for (int i = 0; i < 4; i++)
        {
            // Four icons are drawn, one every 130 pixels down the right window.
            g.DrawImage(Icon_BM, 355, 47 + i * 130);
        }

        g.DrawString("Player", f20, sbWhite, 480, 40);

        //現時点では常にLv.1
        g.DrawString("Lv: 1", f16, sbWhite, 480, 75);

        //バーは常にMAX
        g.FillRectangle(sbGreen, 485, 125, 330, 25);
        g.FillRectangle(sbBlue, 485, 150, 330, 20);

        SizeF fsize = g.MeasureString(Map.HP.ToString() + " / " + Map.MHP.ToString(), f12);
        // This centres the text in the 25-pixel bar: 12 minus half the text height.
        g.DrawString(Map.HP.ToString() + " / " + Map.MHP.ToString(), f12,  sbWhite, 700, 125 + ((12 - fsize.Height / 2f)));
        // The HP text's height is reused here; the font is the same, so the height matches.
        g.DrawString("100 / 100", f12, sbWhite, 700, 150 + ((12 - fsize.Height / 2f)));

        // The two flags are checked separately, so both popups can show at once. The controls
        // window then draws over the skill window.
        if (ComList[0].Choose)
        {
            //スキルListのwindow
            drawWindow(g, 175, 100, 550, 400);

            //スキルListを表示する
            for (int i = 0; i < GetSkillList.Length; i++)
            {
                g.DrawString(GetSkillList[i].Word, f16, sbWhite, 195, 120 + i * 25);
                if (GetSkillList[i].Choose)
                {
                    // Choose holds the skill's All flag: true shows (全), false shows (単).
                    g.DrawString("（全）", f16, sbWhite, 400, 120 + i * 25);
                }
                else
                {
                    g.DrawString("（単）", f16, sbWhite, 400, 120 + i * 25);
                }
            }
        }

        //操作方法表示
        if (ComList[1].Choose)
        {
            //操作方法のwindow
            drawWindow(g, 250, 150, 400, 300);

            // yy is a running offset from the window top, y = 150. Each column restarts it at 20.
            int yy=20;
            for (int i = 0; i < OperationLeft.Length; i++)
            {
                //left
                if (!OperationLeft[i].Choose)
                {
                    g.DrawString(OperationLeft[i].Word, f16, sbWhite, 270, 150 + yy);
                    yy += 40;
                }
                else
                {
                    yy += 15;
                    g.DrawString(OperationLeft[i].Word, f16, sbWhite, 270, 150 + yy); yy += 55;

                }
            }

            yy = 20;
            for (int i = 0; i < OperationRight.Length; i++)
            {
                //right
                g.DrawString(OperationRight[i].Word, f16, sbWhite, 305, 150 + yy);
                if (!OperationRight[i].Choose)
                {
                    yy += 40;
                }
                else
                {
                    yy += 30;
                }
            }
        }
    }
}
class Title
{
    private TitleImage mTitleImage = new TitleImage();
    public List<IDraw> mTitleDraw = new List<IDraw>();
    public Title()
    {
        mTitleDraw.Add(mTitleImage);
    }
    /// <summary>
    /// The key is not read, so any key leaves the title.
    /// </summary>
    public void KeyDown(Keys e)
    {
        Program.TitleScene = false;
        Program.MapScene = true;

        Program.MapMP[Map.MapIdx].RoopPlayMP();
    }
    public void Paint(Graphics g)
    {
        foreach (var draw in this.mTitleDraw)
        {
            draw.draw(g);
        }
    }
}
class TitleImage : IDraw
{
    SolidBrush sbWhite = new SolidBrush(System.Drawing.Color.White);
    SolidBrush sbBlack = new SolidBrush(System.Drawing.Color.Black);
    Font f = new Font("Yu Gothic UI", 20);
    public void draw(Graphics g)
    {
        g.FillRectangle(sbWhite, 0, 0, Program.WIDTH, Program.HEIGHT);
        string str = "ゲームを開始するにはキーを押してください";
        SizeF fsize = g.MeasureString(str, f);
        // Half the measured text size is subtracted to centre the string on the screen.
        g.DrawString(str, f, sbBlack, Program.WIDTH / 2 - fsize.Width / 2, Program.HEIGHT / 2 - fsize.Height / 2);
    }
}
interface IDraw
{
    void draw(Graphics g);
}
