/*
 * Tests the battle scene end to end through Game, which starts a fresh Program, walks it into a
 * dungeon encounter and then feeds keys and timer ticks to the form's own handlers. Each test
 * sends a key sequence, then checks the statics of Battle, MessageLog, TimerProgram, Result and
 * Map. Files repeats the enemy data, so each enemy built at the encounter can be checked field by
 * field. BarHP reads an HP bar's private value by reflection, so the tests can compare each bar
 * with its character.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class BattleTests
{
    /// <summary>
    /// What the data files hold for each enemy: picture, width, height, then max HP, max MP and
    /// attack for levels 1 to 4.
    /// </summary>
    static readonly Dictionary<string, int[]> Files = new Dictionary<string, int[]>
    {
        { "スライム", new[] { 0, 120, 100, 40, 60, 6, 55, 75, 7, 70, 90, 8, 85, 105, 9 } },
        { "コウモリ", new[] { 1, 120, 120, 50, 60, 7, 70, 75, 8, 90, 90, 9, 130, 90, 10 } }
    };

    /// <summary>
    /// Index 0 is the player's bar and enemy k's bar is k + 1, as the checks at 78 and 94 rely on.
    /// </summary>
    static int BarHP(int i)
    {
        return (int)typeof(HPBar).GetField("HP", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Battle.mHPBar[i]);
    }

    /// <summary>
    /// TickUntil fails the test if this state is not reached within 300 ticks.
    /// </summary>
    static void PlayerTurn(Program p)
    {
        Game.TickUntil(p, () => Battle.PlayerTurn && TimerProgram.mMarkAnime);
    }

    [Fact]
    public void AnEncounterInTheDungeonStartsABattleFromTheDataFiles()
    {
        // InBattle sets Map.HP before the encounter, so the battle's player starts with 70 HP, as
        // checked at 77.
        Program p = Game.InBattle(70);

        Assert.False(Program.MapScene);
        Assert.InRange(Battle.mEnemy.Length, 1, 3);
        Assert.Equal(Battle.mEnemy.Length + 1, Battle.mHPBar.Length);
        // With two enemies the draw list holds 4 + 2 + 3 = 9 items.
        Assert.Equal(4 + Battle.mEnemy.Length + Battle.mHPBar.Length, Battle.mBattleDraw.Count);
        foreach (Character e in Battle.mEnemy)
        {
            int[] f = Files[e.mName];
            // A level's three stats start at 3 * level in the row. For スライム at level 1 this reads
            // f[3], f[4] and f[5], which are 40, 60 and 6.
            int l = 3 * e.mLV;
            Assert.Equal(new[] { f[0], f[1], f[2], f[l], f[l + 1], f[l + 2] },
                new[] { e.mResImgNum, e.off_X, e.off_Y, e.mMHP, e.mMMP, e.mAtk });
            Assert.Equal(e.mMHP, e.mHP);
            Assert.Equal(0, e.mMP);
        }
        Assert.Equal(70, Battle.mPlayer.mHP);
        Assert.Equal(70, BarHP(0));
    }

    [Fact]
    public void AttackHitsTheChosenEnemyForThePlayersAttack()
    {
        Program p = Game.InBattle();
        // After Return opens the enemy choice, Down, Up, Down ends on enemy 1 when there are two
        // or more enemies. With a single enemy, the cursor stays on 0.
        int target = Battle.mEnemy.Length > 1 ? 1 : 0;

        Game.Key(p, Keys.Return, Keys.Down, Keys.Up, Keys.Down);
        Assert.True(MessageLog.mEnemyChoice);
        Assert.Equal(target, Battle.mMessageLog.mEnemyIdx);
        Game.Key(p, Keys.Return);

        Character e = Battle.mEnemy[target];
        // The plain attack takes 20 HP from the target and gives it 15 MP, while the player's MP
        // stays at 100.
        Assert.Equal(e.mMHP - 20, e.mHP);
        Assert.Equal(e.mHP, BarHP(target + 1));
        Assert.Equal(15, e.mMP);
        Assert.Equal(100, Battle.mPlayer.mMP);
        Assert.False(Battle.PlayerTurn);
        // No enemy falls to the 20 damage, so every enemy is still alive.
        Assert.Equal(Battle.mEnemy.Length, Battle.mEnemy.Count(x => x.mHP > 0));
    }

    [Fact]
    public void SkillsCostMpAndHitOneOrEveryEnemy()
    {
        Program p = Game.InBattle();
        Character e = Battle.mEnemy[0];

        // グーパンチ hits one chosen enemy
        Game.Key(p, Keys.Down, Keys.Return, Keys.Return);
        Assert.True(MessageLog.mEnemyChoice);
        // Picking the skill spends nothing. Only confirming the target costs the 7 MP (100 to 93)
        // and deals 30 damage.
        Assert.Equal(100, Battle.mPlayer.mMP);
        Game.Key(p, Keys.Return);
        Assert.Equal(e.mMHP - 30, e.mHP);
        Assert.Equal(93, Battle.mPlayer.mMP);

        // the command cursor is back on 通常攻撃 alone, and Up keeps it there
        PlayerTurn(p);
        Game.Key(p, Keys.Up);
        Assert.Equal(393, MessageLog.mMark_Y);
        Assert.True(MessageLog.mAttack);
        Assert.False(MessageLog.mSkill);

        // やめる goes back to the commands
        Game.Key(p, Keys.Down, Keys.Return, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Down);
        // Six Downs run the skill cursor to its last entry, whose index is one past the skill
        // list.
        Assert.Equal(SkillList.SkillNumberList.Length, Battle.mMessageLog.mSkillIdx);
        Game.Key(p, Keys.Return);
        Assert.False(MessageLog.mSkillChoice);
        Assert.True(MessageLog.mSkill);

        // チョーキック needs 15 MP
        Battle.mPlayer.mMP = 10;
        // With 10 MP, confirming チョーキック leaves the game in skill choice with no target prompt. No
        // MP is spent and the turn does not pass.
        Game.Key(p, Keys.Return, Keys.Down, Keys.Return);
        Assert.True(MessageLog.mSkillChoice);
        Assert.False(MessageLog.mEnemyChoice);
        Assert.Equal(10, Battle.mPlayer.mMP);
        Assert.True(Battle.PlayerTurn);

        // 回し蹴り hits every living enemy at once
        Battle.mPlayer.mMP = 100;
        // The HP values are taken first because the hit is checked per enemy, floored at 0.
        int[] before = Battle.mEnemy.Select(x => x.mHP).ToArray();
        Game.Key(p, Keys.Down, Keys.Return);
        Assert.Equal(before.Select(hp => Math.Max(0, hp - 60)), Battle.mEnemy.Select(x => x.mHP));
        // 回し蹴り costs 25 MP, taking the player from 100 to 75.
        Assert.Equal(75, Battle.mPlayer.mMP);
        Assert.False(MessageLog.mSkillChoice || MessageLog.mEnemyChoice);
    }

    [Fact]
    public void DefendHalvesTheNextTwoHits()
    {
        Program p = Game.InBattle();

        // Down twice picks the third command, defend, which ends the turn at once.
        Game.Key(p, Keys.Down, Keys.Down, Keys.Return);
        Assert.True(Battle.mPlayer.mDefense);
        Assert.False(Battle.PlayerTurn);
        PlayerTurn(p);
        // The halving uses integer division, so a hit of 9 costs 4 HP.
        Assert.Equal(100 - TimerProgram.mGiveDamage / 2, Battle.mPlayer.mHP);

        int hp = Battle.mPlayer.mHP;
        // A plain attack passes a second turn while mDefense is still on; once that hit lands, the
        // flag is off.
        Game.Key(p, Keys.Return, Keys.Return);
        PlayerTurn(p);
        Assert.Equal(hp - TimerProgram.mGiveDamage / 2, Battle.mPlayer.mHP);
        Assert.False(Battle.mPlayer.mDefense);
    }

    [Fact]
    public void EscapeShowsItsMessageAndReturnsToTheMap()
    {
        Program p = Game.InBattle(60);

        // Four Downs reach the fifth command, escape.
        Game.Key(p, Keys.Down, Keys.Down, Keys.Down, Keys.Down, Keys.Return);
        Assert.True(Result.Escape);
        // Black pixels in this band are the escape message's text.
        Assert.True(Game.HasBlack(new Rectangle(120, 55, 320, 55)));

        Game.TickUntil(p, () => Program.MapScene);
        Assert.False(Program.BattleScene || Result.Escape);
        // The map keeps the battle's HP and the dungeon index, and the draw list is back to its 4
        // base items.
        Assert.Equal(60, Map.HP);
        Assert.Equal(1, Map.MapIdx);
        Assert.Equal(4, Battle.mBattleDraw.Count);
        Assert.True(MessageLog.mAttack);
        Assert.False(MessageLog.mEscape);
    }

    [Fact]
    public void TheEnemyTurnHitsThePlayerOrMisses()
    {
        Program p = Game.InBattle();
        Character e = Battle.mEnemy[0];
        // The enemy's X is taken before its turn, so 195 can check that it ends where it started.
        int x = e.X;

        Game.Key(p, Keys.Return, Keys.Return);
        PlayerTurn(p);

        int damage = 100 - Battle.mPlayer.mHP;
        // A miss deals 0; a hit lies between mAtk - 2 and mAtk + 4, so an enemy with attack 6
        // deals 4 to 10.
        Assert.True(damage == 0 || (damage >= e.mAtk - 2 && damage <= e.mAtk + 4), "damage " + damage);
        Assert.Equal(Battle.mPlayer.mHP, BarHP(0));
        Assert.Equal(x, e.X);

        // a fatal hit, then a new game: the next battle starts on the player's turn, enemy 0 in place
        Battle.mPlayer.mHP = 1;
        // At 1 HP the player defends each round and waits for the enemy, for at most 20 rounds,
        // until Result.Lose is set.
        for (int i = 0; i < 20 && !Result.Lose; i++)
        {
            Game.Key(p, Keys.Down, Keys.Down, Keys.Return);
            Game.TickUntil(p, () => Battle.PlayerTurn || Result.Lose);
        }
        Game.TickUntil(p, () => Program.TitleScene);
        Game.Key(p, Keys.A);
        Game.Encounter(p);
        Game.Tick(p, 3);
        Assert.True(Battle.PlayerTurn);
        // Enemy 0 must be back at its starting spot, which depends on whether it fights alone.
        Assert.Equal(new[] { Battle.mEnemy.Length == 1 ? 615 : 465, 65 }, new[] { Battle.mEnemy[0].X, Battle.mEnemy[0].Y });
    }

    [Fact]
    public void AnEnemyWhoseMpFillsExplodesAndLosingReturnsToTheTitle()
    {
        Program p = Game.InBattle(80);
        Character e = Battle.mEnemy[0];
        // One plain attack adds 15 MP (as at 95), so this fills the enemy's MP.
        e.mMP = e.mMMP - 15;

        Game.Key(p, Keys.Return, Keys.Return);
        Assert.True(e.mExplosion);
        // The explosion resets the enemy's MP to 0.
        Assert.Equal(0, e.mMP);

        Game.TickUntil(p, () => Result.Lose);
        // The explosion takes the player from 80 HP to 0.
        Assert.Equal(0, Battle.mPlayer.mHP);
        Assert.True(e.mExplosionImage);

        Game.TickUntil(p, () => Program.TitleScene);
        Assert.False(Program.BattleScene || Program.MapScene || Result.Lose);
        Assert.Equal(4, Battle.mBattleDraw.Count);
    }

    [Fact]
    public void WinningReturnsToTheMapKeepingTheDamageTaken()
    {
        Program p = Game.InBattle(70);
        foreach (Character e in Battle.mEnemy)
        {
            // At 10 HP every enemy falls to 回し蹴り's 60 damage in one move.
            e.mHP = 10;
        }

        // Down and Return open the skills, Down twice reaches 回し蹴り, and Return uses it.
        Game.Key(p, Keys.Down, Keys.Return, Keys.Down, Keys.Down, Keys.Return);
        Assert.True(Result.Win);

        Game.TickUntil(p, () => Program.MapScene);
        Assert.False(Program.BattleScene || Result.Win);
        // The map keeps HP 70 from before the battle, while the MP spent on the skill is back to
        // 100.
        Assert.Equal(70, Map.HP);
        Assert.Equal(4, Battle.mBattleDraw.Count);
        Assert.Equal(100, Battle.mPlayer.mMP);
    }
}
