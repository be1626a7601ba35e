/*
 * Checks the game's rules through the shared Common state. Each test rebuilds everything with
 * LoadContent. It then either drives the player alone with Frame, which plants fake keyboard and
 * mouse input and runs his update and draw, or runs a whole Game1 frame with RunOneFrame when the
 * item or the enemy must act too. Sounds are checked with Plays, which watches SoundManager
 * entries reached by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SuperNFK;
using Xunit;

// One Game1 for all tests (its audio starts once a process); each test loads its content anew. The tests
// share Common, so they run one after another in this class.
public class GameTests
{
    class TestGame : Game1
    {
        /// <summary>
        /// Exposes the protected LoadContent, which replaces the bricks, fighters, blood ring, item
        /// and SoundManager.
        /// </summary>
        public void Restart() => LoadContent();
    }

    static readonly TestGame game = new TestGame();
    static readonly SpriteBatch batch;
    PlayerObject Player => Common.PlayerObject;
    EnemyObject Enemy => Common.EnemyObject;

    static GameTests()
    {
        // Starting the game once creates the GraphicsDevice that the shared SpriteBatch needs.
        game.RunOneFrame();
        batch = new SpriteBatch(game.GraphicsDevice);
    }

    public GameTests()
    {
        // Some tests switch practice mode on, so it is reset before the rebuild.
        Common.Prac = false;
        game.Restart();
        Frame();
    }

    // One frame of the player as Game1 runs it, with this input; the mouse defaults to 100 px right of him.
    void Frame(float seconds = 1 / 60f, Keys key = Keys.None, Vector2? mouse = null, bool fire = false)
    {
        Vector2 m = mouse ?? Player.CenterPosition + new Vector2(100, 0);
        Common.ElapsedSeconds = seconds;
        Common.KeyboardState = new KeyboardState(key);
        Common.MouseState = new MouseState((int)m.X, (int)m.Y, 0, fire ? ButtonState.Pressed : ButtonState.Released,
            ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
        Player.Update();
        // Drawing belongs to the frame, because BulletObject advances its explosion only in Draw.
        batch.Begin();
        Player.Draw(batch);
        batch.End();
    }

    /// <summary>
    /// First throws on an id with no sound, so a misspelt id fails the test.
    /// </summary>
    static Sound Sound(string id) => ((List<Sound>)typeof(SoundManager)
        .GetField("sounds", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Common.SoundManager)).First(s => s.Id == id);

    // SoundManager.Play starts a sound on a fresh instance, so a new instance tells that it was played.
    static bool Plays(Action action, params string[] ids)
    {
        var before = ids.Select(id => Sound(id).Instance).ToList();
        action();
        // True when any one of the ids played, so a set such as the two death sounds passes on
        // either.
        return ids.Where((id, i) => Sound(id).Instance != before[i]).Any();
    }

    [Fact]
    public void Start_PutsTheFightersOnTheFloorOfTheArena()
    {
        // 25 floor bricks plus two walls of two bricks make 29. The player's feet at column 4 give
        // x = 128 and a 32 by 48 box ending on the floor.
        int floor = Common.Bricks.Max(p => p.Y) * 16;
        Assert.Equal(25 + 2 * 2, Common.Bricks.Count);
        Assert.Equal(new Rectangle(128, floor - 48, 32, 48), Player.Bounds);
        Assert.Equal(floor, Enemy.Bounds.Bottom);
        Assert.True(Enemy.Position.X > Player.Position.X);
        Assert.Equal(20, Player.Ammo);
    }

    [Fact]
    public void Walk_MovesAtSpeedUntilTheWallOnEachSide()
    {
        Frame(key: Keys.A);
        Assert.Equal(128 - Player.Properties.Speed, Player.Position.X);
        for (int i = 0; i < 100; i++)
            Frame(key: Keys.A);
        // The left wall brick ends at x = 96 and the right one starts at 704, so a 32 px wide
        // player stops at 672.
        Assert.Equal(3 * 32, Player.Position.X);
        for (int i = 0; i < 400; i++)
            Frame(key: Keys.D);
        Assert.Equal(22 * 32 - 32, Player.Position.X);
    }

    [Fact]
    public void Aim_TurnsTheGunToTheMouse()
    {
        Frame(mouse: Player.CenterPosition + new Vector2(100, 50));
        Assert.Equal(Math.Atan2(50, 100), Player.Angle, 3);
    }

    [Fact]
    public void Fire_ShootsOncePer02SecondsWhileHeldAndUsesAmmo()
    {
        // The first shot comes out, a shot 0.1 s later is too soon, and after 0.1 + 0.15 = 0.25 s
        // another comes out; two shots take 20 rounds down to 18.
        Assert.True(Plays(() => Frame(0.2f, fire: true), "bfg_fire"));
        Assert.False(Plays(() => Frame(0.1f, fire: true), "bfg_fire"));
        Assert.True(Plays(() => Frame(0.15f, fire: true), "bfg_fire"));
        Assert.Equal(18, Player.Ammo);
    }

    [Fact]
    public void Ammo_IsCappedAndEmptyPlaysNoammoWithoutABullet()
    {
        // 20 + 100 stops at 30, taking 30 off empties it, and the click with no ammo counts no
        // attack.
        Player.TakeAmmo(100);
        Assert.Equal(30, Player.Ammo);
        Player.TakeAmmo(-30);
        Assert.True(Plays(() => Frame(0.2f, fire: true), "noammo"));
        Assert.Equal(0, Player.Attacks);
    }

    [Fact]
    public void Practice_ShotsUseNoAmmo()
    {
        Common.Prac = true;
        Frame(0.2f, fire: true);
        Assert.Equal(1, Player.Attacks);
        Assert.Equal(20, Player.Ammo);
    }

    [Fact]
    public void Bullets_TenSlotsAreFreedWhenTheyLeaveTheWindow()
    {
        Common.Prac = true;
        Vector2 up = Player.CenterPosition - new Vector2(0, 100);
        for (int i = 0; i < 10; i++)
            Assert.True(Plays(() => Frame(0.2f, mouse: up, fire: true), "bfg_fire"));
        // The eleventh press finds all ten slots busy: no sound plays, though Attacks still counts
        // it.
        Assert.False(Plays(() => Frame(0.2f, mouse: up, fire: true), "bfg_fire"));
        Assert.Equal(11, Player.Attacks);
        // Sixty frames of 1/60 s give the upward bullets a second to leave the window.
        for (int i = 0; i < 60; i++)
            Frame(mouse: up);
        Assert.True(Plays(() => Frame(0.2f, mouse: up, fire: true), "bfg_fire"));
    }

    [Fact]
    public void HitOnTheEnemy_HurtsPushesBleedsAndCountsOnce()
    {
        Common.Prac = true;
        Vector2 enemyAt = Enemy.Position, target = Enemy.CenterPosition;
        Frame(mouse: target);
        Frame(0.2f, mouse: target, fire: true);
        bool pain = false;
        // Waits up to 100 frames for the hit, then 30 more, well past the 0.3 s explosion, so a
        // second count would show.
        for (int i = 0; i < 100 && Player.Hits == 0; i++)
            pain |= Plays(() => Frame(mouse: target), @"xaero\pain100_1");
        for (int i = 0; i < 30; i++)
            Frame(mouse: target);
        Assert.True(pain);
        Assert.Equal(1, Player.Hits);
        // A plain hit costs one point of 100 and pushes the enemy away from the player, to the
        // right.
        Assert.Equal(99, Enemy.Properties.Health);
        Assert.True(Enemy.Position.X > enemyAt.X);
        Assert.NotNull(Common.BloodList[0]);
        // The exploded bullet's slot is free again: ten more shots all come out.
        Vector2 up = Player.CenterPosition - new Vector2(0, 100);
        Assert.All(Enumerable.Range(0, 10), _ => Assert.True(Plays(() => Frame(0.2f, mouse: up, fire: true), "bfg_fire")));
    }

    [Fact]
    public void Enemy_FiresAtThePlayerAndItsBulletAndTouchHurtHim()
    {
        float x = Player.Position.X;
        // A full second reaches the enemy's firing interval, so this one Update fires through the
        // player's SpawnBullet, which counts the shot in his Attacks.
        Common.ElapsedSeconds = 1f;
        Enemy.Update();
        Assert.Equal(1, Player.Attacks);
        bool pain = false;
        for (int i = 0; i < 100 && Player.Properties.Health == 100; i++)
            pain |= Plays(() => Frame(), @"sarge\pain100_1");
        Assert.True(pain);
        Assert.True(Player.Position.X < x);
        Assert.NotNull(Common.BloodList[0]);

        // Ten pixels to his right the enemy overlaps him, and the touch costs one more point: 100
        // - 1 - 1 = 98.
        Enemy.Position = Player.Position + new Vector2(10, 0);
        Frame();
        Assert.Equal(98, Player.Properties.Health);
    }

    [Fact]
    public void Enemy_TurnsBackAtAWallAndStaysOnTheFloor()
    {
        float floorY = Enemy.Position.Y;
        // Placed by the right-hand wall and 20 px up, the enemy must turn back and drop onto the
        // floor in one update.
        Enemy.Position = new Vector2(22 * 32 - 32, floorY - 20);
        Common.ElapsedSeconds = 1 / 60f;
        Enemy.Update();
        Assert.True(Enemy.Velocity.X < 0);
        Assert.Equal(floorY, Enemy.Position.Y);
    }

    [Fact]
    public void PainBand_FollowsTheHealthLeft()
    {
        foreach (bool toEnemy in new[] { true, false })
        {
            Ability hurt = toEnemy ? Enemy.Properties : Player.Properties;
            string who = toEnemy ? @"xaero\" : @"sarge\";
            // Each pair sits on the edge of a band: 77 and 76 are one point apart yet pick
            // different sounds.
            foreach (var (health, sound) in new[] { (77, "pain100_1"), (76, "pain75_1"), (51, "pain50_1"), (26, "pain25_1") })
            {
                hurt.Health = health;
                Assert.True(Plays(() => Player.Shoot(Vector2.Zero, Vector2.UnitX, toEnemy), who + sound));
            }
            hurt.Health = 1;
            Assert.True(Plays(() => Player.Shoot(Vector2.Zero, Vector2.UnitX, toEnemy), who + "death1", who + "death2"));
        }
    }

    [Fact]
    public void Blood_RingWrapsToTheFirstSlot()
    {
        // Each Shoot at the enemy leaves a mark, so 100 of them bring the index round to 0, and
        // the next mark replaces slot 0.
        for (int i = 0; i < Common.BloodList.Length; i++)
            Player.Shoot(Vector2.Zero, Vector2.Zero, true);
        BloodObject first = Common.BloodList[0];
        Assert.Equal(0, Common.BloodIndex);
        Player.Shoot(Vector2.Zero, Vector2.Zero, true);
        Assert.NotSame(first, Common.BloodList[0]);
        Assert.Equal(1, Common.BloodIndex);
    }

    [Fact]
    public void Quad_TakenByThePlayerAddsDamage3UntilItWearsOff()
    {
        // 12 * 32 = 384 is the item's x, so he stands on it; RunOneFrame lets Game1 run the
        // pick-up check.
        Player.Position.X = 12 * 32;
        Frame();
        Assert.True(Plays(() => game.RunOneFrame(), "quaddamage"));
        Assert.NotEqual(Color.White, Player.Properties.GetPlayerColor());
        Assert.True(Plays(() => Frame(0.2f, fire: true), "DAMAGE3"));

        Enemy.Position.X = 12 * 32;
        // Once taken the item is gone, so the enemy on the same spot gets nothing.
        Assert.False(Plays(() => game.RunOneFrame(), "quaddamage"));
        Assert.False(Enemy.Properties.IsAbilityEnabled);

        // Ten seconds at once reach abilityTime and end the power-up.
        Assert.True(Plays(() => Player.Properties.Update(10f), "wearoff"));
        Assert.False(Player.Properties.HasAbility(ItemObject.ItemType.Quad));
    }

    [Fact]
    public void Quad_TakenByTheEnemyMakesItsHitsPlayDamage3()
    {
        Enemy.Position.X = 12 * 32;
        game.RunOneFrame();
        Assert.True(Enemy.Properties.HasAbility(ItemObject.ItemType.Quad));
        Assert.True(Plays(() => Player.Shoot(Enemy.CenterPosition, Enemy.Velocity), "DAMAGE3"));
    }

    [Fact]
    public void Play_IgnoresAnUnknownIdAndWithoutForceStopLetsASoundGoOn()
    {
        Common.SoundManager.Play("no such sound");
        Common.SoundManager.Play("hit");
        SoundEffectInstance playing = Sound("hit").Instance;
        // With false as the second argument, the sound that is already playing keeps its instance
        // and goes on.
        Common.SoundManager.Play("hit", false);
        Assert.Same(playing, Sound("hit").Instance);
        Assert.Equal(SoundState.Playing, playing.State);
    }
}
