/*
 * Tests the title and map scenes through Game: leaving the title, walking and blockers, scrolling
 * near the screen's edge, the door between the town (MapIdx 0) and the dungeon (MapIdx 1), the
 * spring and poison tiles, dying, and the map menu. Each test starts a fresh Program and sets
 * Map's static position fields directly to build its case. It then sends keys or ticks and checks
 * Map, MapImage and Program's scene flags.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class MapTests
{
    [Fact]
    public void StartsOnTheTitleScreen()
    {
        Program p = Game.Start();
        // One tick paints the title: a white background at (10, 10) and black text in the band
        // checked at 414.
        Game.Tick(p);

        Assert.True(Program.TitleScene);
        Assert.False(Program.MapScene || Program.BattleScene);
        Assert.Equal(Color.White.ToArgb(), Program.mScreen.GetPixel(10, 10).ToArgb());
        Assert.True(Game.HasBlack(new Rectangle(150, 280, 600, 40)));
    }

    [Fact]
    public void AnyKeyLeavesTheTitleForTheMapWithFullHp()
    {
        Program p = Game.Start();
        // HP and MP are lowered on the title, so 430 to 433 show that the key restores all of them
        // to 100.
        Map.HP = 30;
        StatusBar.Update(30);
        Battle.mPlayer.mHP = 30;
        Battle.mPlayer.mMP = 0;

        Game.Key(p, Keys.A);

        Assert.True(Program.MapScene);
        Assert.False(Program.TitleScene);
        Assert.Equal(100, Map.HP);
        Assert.Equal(100, typeof(StatusBar).GetField("HP", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        Assert.Equal(100, Battle.mPlayer.mHP);
        Assert.Equal(100, Battle.mPlayer.mMP);
    }

    [Fact]
    public void ArrowsWalkBlockersStopAndTheViewScrollsNearAnEdge()
    {
        Program p = Game.OnMap();

        Game.Key(p, Keys.Right);
        // The character starts at (15, 10), so one Right reaches x 16.
        Assert.Equal(16, Map.CharaX);
        Game.Key(p, Keys.Left, Keys.Down);
        Assert.Equal(new Point(15, 11), new Point(Map.CharaX, Map.CharaY));

        // a sign stands at (15, 12), a tree at (15, 8)
        Game.Key(p, Keys.Down);
        Assert.Equal(11, Map.CharaY);
        Game.Key(p, Keys.Up, Keys.Up, Keys.Up, Keys.Up);
        // Up from row 11 passes 10 and 9, and the tree at row 8 stops the last two steps.
        Assert.Equal(9, Map.CharaY);

        // the town's edge is lined with trees
        Map.CharaX = 1;
        Game.Key(p, Keys.Left);
        Assert.Equal(1, Map.CharaX);

        // within 5 tiles of the screen's edge the view moves and the character stays
        Map.CharaX = 24;
        Game.Key(p, Keys.Right);
        // At x 24 a Right scrolls the view by one and leaves the character in place. Left then
        // moves the character to 23 and not the view.
        Assert.Equal(24, Map.CharaX);
        Assert.Equal(1, MapImage.Map_x);
        Game.Key(p, Keys.Left);
        Assert.Equal(23, Map.CharaX);
        Assert.Equal(1, MapImage.Map_x);

        Map.CharaY = 14;
        Game.Key(p, Keys.Down);
        Assert.Equal(14, Map.CharaY);
        Assert.Equal(1, MapImage.Map_y);
    }

    [Fact]
    public void TheDoorLeadsToTheDungeonAndTheWayBackToTheTown()
    {
        Program p = Game.OnMap();
        Map.CharaX = 20;
        Map.CharaY = 1;
        // poison on the tile that the old screen row reads in the dungeon
        MapResource.ObjeMap[1][11, 20] = 8;

        Game.Key(p, Keys.Up);
        Assert.Equal(1, Map.MapIdx);
        Assert.Equal(19, Map.CharaY);
        Assert.Equal(10, MapImage.Map_y);
        // HP staying at 100 shows that the move did not step on the poison placed above.
        Assert.Equal(100, Map.HP);

        Game.Key(p, Keys.Up);
        // Battle_Flag is the flag Encounter waits for. Clearing it after the Up step lets the Down
        // step walk back through the door to the town's row 1.
        MapTimer.Battle_Flag = false;
        Game.Key(p, Keys.Down);
        Assert.Equal(0, Map.MapIdx);
        Assert.Equal(1, Map.CharaY);
        Assert.Equal(0, MapImage.Map_y);
    }

    [Fact]
    public void TheSpringRefillsHpAndPoisonTakes20()
    {
        Program p = Game.OnMap();
        Map.HP = 50;
        Map.CharaX = 13;

        // From x 13, one Left reaches the spring, which takes HP from 50 to 100.
        Game.Key(p, Keys.Left);
        Assert.Equal(100, Map.HP);

        Game.ToDungeon(21);
        // From (21, 17), Right steps onto the poison at x 22, taking HP from 100 to 80.
        Game.Key(p, Keys.Right);
        Assert.Equal(80, Map.HP);
    }

    [Fact]
    public void DyingOnTheMapReturnsToTheTitleWithFullHp()
    {
        Program p = Game.OnMap();
        Map.HP = 20;
        Game.ToDungeon(21);
        Game.Key(p, Keys.Right);
        // 20 HP minus the poison's 20 leaves 0.
        Assert.Equal(0, Map.HP);

        // keys are ignored while dead
        Game.Key(p, Keys.Left);
        Assert.Equal(22, Map.CharaX);

        // The map stays on screen for five ticks; the sixth switches to the title and restores HP
        // to 100.
        Game.Tick(p, 5);
        Assert.True(Program.MapScene);
        Game.Tick(p);
        Assert.True(Program.TitleScene);
        Assert.False(Program.MapScene);
        Assert.Equal(100, Map.HP);
    }

    [Fact]
    public void SpaceOpensAndClosesTheMenuWhoseCursorPicksAPage()
    {
        Program p = Game.OnMap();
        MenuCommand menu = (MenuCommand)p.mMap.mMenuDraw[0];

        Game.Key(p, Keys.Space);
        Assert.True(Program.MapMenuScene);

        // Two Downs leave the menu cursor at 1 and two Ups bring it back to 0. The character's Y
        // stays 10, so the arrows move the cursor and not the character.
        Game.Key(p, Keys.Down, Keys.Down);
        Assert.Equal(1, menu.ComIdx);
        Game.Key(p, Keys.Up, Keys.Up);
        Assert.Equal(0, menu.ComIdx);
        Assert.Equal(10, Map.CharaY);

        // Enter shows the skill list, and the cursor stays while it is open
        Game.Key(p, Keys.Return, Keys.Down);
        Assert.True(menu.ComList[0].Choose);
        Assert.Equal(0, menu.ComIdx);
        // Return closes page 0, Down moves to entry 1, and Return opens page 1.
        Game.Key(p, Keys.Return, Keys.Down, Keys.Return);
        Assert.False(menu.ComList[0].Choose);
        Assert.True(menu.ComList[1].Choose);

        // Space closes the menu, returns the cursor to 0 and closes the open page.
        Game.Key(p, Keys.Space);
        Assert.False(Program.MapMenuScene);
        Assert.Equal(0, menu.ComIdx);
        Assert.False(menu.ComList[1].Choose);
    }
}
