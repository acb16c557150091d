/*
 * Runs the field screen: Map turns each key press into menu navigation or a one-tile step, checks
 * the target tile against the base and object layers, and handles area exits, the healing and
 * poison tiles, scrolling and random encounters. The drawables in mMapDraw are painted in list
 * order each frame, and the menu is drawn on top while Program.MapMenuScene is set. Position is
 * split across shared statics: CharaX/CharaY hold the character's tile on screen,
 * MapImage.Map_x/Map_y hold the scroll offset, and their sum indexes MapResource. StatusBar keeps
 * its HP state in statics so other screens can refresh it through StatusBar.Update.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
class Map
{
    /// <summary>
    /// Index into the MapResource area lists, also read by MapImage when drawing; stepping on tile
    /// 10 lowers it and tile 11 raises it.
    /// </summary>
    public static byte MapIdx = 0;
    /// <summary>
    /// Character position in screen tiles, not map tiles; the map tile under the character is this
    /// plus MapImage.Map_x or Map_y.
    /// </summary>
    public static int CharaX = 15;
    public static int CharaY = 10;
    private MapChara mMapChara;
    private StatusBar mStatusBar;
    private MapImage mMapImage;
    private MapImage mObjeMapImage;
    public List<IDraw> mMapDraw = new List<IDraw>();
    public List<IDraw> mMenuDraw = new List<IDraw>();
    private MenuCommand mMenuCom = new MenuCommand();
    public int TileSize = 30;
    /// <summary>
    /// Player HP on the field, copied from Program at construction and written back by the battle
    /// timer after a win or escape.
    /// </summary>
    public static int MHP;
    public static int HP;
    private int WIDTH;
    private int HEIGHT;

    /// <summary>
    /// Paints the white full-window flash while MapTimer.Battle_Flag_Flash is set.
    /// </summary>
    private Battle_Flag_Flash_Anime mBattle_Flag_Flash_Anime = new Battle_Flag_Flash_Anime();
    /// <summary>
    /// Target tile for the key being handled, in screen tiles.
    /// </summary>
    private int mMX = 0;
    private int mMY = 0;
    private Random r = new Random();
    /// <summary>
    /// Base-layer tile values that block movement.
    /// </summary>
    private byte[] mMapNG = new byte[]{1, 2, 5, 6, 7, 8};
    /// <summary>
    /// Object-layer values are compared after subtracting one, so stored values 1 to 6 block, 0 is
    /// empty, and 7 (spring) and 8 (poison) can be walked onto.
    /// </summary>
    private byte[] mObjeMapNG = new byte[]{0, 1, 2, 3, 4,5};

    public Map()//イベント
    {
        WIDTH = Program.WIDTH;
        HEIGHT = Program.HEIGHT;
        MHP = Program.Player_MHP;
        HP = Program.Player_HP;
        mMapChara = new MapChara(TileSize);

        mStatusBar = new StatusBar(HP, MHP);
        mMapImage = new MapImage(TileSize, WIDTH, HEIGHT, MapResource.Map, 0);
        mObjeMapImage = new MapImage(TileSize, WIDTH, HEIGHT, MapResource.ObjeMap, 1);

        // The order of mMapDraw is the paint order: base layer, objects, character, status bar,
        // then the battle flash over everything.
        mMapDraw.Add(mMapImage);
        mMapDraw.Add(mObjeMapImage);
        mMapDraw.Add(mMapChara);
        mMapDraw.Add(mStatusBar);

        mMenuDraw.Add(mMenuCom);
        mMapDraw.Add(mBattle_Flag_Flash_Anime);
    }

    public void timer(object sender, EventArgs e)//タイマのメソッド
    {
        MapTimer.Timer_Tick();
    }

    public void KeyDown(Keys c)//キーが押されたかどうか判定するメソッド
    {
        if(Program.MapMenuScene)//メニュー画面なら
        {
            if(c == Keys.Return)//コマンド決定ボタンならば
            {
                // Return toggles the chosen flag of the highlighted entry, so a second Return
                // unchooses it.
                if(!mMenuCom.ComList[mMenuCom.ComIdx].Choose)
                {
                    mMenuCom.ComList[mMenuCom.ComIdx].Choose = true;//選択されたなら
                }
                else
                {
                    mMenuCom.ComList[mMenuCom.ComIdx].Choose = false;
                }
            }

            if(c == Keys.Down)//下ボタンならば
            {
                // The move sound plays even when the cursor cannot move.
                Program.WindowMoveMP.PlayMP();
                if(!mMenuCom.ComList[mMenuCom.ComIdx].Choose)//選択されていなかったら
                {
                    // Kept within 0 to Length-1; Down on the last entry leaves ComIdx unchanged.
                    if(mMenuCom.ComIdx < mMenuCom.ComList.Length - 1)
                    {
                        mMenuCom.ComIdx += 1;
                    }
                }
            }

            if(c == Keys.Up)//上ボタンならば
            {
                Program.WindowMoveMP.PlayMP();
                if(!mMenuCom.ComList[mMenuCom.ComIdx].Choose)//選択されていなかったら
                {
                    if(mMenuCom.ComIdx > 0)
                    {
                        mMenuCom.ComIdx += -1;
                    }
                }
            }

            if(c == Keys.Space)//戻るボタン
            {
                Program.WindowCloseMP.PlayMP();
                Program.MapMenuScene = false;
                // Closing resets the cursor and clears every Choose flag so the menu reopens in
                // its first state.
                mMenuCom.ComIdx = 0;

                for(int i = 0; i < mMenuCom.ComList.Length; i++)//選択してない状態に戻す
                {
                    mMenuCom.ComList[i].Choose = false;
                }
            }
        }
        else
        {
            // Opening the menu does not return here; Space then reaches the final else below and
            // leaves before any movement.
            if(c == Keys.Space)//メニュー開くためのボタンならば
            {
                Program.WindowOpenMP.PlayMP();
                Program.MapMenuScene = true;//メニューの画面を有効
            }

            mMX = CharaX;
            mMY = CharaY;

            // Only arrow keys go further; each changes one axis by one tile.
            if(c == Keys.Left) { mMX -= 1; }
            else if(c == Keys.Right) { mMX += 1; }
            else if(c == Keys.Up) { mMY -= 1; }
            else if(c == Keys.Down) { mMY += 1; }
            else { return; }

            // Bounds are the window's tile counts; for example a 600-pixel width with 30-pixel
            // tiles allows columns 0 to 19.
            if(mMX < 0 || mMX >= WIDTH / TileSize || mMY < 0 || mMY >= HEIGHT / TileSize) { return; }
            for(int i = 0; i < mMapNG.Length; i++)
            {
                // Collision reads the absolute map tile, screen position plus scroll offset, in
                // the current area.
                if(MapResource.Map[MapIdx][mMY + MapImage.Map_y, mMX + MapImage.Map_x] == mMapNG[i])//マップを代入した配列のNGの値と衝突していたら
                { return; }
            }
            for(int i = 0; i < mObjeMapNG.Length; i++)
            {
                if(MapResource.ObjeMap[MapIdx][mMY + MapImage.Map_y, mMX + MapImage.Map_x] - 1 == mObjeMapNG[i])
                { return; }
            }

            // The old area's music is stopped before MapIdx changes so the matching track is
            // stopped, then the new area's track loops.
            if(MapResource.Map[MapIdx][mMY + MapImage.Map_y, mMX + MapImage.Map_x] == 10)
            {
                Program.MapMP[MapIdx].StopMP();
                MapIdx -= 1;
                Program.MapMP[MapIdx].RoopPlayMP();
                CharaY = 1;
                // A negative offset is raised to 0 by MapImage.draw before it indexes the map.
                MapImage.Map_y = -1;
            }
            else if(MapResource.Map[MapIdx][mMY + MapImage.Map_y, mMX + MapImage.Map_x] == 11)
            {
                Program.MapMP[MapIdx].StopMP();
                MapIdx += 1;
                Program.MapMP[MapIdx].RoopPlayMP();
                CharaY = HEIGHT / TileSize - 1;
                // One row beyond the largest offset the Map_y++ scroll step below can reach.
                MapImage.Map_y = MapResource.Map_HEIGHT[MapIdx] - HEIGHT / TileSize + 1;
            }
            // An area change skips the spring and poison checks, whose old coordinates would read
            // an unrelated tile of the new area.
            else if(MapResource.ObjeMap[MapIdx][mMY + MapImage.Map_y, mMX + MapImage.Map_x] == 7)//元気の泉ならば
            {
                HP = MHP;
                StatusBar.Update(HP);
            }
            else if(MapResource.ObjeMap[MapIdx][mMY + MapImage.Map_y, mMX + MapImage.Map_x] == 8)//毒の液体ならば
            {
                HP -= 20;
                StatusBar.Update(HP);
            }

            // Within five tiles of an edge, if the map can still scroll that way, the offset moves
            // and the character stays put. The tests read the target position, not the arrow
            // pressed, and only the first match applies. Example: with 20 columns, a target column
            // of 15 or more scrolls right while Map_x is below Map_WIDTH minus 20.
            if(MapImage.Map_x > 0 && mMX < 5) { MapImage.Map_x--; }
            else if(MapImage.Map_x < MapResource.Map_WIDTH[MapIdx] - WIDTH / TileSize && mMX >= WIDTH / TileSize - 5) { MapImage.Map_x++; }
            else if(MapImage.Map_y > 0 && mMY < 5) { MapImage.Map_y--; }
            else if(MapImage.Map_y < MapResource.Map_HEIGHT[MapIdx] - HEIGHT / TileSize && mMY >= HEIGHT / TileSize - 5) { MapImage.Map_y++; }
            else
            {
                CharaX = mMX;
                CharaY = mMY;

                // Encounters are rolled only when the character itself moves, never on a scroll
                // step, and not in area 0.
                if(MapIdx != 0)//ダンジョンの中にいたら索敵を行う
                {
                    // r.Next(0, 30) + 1 gives 1 to 30, so a battle starts on one step in thirty on
                    // average.
                    int m_Num = r.Next(0, 30) + 1;
                    if(m_Num == 1)
                    {
                        Program.MapMP[MapIdx].StopMP();
                        Program.MeetEnemyMP.PlayMP();
                        MapTimer.Battle_Flag = true;
                    }
                }
            }
        }
    }

    public void Paint(Graphics g)//グラフィックを表示させるメソッド
    {
        foreach(IDraw d in mMapDraw)
        {
            d.draw(g);
        }

        // The menu is drawn after every map layer so it covers them.
        if(Program.MapMenuScene)
        {
            foreach(IDraw d in mMenuDraw)
            {
                d.draw(g);
            }
        }
    }
}

/// <summary>
/// Draws one layer of the current area's tile map, base or object, across the whole window starting
/// at the shared scroll offset.
/// </summary>
class MapImage : IDraw
{
    List<byte[,]> Map_Resource;
    Bitmap[] Map_BM;
    int BM_Idx;
    /// <summary>
    /// Absolute map tile of the cell being drawn, rewritten for every cell.
    /// </summary>
    public static int Map_X = 0;
    public static int Map_Y = 0;
    /// <summary>
    /// Scroll offset in tiles, shared by both layers and by Map's movement code.
    /// </summary>
    public static int Map_x = 0;
    public static int Map_y = 0;
    int TileSize;
    int WIDTH;
    int HEIGHT;

    public MapImage(int tilesize, int width, int height, List<byte[,]> map_resource, int bm_idx)//イベント
    {
        TileSize = tilesize;
        WIDTH = width;
        HEIGHT = height;

        Map_Resource = map_resource;
        BM_Idx = bm_idx;

        // Relative path, resolved against the process working directory. Each layer takes one row
        // of the sheet: bm_idx 0 the first row of tiles, bm_idx 1 the second.
        Bitmap map_bm = new Bitmap("map_tile.png");
        // One tile per TileSize pixels of sheet width; a 300-pixel sheet with 30-pixel tiles gives
        // 10 tiles, and map values index into this array.
        Map_BM = new Bitmap[map_bm.Width / TileSize];
        for(int i = 0; i < Map_BM.Length; i++)
        {
            Map_BM[i] = map_bm.Clone(new Rectangle(TileSize * i, TileSize * bm_idx, TileSize, TileSize), map_bm.PixelFormat);
        }
        // The slices are separate bitmaps made by Clone, so the sheet can be disposed.
        map_bm.Dispose();
    }

    public void draw(Graphics g)//グラフィックを表示させるメソッド
    {
        for(int i = 0 ; i < HEIGHT / TileSize; i++)
        {
            for(int j = 0 ; j < WIDTH / TileSize; j++)
            {
                // A negative offset is raised toward 0 once per cell, so the -1 set by Map is
                // cleared at the first cell.
                if(Map_y < 0)
                { Map_y += 1; }
                if(Map_x < 0)
                { Map_x += 1; }

                Map_Y = i + Map_y;
                Map_X = j + Map_x;

                // Base layer: the value is the tile index. Object layer: 0 draws nothing and other
                // values use index value minus one.
                if(BM_Idx != 1)
                {
                    g.DrawImage(Map_BM[Map_Resource[Map.MapIdx][Map_Y, Map_X]], j * TileSize, i * TileSize);
                }
                else
                {
                    if(Map_Resource[Map.MapIdx][Map_Y, Map_X] != 0)
                    {
                        g.DrawImage(Map_BM[Map_Resource[Map.MapIdx][Map_Y, Map_X] - 1], j * TileSize, i * TileSize);
                    }
                }
            }
        }
    }
}

class MapChara : IDraw
{
    Bitmap[] Chara_BM;
    int TileSize;

    /// <summary>
    /// Only the top-left TileSize square of chara1.png is used as the sprite.
    /// </summary>
    public MapChara(int tilesize)//イベント
    {
        TileSize = tilesize;

        Bitmap img = new Bitmap("chara1.png");
        img.MakeTransparent();

        Chara_BM = new Bitmap[1];
        Chara_BM[0] = img.Clone(new Rectangle(0, 0, TileSize, TileSize), img.PixelFormat);
        img.Dispose();
    }

    public void draw(Graphics g)//グラフィックを表示させるメソッド
    {
        // Drawn 8 pixels above its tile, so the sprite overlaps the row above.
        g.DrawImage(Chara_BM[0], Map.CharaX * TileSize, Map.CharaY * TileSize - 8);
    }
}

class Battle_Flag_Flash_Anime : IDraw
{
    SolidBrush sbWhite = new SolidBrush(Color.White);
    public void draw(Graphics g)//グラフィックを表示させるメソッド
    {
        if(MapTimer.Battle_Flag_Flash)
        {
            g.FillRectangle(sbWhite, 0, 0, Program.WIDTH, Program.HEIGHT);
        }
    }
}

/// <summary>
/// Draws the player's HP frame, a colored polygon whose length follows HP, and the name, HP/MHP and
/// level text. Its HP values, brushes and polygon are static so Update can be called without an
/// instance.
/// </summary>
class StatusBar : IDraw
{
    static SolidBrush sbHP;
    static SolidBrush sbWhite = new SolidBrush(Color.White);
    static SolidBrush sbGreen = new SolidBrush(Color.FromArgb(230, 120, 200, 50));
    static SolidBrush sbOrange = new SolidBrush(Color.FromArgb(230, 230, 190, 30));
    static SolidBrush sbRed = new SolidBrush(Color.FromArgb(230, 255, 20, 5));
    static Point[] point;
    Font f10 = new Font("Franklin Gothic", 10);
    private Bitmap Flame_BM;
    static float HPBar_X = 238;
    /// <summary>
    /// Bar pixels per HP point: 238 divided by MHP, for example 2.38 with MHP 100.
    /// </summary>
    static float HPBar_Division_X;
    static int MHP;
    static int HP;

    public StatusBar(int hp, int mhp)//イベント
    {
        // Reset to full length before dividing, since the static field otherwise keeps the last
        // computed length.
        HPBar_X = 238;
        Flame_BM = new Bitmap("Flame.png");

        MHP = mhp;
        HP = hp;

        // Six polygon vertices; 0 and 5 stay fixed on the left and Update rewrites 1 to 4 to shape
        // the right end.
        point = new Point[6];
        point[0] = new Point(104, 23);
        point[1] = new Point((int)HPBar_X + 104 + 6, 23);
        point[2] = new Point((int)HPBar_X + 104 + 3, 27);
        point[3] = new Point((int)HPBar_X + 104 - 111, 28);
        point[4] = new Point((int)HPBar_X + 104 - 114, 34);
        point[5] = new Point(104, 35);

        HPBar_Division_X = HPBar_X / MHP;
        HPBar_X = HPBar_Division_X * HP;

        // Update overwrites vertices 1 to 4, replacing the values set above.
        Update(HP);
    }

    /// <summary>
    /// Recomputes length, color and shape from HP. With MHP 100: HP 50 gives 119 pixels, green; HP
    /// 30 gives 71.4, orange; HP 15 gives 35.7, red.
    /// </summary>
    public static void Update(int hp)
    {
        HP = hp;
        HPBar_X = HPBar_Division_X * HP;
        if (HPBar_X >= 119)
        {
            sbHP = sbGreen;
        }
        else if (HPBar_X > 37.2f)
        {
            sbHP = sbOrange;
        }
        else
        {
            sbHP = sbRed;
        }

        // Shape kept for a bar of 124 pixels or more: the top right follows HPBar_X and the lower
        // tail stays fixed at 228 to 231.
        point[1] = new Point((int)HPBar_X + 74 + 30 + 6, 23);
        point[2] = new Point((int)HPBar_X + 74 + 30 + 3, 28);
        point[3] = new Point(231, 28);
        point[4] = new Point(228, 34);

        // Below 1.5 pixels the shape shrinks to a sliver at the left edge; 1.0 gives vertices
        // (109,23) and (104,32), with 3 and 4 folded onto vertex 5.
        if (HPBar_X < 1.5f)
        {
            point[1] = new Point((int)(HPBar_X * 4) + 75 + 30, 23);
            point[2] = new Point(104, 24 + (int)(HPBar_X * 8));
            point[3] = point[5];
            point[4] = point[5];
        }
        else if (HPBar_X < 124)
        {
            point[1] = new Point((int)HPBar_X + 74 + 30 + 6, 23);
            point[2] = point[1];
            point[3] = point[1];
            point[4] = new Point((int)HPBar_X + 74 + 30, 34);
        }
    }

    private void Bar(Graphics g, int x, int y, string name, int lv)
    {
        // Adds one pixel at the bottom right of the shorter shapes; with x of 30 it lands on
        // vertex 4.
        if(HPBar_X < 124)
        {
            g.FillRectangle(sbHP, (int)HPBar_X + 74 + x, 34, 1, 1);
        }

        g.DrawImage(Flame_BM, x, y);
        // The polygon vertices are absolute and line up with the frame only for the x of 30 that
        // draw passes.
        g.FillPolygon(sbHP, point);

        string word2 = HP.ToString();
        string word3 = "/";
        string word4 = MHP.ToString();
        string word5 = "Lv:" + lv;

        SizeF s1 = g.MeasureString(name, f10);
        SizeF s2 = g.MeasureString(word2, f10);
        SizeF s3 = g.MeasureString(word3, f10);
        SizeF s4 = g.MeasureString(word4, f10);
        SizeF s5 = g.MeasureString(word5, f10);

        g.DrawString(name, f10, sbWhite, x + 20 + (26 - s1.Width / 2), y + (20 - s1.Height / 2));
        // HP is right-aligned to x+245, the slash centered on x+250, MHP right-aligned to x+286
        // and the level centered on x+313.
        g.DrawString(word2, f10, sbWhite, x + 208 + 37 - (int)s2.Width, y + 30+ (11 - (int)s2.Height / 2));
        g.DrawString(word3, f10, sbWhite, x + 208 + (42 - s3.Width / 2), y + 30 + (11 - (int)s3.Height / 2));
        g.DrawString(word4, f10, sbWhite, x + 291 - 5 - (int)s4.Width, y + 30 + (11 - (int)s4.Height / 2));
        g.DrawString(word5, f10, sbWhite, x + 293 + (20 - (int)s5.Width / 2), y + 30 + (11 - (int)s5.Height / 2));
    }

    public void draw(Graphics g)//グラフィックを表示させるメソッド
    {
        Bar(g, 30, 10, "Player", 1);
    }
}


/// <summary>
/// One menu entry: its label and whether it is currently chosen.
/// </summary>
class CommandList
{
    public string Word;
    public bool Choose;

    public CommandList(string word, bool choose)
    {
        Word = word;
        Choose = choose;
    }
}
