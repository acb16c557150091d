using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as its form does: keys and timer ticks go to Program's own handlers, each
/// followed by the paint that its Invalidate asks for.
/// </summary>
static class Game
{
    const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>
    /// The game keeps its state in statics: they are cleared and their initialisers run again
    /// before each new Program. The skill list is built once from the player's attack, which does
    /// not change.
    /// </summary>
    public static Program Start()
    {
        Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        foreach (Type t in typeof(Program).Assembly.GetTypes())
        {
            if (t == typeof(SkillList))
            {
                continue;
            }
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsLiteral)
                {
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                }
            }
            if (t.TypeInitializer != null)
            {
                t.TypeInitializer.Invoke(null, null);
            }
        }
        return new Program();
    }

    public static Program OnMap()
    {
        Program p = Start();
        Key(p, Keys.A);
        return p;
    }

    public static Program InBattle(int hp = 100)
    {
        Program p = OnMap();
        Map.HP = hp;
        Encounter(p);
        return p;
    }

    /// <summary>
    /// Walks back and forth on open dungeon floor until an encounter, then ticks into the battle.
    /// </summary>
    public static void Encounter(Program p)
    {
        ToDungeon(20);
        for (int i = 0; i < 2000 && !MapTimer.Battle_Flag; i++)
        {
            Key(p, i % 2 == 0 ? Keys.Left : Keys.Right);
        }
        TickUntil(p, () => Program.BattleScene);
    }

    /// <summary>
    /// Puts the character on the dungeon's row 27, the view at the bottom of the dungeon. Poison
    /// lies at x 22.
    /// </summary>
    public static void ToDungeon(int x)
    {
        Map.MapIdx = 1;
        MapImage.Map_y = 10;
        Map.CharaX = x;
        Map.CharaY = 17;
    }

    public static void Key(Program p, params Keys[] keys)
    {
        foreach (Keys k in keys)
        {
            Call(p, "OnKeyDown", new KeyEventArgs(k));
            Call(p, "OnKeyUp", new KeyEventArgs(k));
            Paint(p);
        }
    }

    public static void Tick(Program p, int n = 1)
    {
        for (int i = 0; i < n; i++)
        {
            Call(p, "timer", p, EventArgs.Empty);
            Paint(p);
        }
    }

    public static void TickUntil(Program p, Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            Tick(p);
        }
        Assert.True(done());
    }

    /// <summary>
    /// Whether the last painted screen has a black pixel inside r, such as a line of text.
    /// </summary>
    public static bool HasBlack(Rectangle r)
    {
        for (int y = r.Top; y < r.Bottom; y++)
        {
            for (int x = r.Left; x < r.Right; x++)
            {
                if (Program.mScreen.GetPixel(x, y).ToArgb() == Color.Black.ToArgb())
                {
                    return true;
                }
            }
        }
        return false;
    }

    static void Paint(Program p)
    {
        using (Bitmap window = new Bitmap(Program.WIDTH, Program.HEIGHT))
        using (Graphics g = Graphics.FromImage(window))
        {
            Call(p, "OnPaint", new PaintEventArgs(g, new Rectangle(0, 0, Program.WIDTH, Program.HEIGHT)));
        }
    }

    static void Call(Program p, string name, params object[] args)
    {
        typeof(Program).GetMethod(name, Members).Invoke(p, args);
    }
}
