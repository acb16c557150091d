/*
 * Builds the enemies for one battle from binary data files. The constructor sizes Battle.mEnemy
 * and Battle.mHPBar, then Generate fills one slot per enemy with a random kind (1 to 2) and level
 * (1 to 4). Slot 0 of mHPBar is left for the player, so enemy i gets bar i + 1.
 */
using System;
using System.IO;

class EnemyGenerate
{
    // 敵データ
    private string name;
    private int imgnum, off_x, off_y;
    private int mhp, mmp, matk;
    private System.Random r = new Random();
    public EnemyGenerate(int count)
    {
        Battle.mEnemy = new Character[count];
        Battle.mHPBar = new HPBar[Battle.mEnemy.Length + 1];
        for (int i = 0; i < count; i++)
        {
            //敵生成メソッド
            Generate(i);
        }
    }
    private void Generate(int i)
    {
        //敵の種類をランダムに決める（1～2）
        int kind = r.Next(0, 2) + 1;
        //Levelが高くなると強くなるように敵の数値を決める
        int lv = r.Next(0, 4) + 1;
        string path;

        // テキストファイル読み込み
        //敵リストの中で、ランダムで選ばれた敵
        path = "エネミーリスト.txt";
        // The list file holds length-prefixed strings. Reading kind of them keeps the last one, so
        // kind 2 picks the second name.
        using (BinaryReader br = new BinaryReader(new FileStream(path, FileMode.Open)))
        {
            for (int j = 0; j < kind; j++)
            {
                name = br.ReadString();
            }
        }
        //セーブ作成時に作った順番通りに読み込む
        path = name + ".txt";
        using (BinaryReader br = new BinaryReader(new FileStream(path, FileMode.Open)))
        {
            imgnum = br.ReadInt32();
            off_x = br.ReadInt32();
            off_y = br.ReadInt32();
        }

        // レベルごとの数値ファイルから数値を取得
        path = name + "_ステータス.txt";
        // The stats file holds one HP, MP and attack triple per level. The loop keeps the lv-th
        // triple, so level 3 reads three of them.
        using (BinaryReader br = new BinaryReader(new FileStream(path, FileMode.Open)))
        {
            for (int j = 0; j < lv; j++)
            {
                mhp = br.ReadInt32();
                mmp = br.ReadInt32();
                matk = br.ReadInt32();
            }
        }
        //読み込んだ数値で敵とHPバーを作成する
        if (Battle.mEnemy.Length == 1)
        {
            Battle.mEnemy[0] = new Character(name, imgnum, lv, mhp, mmp, matk, 615, 65, off_x, off_y, true);
            Battle.mHPBar[1] = new HPBar(615, 50, Battle.mEnemy[0].mMHP, Battle.mEnemy[0].mHP, Battle.mEnemy[0].mMMP, Battle.mEnemy[0].mMP);
        }
        else
        {
            // Several enemies sit 150 px apart from x 465 (465, 615, 765); a lone enemy goes at
            // 615. Each bar sits at the same x, at y 50 above the sprite.
            Battle.mEnemy[i] = new Character(name, imgnum, lv, mhp, mmp, matk, i * 150 + 465, 65, off_x, off_y, true);
            Battle.mHPBar[i + 1] = new HPBar(i * 150 + 465, 50, Battle.mEnemy[i].mMHP, Battle.mEnemy[i].mHP, Battle.mEnemy[i].mMMP, Battle.mEnemy[i].mMP);
        }
    }
}
