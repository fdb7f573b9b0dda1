/*
 * Exercises the example level's enemies by loading the scene fresh with Load, placing the hero on
 * the ground at some x with Put, and letting the host clock run. The tests then assert enemy
 * state, the result of hits and achievement values stored in PlayerPrefs. Helpers find an enemy
 * component by GameObject name, read an achievement as its enum name plus "AchValue", and call an
 * enemy's hit object directly as a side contact, a stomp or a bullet. Every test starts with Load,
 * and most end by requiring that Host.Exceptions stayed empty.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The enemies of the example level "12" (example/Scenes/Enemies.cs).
/// </summary>
public class EnemyTests
{
    static MainCharacter Hero { get { return MainCharacter.Instance; } }

    static void Load()
    {
        TestWorld.Scene(Enemies.Scene, Menu.Register, Enemies.Register);
        // The half second of frames lets the scene's start-up run before a test looks at any
        // enemy.
        Host.Run(0.5f);
    }

    /// <summary>
    /// Stops at the first object with a matching name and returns its component, so a later object
    /// with the same name is never reached.
    /// </summary>
    static T Find<T>(string name) where T : Component
    {
        foreach (GameObject go in Host.Objects)
            if (go.name == name) return go.GetComponent<T>();
        return null;
    }

    /// <summary>The hero (and so the camera and its areas) at x on the ground, some frames later.</summary>
    static void Put(float x, float seconds = 0.5f)
    {
        // y 40 is the ground height every Put uses; moving the hero also moves the camera and the
        // enemy areas tied to it.
        Hero.transform.position = new Vector3(x, 40, 0);
        Host.Run(seconds);
    }

    /// <summary>
    /// An achievement that was never stored reads 0, the GetFloat default.
    /// </summary>
    static float Ach(AchievementsList a) { return PlayerPrefs.GetFloat(a + "AchValue"); }

    static bool Hit(Enemy e, float heroY, bool bullet = false)
    {
        EnemyHitObject h = e.GetComponent<EnemyHitObject>();
        Vector3 pos = e.transform.position + new Vector3(0, heroY, 0);
        // heroY lifts the contact point above the enemy's position, for example 50 for a stomp on
        // a bat and 0 for side contact. The tests read a true result as the hero being hurt.
        return bullet ? h.OnBulletHit(pos) : h.OnMainCharacterHit(pos, new Bounds(pos, new Vector3(50, 80, 10)), 10);
    }

    [Fact]
    public void EnemySleepsUntilTheViewReachesItAndMoves()
    {
        Load();
        Bat bat = Find<Bat>("Bat");
        Vector3 start = bat.transform.position;
        // Before the view reaches it, both the script and its sprite are expected to be off.
        Assert.False(bat.enabled);
        Assert.False(bat.GetComponent<PackedSprite>().enabled);
        Put(400, 1);
        Assert.True(bat.enabled);
        Assert.NotEqual(start.y, bat.transform.position.y);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void SleepingBatChasesOnlyOnceTheCloseAreaWakesIt()
    {
        Load();
        Bat_Sleep bat = Find<Bat_Sleep>("SleepingBat");
        // At x 800 the sleeping bat is awake but must not move for half a second; only at x 1150
        // does it switch to animation 1 and move left and down.
        Put(800);
        Assert.True(bat.enabled);
        Vector3 p = bat.transform.position;
        Host.Run(0.5f);
        Assert.Equal(p, bat.transform.position);
        Put(1150, 0.5f);
        Assert.Equal(1, bat.GetComponent<PackedSprite>().CurAnimIndex);
        Assert.True(bat.transform.position.x < p.x && bat.transform.position.y < p.y);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void FarAreaPutsAwayAMovingBatAndSleepsAStillOne()
    {
        Load();
        Bat still = Find<Bat>("Bat");
        Bat moving = Find<Bat>("FlyingBat");
        Put(900);
        Assert.True(still.enabled && moving.enabled);
        // Moving far ahead deactivates the flying bat's object, while the still bat keeps its
        // object active and only has its script turned off.
        Put(2600, 1);
        Assert.False(moving.gameObject.active);
        Assert.True(still.gameObject.active);
        Assert.False(still.enabled);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void StompKillsWhileSideContactHurts()
    {
        Load();
        Bat bat = Find<Bat>("Bat");
        Put(500, 0.3f);
        // Rising bat, hero standing: from the side it hurts, from above it dies.
        Assert.True(Hit(bat, 0));
        Assert.False(bat.IsDead);
        Assert.False(Hit(bat, 50));
        Assert.True(bat.IsDead);
        Assert.Equal(0.5f, Ach(AchievementsList.ava_jumpkillxenemies));
        // A stomped dragon (the hero falling on it) does not die and hurts.
        Dragon dragon = Find<Dragon>("StandingDragon");
        // Putting the hero high and running a tenth of a second makes him fall, so the contact at
        // 60 above the dragon counts as a stomp.
        Hero.transform.position = new Vector3(500, 400, 0);
        Host.Run(0.1f);
        Assert.True(Hit(dragon, 60));
        Assert.False(dragon.IsDead);
        Assert.Equal(100, Ach(AchievementsList.ava_jumpondragon));
    }

    [Fact]
    public void GodModeContactKillsTheEnemy()
    {
        Load();
        Bat bat = Find<Bat>("Bat");
        Put(500, 0.3f);
        // In god mode the same side contact that hurt the hero in the stomp test kills the bat
        // instead and reports no hurt.
        Hero.StartGodMode();
        Assert.False(Hit(bat, 0));
        Assert.True(bat.IsDead);
        Assert.Equal(5, Ach(AchievementsList.ava_godkillxenemies));
    }

    [Fact]
    public void DeathFallsAndTheFarAreaPutsItAway()
    {
        Load();
        Bat bat = Find<Bat>("Bat");
        Put(500, 0.3f);
        float y = bat.transform.position.y;
        PackedSprite spr = bat.GetComponent<PackedSprite>();
        // After a bullet kill the sprite height is expected to be negative and the bat to move up
        // within 0.2 s, then to be deactivated 1.5 s later.
        Assert.False(Hit(bat, 0, true));
        Assert.True(bat.IsDead && spr.height < 0);
        Assert.Equal(1, Ach(AchievementsList.ava_gunkillxtimes));
        Host.Run(0.2f);
        Assert.True(bat.transform.position.y > y);
        Host.Run(1.5f);
        Assert.False(bat.gameObject.active);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ObstacleKillsAnEnemyWithItsAchievement()
    {
        Load();
        Bat bat = Find<Bat>("FlyingBat");
        // Nothing touches the flying bat; in three seconds at x 950 it dies, and both obstacle
        // achievements are credited.
        Put(950, 3);
        Assert.True(bat.IsDead);
        Assert.Equal(1, Ach(AchievementsList.ava_xobstaclekill));
        Assert.Equal(100, Ach(AchievementsList.ava_firewoodkill));
    }

    [Fact]
    public void BombDropsWhenTheHeroPassesUnderAndExplodesOnTheGround()
    {
        Load();
        Bomb bomb = Find<Bomb>("Bomb");
        Put(1650, 0.3f);
        Assert.True(Find<Bird>("Bird").enabled);
        Assert.False(bomb.enabled);
        // At x 1650 only the bird is awake. Passing on to x 1800 for one short run drops the bomb,
        // and the hero is then put back so the bomb falls to the ground and explodes.
        Put(1800, 0.02f);
        Assert.True(bomb.enabled);
        Hero.transform.position = new Vector3(1650, 40, 0);
        Host.Run(1);
        Assert.True(bomb.IsExploded);
        Assert.True(bomb.transform.position.y < 20);
        Host.Run(0.5f);
        Assert.False(bomb.gameObject.active);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DyingBirdDropsItsBombAndAResetHangsItBack()
    {
        Load();
        Bird bird = Find<Bird>("Bird");
        Bomb bomb = bird.MyBomb;
        Vector3 local = bomb.transform.localPosition;
        Put(1650, 0.3f);
        // Kills the bird directly, without a hit object, at the hero's position.
        bird.Die(false, Hero.transform.position);
        Assert.True(bomb.enabled);
        Host.Run(2);
        Assert.True(bomb.IsExploded);
        GameSceneManager.Instance.ResetGame();
        Host.Run(0.1f);
        // After a reset the bomb must be hung back on the bird at its saved local position, with
        // its explosion object off.
        Assert.False(bird.IsDead || bomb.enabled || bomb.IsExploded);
        Assert.Equal(bird.transform, bomb.transform.parent);
        Assert.Equal(local, bomb.transform.localPosition);
        Assert.False(bomb.BombExplosion.active);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void WallnutBulletKillsAnEnemyAndExplodesABomb()
    {
        Load();
        // The gun has to be unlocked before setting Shoot fires a bullet.
        PurchaseManager.Instance.GunUnlocked = true;
        Bat bat = Find<Bat>("FlyingBat");
        Put(1150, 0.05f);
        Hero.Shoot = true;
        Host.Run(0.5f);
        Assert.True(bat.IsDead);
        Assert.Equal(1, Ach(AchievementsList.ava_gunkillxtimes));
        Bomb bomb = Find<Bomb>("Bomb");
        Put(1650, 0.3f);
        // Puts the bomb 150 ahead of the hero and 10 up, in the path of the next shot.
        bomb.transform.position = Hero.transform.position + new Vector3(150, 10, 0);
        Hero.Shoot = true;
        Host.Run(0.3f);
        Assert.True(bomb.IsExploded);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DragonSpitsWhenCloseAndAheadAndIgnoresItsOwnBallOnce()
    {
        Load();
        Dragon dragon = Find<Dragon>("StandingDragon");
        Put(2800, 0);
        DragonFireBall ball = null;
        // Steps until some ball in the cave pool is no longer free, trying at most 180 frames.
        for (int i = 0; i < 180 && ball == null; i++)
        {
            Host.Step();
            foreach (DragonFireBall b in GameSceneManager.Instance.DragonFireBallCavePool.GetComponentsInChildren<DragonFireBall>())
                if (!b.Free) ball = b;
        }
        Assert.NotNull(ball);
        // Out of its dragon, which has ignored it, flying at the hero.
        Host.Run(0.3f);
        Assert.True(ball.transform.position.x < dragon.transform.position.x - 100);
        Assert.False(dragon.IsDead);
        // The same ball coming back kills it: the dragon's suicide.
        ball.transform.position = dragon.transform.position;
        Host.Step();
        Assert.True(dragon.IsDead);
        Assert.Equal(100, Ach(AchievementsList.ava_dragonsuicide));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DragonShotWhileAttackingSpitsNoFireBall()
    {
        Load();
        Dragon dragon = Find<Dragon>("StandingDragon");
        Put(2800, 0);
        // Waits for sprite animation 1, the attack in this test's terms, before shooting the
        // dragon.
        for (int i = 0; i < 180 && dragon.GetComponent<PackedSprite>().CurAnimIndex != 1; i++) Host.Step();
        Assert.False(Hit(dragon, 0, true));
        Host.Run(1);
        Assert.True(dragon.IsDead);
        // Every ball in the pool must still be free, so the shot dragon spat none.
        foreach (DragonFireBall b in GameSceneManager.Instance.DragonFireBallCavePool.GetComponentsInChildren<DragonFireBall>())
            Assert.True(b.Free);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void WalkingDragonTurnsAtThePlatformEnd()
    {
        Load();
        Dragon dragon = Find<Dragon>("WalkingDragon");
        // God mode keeps the dragon's contact from hurting the hero while the dragon walks.
        Hero.StartGodMode();
        // Woken facing the hero on its right, out of the close area, then put near the platform end.
        Put(3000, 0.5f);
        Assert.True(dragon.enabled && dragon.EnemySpeed.x > 0);
        dragon.transform.position = new Vector3(4080, 40, 0);
        Host.Run(1.5f);
        Assert.True(dragon.EnemySpeed.x < 0);
        // The dragon must have turned back from x 4080 and stay between 4000 and 4141.
        Assert.InRange(dragon.transform.position.x, 4000, 4141);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EnemiesComeBackAtLevelStarted()
    {
        Load();
        Bat bat = Find<Bat>("Bat");
        Bat moving = Find<Bat>("FlyingBat");
        Vector3 start = bat.transform.position;
        Put(900, 1);
        bat.Die(false, Hero.transform.position);
        Put(2600, 1);
        Assert.False(moving.gameObject.active);
        // ResetGame followed by one step must reactivate the deactivated bat and put the killed
        // bat back asleep at its start position, with a positive sprite height; it wakes again at
        // x 400.
        GameSceneManager.Instance.ResetGame();
        Host.Step();
        Assert.True(moving.gameObject.active);
        Assert.False(bat.IsDead || bat.enabled);
        Assert.Equal(start, bat.transform.position);
        Assert.True(bat.GetComponent<PackedSprite>().height > 0);
        Put(400, 1);
        Assert.True(bat.enabled);
        Assert.Empty(Host.Exceptions);
    }
}
