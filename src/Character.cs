/*
 * Holds one combatant's stats and sprite, and applies damage together with the side effects a hit
 * has on the battle. Damage sends enemies and the player down separate paths. An enemy hit can end
 * the battle in a win, fills that enemy's MP and may set explosion flags. A player hit honours
 * defense, can end the battle in a loss and restarts the player flash timers. Both paths push new
 * HP and MP values into Battle.mHPBar, so the enemies and bars must already exist.
 */
using System.Drawing;

// キャラクター
class Character : IDraw

{
    public string mName;
    public int mResImgNum;
    public int mLV;
    public int mMHP = 100;
    public int mHP;
    public int mMMP = 100;
    public int mMP;
    public int mAtk;
    public int State = 0;

    private Bitmap Explosion_BM = new Bitmap("explosion_0.png");
    private Bitmap[] Chara_BM = new Bitmap[]{
        new Bitmap("enemy_0.png"),
        new Bitmap("enemy_1.png"),
        new Bitmap("player_0.png"),
        new Bitmap("player_1.png")
    };
    //敵かどうか
    public bool Enemy;
    public int DefenseTurn = 0;
    public bool mDefense = false;
    public bool mExplosion = false;
    public bool mExplosionImage = false;
    public int X;
    public int Y;
    public int off_X;
    public int off_Y;
    //画像の拡大縮小
    public int Image_S = 1;

    public Character(string name, int imgnum, int lv, int mhp, int mmp, int matk, int x, int y,int off_x,int off_y, bool enemy)
    {
        mName = name;
        mResImgNum = imgnum;
        mLV = lv;
        // Both stats start full. The arguments after the stats are the position, then the drawn
        // width and height.
        mMHP = mHP = mhp;
        mMMP = mMP = mmp;
        mAtk = matk;
        X = x;
        Y = y;
        this.off_X = off_x;
        this.off_Y = off_y;
        Enemy = enemy;
        
        // 敵は初めMP無し、プレイヤーは初めからMPあり
        if (Enemy) mMP = 0;
}
    // 引数によってダメージ計算を変える
    public void Damage(int _damage)
    {
        if (Enemy)
        {
            Enemy_Damage(_damage);
        }
        else
        {
            Player_Damage(_damage);
        }
    }
    //敵にダメージを与える
    private void Enemy_Damage(int _damage)
    {
        mHP -= _damage;
        // HP is clamped to 0, then every enemy, this one included, is checked; the win flag is set
        // only when none has HP left.
        if (mHP <= 0)
        {
            mHP = 0;
            bool dead = true;
            //全ての敵が死んだ場合は、勝利
            for (int i = 0; i < Battle.mEnemy.Length; ++i)
            {
                if (Battle.mEnemy[i].mHP > 0)
                {
                    dead = false;
                }
            }
            if (dead)
            {
                // タイトルに戻る処理開始
                Result.Win = true;
                TimerProgram.mReturnTitle = true;
            }
        }
        //敵にダメージを与えた時、敵はMPが増える
        if (mMP < mMMP)
        {
            // Each hit adds 15 MP, capped at the maximum. With mMMP 100 and mMP 90, the result of
            // 105 becomes 100, and the loop below then sets mExplosion and resets MP to 0.
            mMP += 15;
            if (mMP > mMMP)
            {
                mMP = mMMP;
            }
        }
        // HP・MP更新する
        Battle.mHPBar[0].BarHPupdate(Battle.mPlayer.mHP, Battle.mPlayer.mMP);    // プレイヤー
        for (int i = 0; i < Battle.mEnemy.Length; ++i)
            Battle.mHPBar[1+i].BarHPupdate(Battle.mEnemy[i].mHP, Battle.mEnemy[i].mMP);   // 敵
        //MPが最大になった敵は爆発フラグを立ててMPを0に戻す
        for (int i = 0; i < Battle.mEnemy.Length; ++i)
        {
            if (Battle.mEnemy[i].mMP == Battle.mEnemy[i].mMMP)
            {
                Battle.mEnemy[i].mExplosion = true;
                Battle.mEnemy[i].mMP = 0;
            }
        }
    }
    // プレイヤーダメージ
    private void Player_Damage(int _damage)
    {
        //防御しているかどうか
        if (!mDefense)
        {
            mHP -= _damage;
        }
        else
        {
            // Defending halves damage with integer division, so 15 becomes 7. The second defended
            // hit brings DefenseTurn to 2 and ends the defense.
            mHP -= _damage / 2;
            DefenseTurn++;
            if (DefenseTurn == 2)
            {
                mDefense = false;
            }
        }

        if (Battle.mPlayer.mHP <= 0)
        {
            Battle.mPlayer.mHP = 0;
            // タイトルに戻る処理開始
            Result.Lose = true;
            TimerProgram.mReturnTitle = true;
        }
        // The 5 MP gain is skipped for zero damage and capped at the maximum.
        if ((Battle.mPlayer.mMP < Battle.mPlayer.mMMP)&&(_damage != 0))
        {
            Battle.mPlayer.mMP += 5;
            if (Battle.mPlayer.mMP > Battle.mPlayer.mMMP)
            {
                Battle.mPlayer.mMP = Battle.mPlayer.mMMP;
            }
        }
        TimerProgram.mPlayerFlashNumber = 0;
        TimerProgram.tm_PlayerFlash = -1;
        // HP・MP更新する
        Battle.mHPBar[0].BarHPupdate(Battle.mPlayer.mHP, Battle.mPlayer.mMP);    // プレイヤー
        Battle.mHPBar[1].BarHPupdate(Battle.mEnemy[0].mHP, Battle.mEnemy[0].mMP);   // 敵
    }
    //ドロー
    public void draw(Graphics g)
    {
        if(!Program.TitleScene)
        {
            // The drawn size is off_X and off_Y times Image_S; the explosion is drawn offset up
            // and left around the sprite.
            g.DrawImage(Chara_BM[mResImgNum], X, Y, off_X * Image_S, off_Y * Image_S);
            if (mExplosionImage)
            {
                g.DrawImage(Explosion_BM, X - 500, Y - 200, 800, 700);
            }
        }
    }
}
