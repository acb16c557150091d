/*
 * Runs the game in a Windows Forms window. A shared 100 ms timer updates the battle and map
 * scenes, key presses go to whichever scene is active, and painting draws the active scene into
 * the off-screen bitmap mScreen and then scales it into the window. Static bool flags pick the
 * scene and are shared with the scene classes. When map HP falls to zero, each tick goes to
 * ProgramTimer instead, which later brings the game back to the title.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

class Program : Form
{
    public static MediaMP[] MapMP = {
        new MediaMP("music\\Town_BGM.mp3", 0.1),
        new MediaMP("music\\MapBGM_1.mp3", 0.15)
    };

    public static MediaMP MeetEnemyMP = new MediaMP("music\\Meet_Enemy.mp3", 0.2);
    public static MediaMP BattleMP = new MediaMP("music\\Battle_BGM.mp3", 0.3);
    public static MediaMP WindowOpenMP = new MediaMP("music\\Move_Window.mp3", 0.1);
    public static MediaMP WindowCloseMP = new MediaMP("music\\Move_Window.mp3", 0.1);
    public static MediaMP WindowMoveMP = new MediaMP("music\\Move_Window.mp3", 0.1);



    /// <summary>
    /// Static, so every scene class can reach the same timer; its interval is set to 100 ms in the
    /// constructor.
    /// </summary>
    public static Timer tm = new Timer();    // Main Timer. This is Controller !!!
    public static int WIDTH = 900;	// Screen Width
    public static int HEIGHT = 600;	// Screen Height
    public static int Player_MHP = 100;
    public static int Player_HP = 100;

    // Scene
    public static Bitmap mScreen = new Bitmap(WIDTH, HEIGHT);
    public static bool TitleScene = true;
    public static bool MapScene = false;
    public static bool MapMenuScene = false;
    public static bool BattleScene = false;

    public Title mTitle = new Title();
    public Battle mBattle = new Battle();
    public Map mMap = new Map();
    public MapResource mMapRes = new MapResource();

    private bool KeyDown_Now = false;
    public Program()
    {
        // Enplement Form
        ClientSize = new Size(WIDTH, HEIGHT);
        // Double buffering cuts flicker from the Invalidate call on each tick.
        DoubleBuffered = true;
        // Enplement Timer
        tm.Interval = 100;
        tm.Tick += new EventHandler(timer);
        tm.Start();
    }

    private void timer(object sender, EventArgs e)
    {
        // The first tick with HP at zero sets DeathFlag and stops the current map's music. Every
        // tick after that only advances ProgramTimer, so scene updates stay paused until it resets
        // the flag.
        if (Map.HP <= 0 || ProgramTimer.DeathFlag == true)
        {
            if (ProgramTimer.DeathFlag == false)
            {
                ProgramTimer.DeathFlag = true;
                MapMP[Map.MapIdx].StopMP();
            }

            ProgramTimer.Timer_Tick();
            this.Invalidate();
            return;
        }

        if (BattleScene == true)
        {
            mBattle.timer(sender, e);
        }
        if (MapScene == true)
        {
            mMap.timer(sender, e);
        }

        this.Invalidate();
    }

    protected override void OnLoad(EventArgs e)
    {
        // Each track is opened, started and paused at once when the window loads.
        for (int i = 0; i < MapMP.Length; i++)
        {
            MapMP[i].PlayMP();
            MapMP[i].PauseMP();
        }
        MeetEnemyMP.PlayMP();
        MeetEnemyMP.PauseMP();
        BattleMP.PlayMP();
        BattleMP.PauseMP();
        WindowOpenMP.PlayMP();
        WindowOpenMP.PauseMP();
        WindowCloseMP.PlayMP();
        WindowCloseMP.PauseMP();
        WindowMoveMP.PlayMP();
        WindowMoveMP.PauseMP();
    }


    protected override void OnKeyDown(KeyEventArgs e)
    {
        // KeyDown_Now makes a held key count only once until OnKeyUp clears it. All input is
        // ignored while HP is zero.
        if (Map.HP <= 0 || KeyDown_Now == true)
        {
            return;
        }

        KeyDown_Now = true;

        if (TitleScene == true)
        {
            mTitle.KeyDown(e.KeyCode);
            // After any title key, HP and MP are restored to their maximums, so each start from
            // the title begins at full health.
            Map.HP = Player_MHP;
            StatusBar.Update(Map.HP);
            Battle.mPlayer.mHP = Player_MHP;
            Battle.mPlayer.mMP = Battle.mPlayer.mMMP;
        }
        else if (MapScene == true && MapTimer.Battle_Flag == false)
        {
            // Map input is ignored while MapTimer.Battle_Flag is set.
            mMap.KeyDown(e.KeyCode);
        }
        else if (BattleScene == true)
        {
            mBattle.KeyDown(e.KeyCode);
        }

        this.Invalidate();
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
        KeyDown_Now = false;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        var g = Graphics.FromImage(mScreen);

        // With HP at zero, the method returns before DrawImage, so the window is not drawn on this
        // pass.
        if (Map.HP <= 0)
        {
            g.Dispose();
            return;
        }

        // These are separate ifs. If several scene flags are true, each scene is painted in this
        // order, and later ones draw over earlier ones.
        if (TitleScene == true)
        {
            mTitle.Paint(g);
        }
        if (MapScene == true)
        {
            mMap.Paint(g);
        }
        if (BattleScene == true)
        {
            mBattle.Paint(g);
        }
        g.Dispose();

        // 現在のPanelサイズと比率に合わせてDrawImageで描画する
        float ratio = Math.Min(ClientSize.Width/(float)WIDTH, ClientSize.Height/(float)HEIGHT);
        // The image keeps its aspect ratio and is centred. For example, in a 1800x900 window the
        // ratio is min(2, 1.5) = 1.5, so it is drawn 1350x900 at x = 225, y = 0.
        e.Graphics.DrawImage(mScreen,
            ClientSize.Width/2-WIDTH*ratio/2, ClientSize.Height/2-HEIGHT*ratio/2, 
            WIDTH*ratio,        HEIGHT*ratio);
    }

    protected override void OnSizeChanged(EventArgs e)
    {
        // Repainting on resize re-centres and re-scales the image.
        Invalidate();
    }

    public static void Main()
    {
        Application.Run(new Program());
    }
}
