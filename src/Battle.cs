/*
 * Runs the battle screen. The constructor builds the player and the base draw list. KeyDown either
 * starts a battle from the title or sends Enter, Up and Down to KeyAction. Paint draws the list in
 * order while the battle scene is active. Static fields hold the player, enemies, bars and turn
 * flags, which Character, KeyAction, MessageLog and EnemyGenerate read and write directly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

class Battle
{

    //Characterインスタンスプレイヤー
    public static Character mPlayer;
    //Characterインスタンス敵
    public static Character[] mEnemy;
    //HPBarインスタンス
    public static HPBar[] mHPBar;
    //メッセージログインスタンス
    public static MessageLog mMessageLog = new MessageLog();

    public static List<IDraw> mBattleDraw = new List<IDraw>();

    private Title mTitle = new Title();
    private Result mResult = new Result();

    private BackImage mBackImage = new BackImage();
    //キーアクションインスタンス
    private KeyAction mKeyAction = new KeyAction();
    //アクションのデリゲート型インスタンス
    private Action mAct_Enter;
    private Action mAct_Up;
    private Action mAct_Down;
    //プレイヤーの順番かどうか
    public static bool PlayerTurn = true;
    //ターン終了かどうか
    public static bool EndTurn = false;
    //プレイヤーの攻撃かどうか
    public static bool PlayerAttack = false;

    private System.Random r = new Random();

    public Battle()
    {
        //プレイヤー作成
        mPlayer = new Character("プレイヤー", 3, 1, Program.Player_MHP, 100, 20, 150, 125, 158, 210, false);
        //アクションのデリゲート型初期化
        mAct_Enter = mKeyAction.EnterAct;
        mAct_Up = mKeyAction.UpAct;
        mAct_Down = mKeyAction.DownAct;


        // Order matters because the list is drawn front to back: the background goes first, and
        // enemies and HP bars are later inserted at index 2, right after the player.
        mBattleDraw.Add(mBackImage);
        mBattleDraw.Add(mPlayer);
        mBattleDraw.Add(mResult);
        mBattleDraw.Add(mMessageLog);
    }
    //タイマーイベント
    public void timer(object sender, EventArgs e)
    {
        TimerProgram.Timer_Tick();
    }
    //キーダウンメソッド
    public void KeyDown(Keys c)
    {
        // Any key on the title rolls 1 to 3 enemies (r.Next(0, 3) gives 0 to 2, plus one).
        // EnemyGenerate allocates mHPBar, so the player's bar at slot 0 can only be set after that
        // call.
        if (Program.TitleScene)//タイトル
        {
            //敵の数をランダムに決める（1～3）
            int random = r.Next(0, 3) + 1;
            // EnemyGenerateのコンストラクタで敵を作成（引数は敵の数）
            new EnemyGenerate(random);
            //HPバー作成（プレイヤー）
            mHPBar[0] = new HPBar(180, 150, mPlayer.mMHP, mPlayer.mHP, mPlayer.mMMP, mPlayer.mMP);
            //背景とキャラを描画する順番を変更
            mBattleDraw.InsertRange(2, mEnemy);
            // With two enemies the list becomes background, player, enemy 0, enemy 1, player bar,
            // two enemy bars, result, message log.
            mBattleDraw.InsertRange(2 + mEnemy.Length, mHPBar);


            // フィールド上に遷移
            Program.TitleScene = false;
            Program.MapScene = true;

            //▶アニメーションをオンする
            TimerProgram.mMarkAnime = true;
        }
        else if (Program.BattleScene)//バトル
        {
            //勝敗がついてない＆プレイヤーの順番
            if ((Result.Escape == false) && (Result.Win == false) && (Result.Lose == false) && (PlayerTurn == true))
            {
                //キーに応じて関数を呼ぶ
                if (c == Keys.Return)
                {
                    // Enter, Up and Down go through delegates bound to KeyAction in the
                    // constructor; other keys only reach the marker timer reset below.
                    mAct_Enter();
                }
                else if (c == Keys.Up)
                {
                    //再生ポジションを戻す
                    Program.WindowMoveMP.PlayMP();
                    mAct_Up();
                }
                else if(c == Keys.Down)
                {
                    //再生ポジションを戻す
                    Program.WindowMoveMP.PlayMP();
                    mAct_Down();
                }
                // Every key handled on the player's turn resets the marker animation counter.
                TimerProgram.tm_MarkAnime = 0;
            }
        }
    }
    //ペイント
    public void Paint(Graphics g)
    {
        if(Program.BattleScene){
            //背景の次にキャラを描画
            foreach(IDraw temp in mBattleDraw){
                temp.draw(g);
            }
        }
    }
}
