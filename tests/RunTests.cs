/*
 * Plays whole runs to check the game loop: the stored ship and mode at start, waves that keep
 * coming, swipes between rails, volleys from taps and the bullet pool, the score multiplier, hits
 * on asteroids and enemies, item drops and pickups, deflected shots, bombs, collisions and lives,
 * and a run's end that saves and reports the score. Obstacles come from PoolManager by type and
 * subtype code and bullets from ShipBulletManager. Results are read back from the HUD texts, the
 * LevelManager's audio one-shots, Engine.log and the DataManager totals written by FinishGame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests : Play
{
    [Fact]
    public void ARunStartsTheStoredShipAndSendsTheModesWavesEndlessly()
    {
        StartRun(1, ship: 1);
        // Ship 1 starts with two lives and shows its own Ship1 model.
        Assert.Equal("Lifes 2", Shown("Lifes"));
        Assert.True(Ship.transform.FindChild("Ship1").gameObject.activeSelf);
        // Without its collider the ship can't be struck during the long run below.
        Ship.GetComponent<Collider>().enabled = false;

        Vector3 shipAt = Ship.transform.position;
        Engine.Run(6);
        // In six seconds the ship has moved along its path, and an asteroid then moves within one
        // more second.
        Assert.NotEqual(shipAt, Ship.transform.position);
        GameObject asteroid = Obstacle('B');
        Vector3 asteroidAt = asteroid.transform.position;
        Engine.Run(1);
        Assert.NotEqual(asteroidAt, asteroid.transform.position);

        // The file holds 24 asteroids; more come out as the wave starts over.
        int launched = 0;
        // Each frame the asteroids now active are compared with the previous frame's; any not seen
        // a frame earlier counts as launched, so a pooled asteroid that comes back is counted
        // again.
        var active = Object.FindObjectsOfType<DestructibleObject>().Where(d => d.type == 'B').ToList();
        for (int frame = 0; frame < 30 * 100; frame++)
        {
            Engine.Frame();
            var now = Object.FindObjectsOfType<DestructibleObject>().Where(d => d.type == 'B').ToList();
            launched += now.Count(d => !active.Contains(d));
            active = now;
        }
        Assert.True(launched > 24);
        // The heavy H enemies also appear before the run ends.
        Assert.Contains(Object.FindObjectsOfType<DestructibleObject>(), d => d.type == 'H');
    }

    [Fact]
    public void SwipesChangeRailAndDirection()
    {
        StartRun(0);
        ShipNavigator nav = Ship.GetComponent<ShipNavigator>();
        Swipe(0, 200);
        Engine.Run(1.5f);
        // An upward swipe moves the ship out to radius 6.5 within 1.5 seconds, a downward one back
        // to 5.5, each checked to one decimal place.
        Assert.Equal(6.5f, nav.radiusA, 1);
        Swipe(0, -200);
        Engine.Run(1.5f);
        Assert.Equal(5.5f, nav.radiusA, 1);
        Swipe(-200, 0);
        Assert.False(nav.rightWay);
        // The sideways swipe flips the direction, and each of the three swipes plays the rolling
        // sound.
        Assert.Equal(3, Find<AudioSource>("LevelManager").oneShots.Count(c => c.name == "rolling"));

        // The ship goes round the centre wherever it stands.
        Vector3 center = new Vector3(1, 2, 0);
        GameObject.Find("Center").transform.position = center;
        Engine.Frame();
        Vector3 p = Ship.transform.position - center;
        // The ship's offset from the moved centre satisfies x²/a² + y²/b² = 1 to three decimals,
        // so it lies on the ellipse.
        Assert.Equal(1, p.x * p.x / (nav.radiusA * nav.radiusA) + p.y * p.y / (nav.radiusB * nav.radiusB), 3);

        // A life lost mid-change comes back on the starting rail.
        Swipe(0, 200);
        OnShip('B', 'B');
        Engine.Run(2);
        // Exactly 5.5, the starting radius, not a value partway to 6.5.
        Assert.Equal(5.5f, nav.radiusA);
    }

    [Fact]
    public void ATapFiresAVolleyTowardItWithCooldownAndTheBulletsReturnToThePool()
    {
        StartRun(0, ship: 1);
        // Half a second in, the first volley is fired.
        Engine.Run(0.5f);
        Vector3 target = Camera.main.WorldToScreenPoint(Vector3.zero);
        Tap(target);
        ShipBullet[] volley = Object.FindObjectsOfType<ShipBullet>();
        Assert.Equal(2, volley.Length);
        // Ship 1 fires two bullets, and each gets closer to the tapped point after one velocity
        // step.
        Assert.All(volley, b => Assert.True(Vector3.Distance(b.transform.position + b.Velocity, Vector3.zero) < Vector3.Distance(b.transform.position, Vector3.zero)));
        Assert.Equal("laser", Find<AudioSource>("LevelManager").oneShots.Last().name);

        Tap(target);
        // A tap during the cooldown adds nothing at once.
        Assert.Equal(2, Object.FindObjectsOfType<ShipBullet>().Length);
        Engine.Run(0.5f);
        // The tap is not lost: when the cooldown ends the second volley goes out, making four.
        Assert.Equal(4, Object.FindObjectsOfType<ShipBullet>().Length);

        Engine.Run(10);
        Assert.Empty(Object.FindObjectsOfType<ShipBullet>());
        // Within ten seconds every bullet has returned, and the pool again holds all 100.
        Assert.Equal(100, Find<ShipBulletManager>("ShipBulletManager").Bullets.Count);

        // A shot stopped twice goes back once, and its next use flies on.
        Vector3 away = new Vector3(0, 0, 50);
        ShipBulletManager.Instance.Spawn(null, away, Vector3.zero, 5, 8);
        ShipBulletManager.Instance.Spawn(null, away, Vector3.zero, 5, 12);
        Engine.Run(0.2f);
        ShipBulletManager.Instance.Spawn(null, away, Vector3.zero, 5, 12);
        Engine.Run(0.4f);
        ShipBulletManager.Instance.Spawn(null, Vector3.forward * 80, Vector3.zero, 5, 8);
        Engine.Run(0.3f);
        // The last shot has zero velocity, so it stays at z 80, and Single shows that each earlier
        // shot has returned to the pool.
        Assert.Equal(80, Object.FindObjectsOfType<ShipBullet>().Single().transform.position.z);
    }

    [Fact]
    public void TheMultiplierRisesWithKillsFallsAfterVolleysWithinItsLimits()
    {
        StartRun(0);
        ShipController ship = Ship.GetComponent<ShipController>();
        for (int i = 0; i < 31; i++) ship.IncreaseMultiplier();
        // 31 kills reach x2, and the HUD shows it.
        Assert.Equal(2, ship.GetShootMultiplier());
        Assert.Equal("x2", Shown("Multiplier"));
        for (int i = 0; i < 200; i++) ship.IncreaseMultiplier();
        // Kills alone stop at 3, even after 200 more.
        Assert.Equal(3, ship.GetShootMultiplier());

        for (int i = 0; i < 200; i++) ship.DecreaseMultiplier();
        // The multiplier never drops below 1, and at least one shot per volley remains.
        Assert.Equal(1, ship.GetShootMultiplier());
        Assert.Equal("x1", Shown("Multiplier"));
        Assert.True(ship.numShoots >= 1);
    }

    [Fact]
    public void ShotsDestroyAnAsteroidForPointsWithItsExplosion()
    {
        StartRun(0);
        Engine.Run(5);
        GameObject asteroid = Obstacle('B');
        ShootDown(asteroid);
        // After five seconds an asteroid is in the play plane; shot down, it scores 30 and emits
        // 30 explosion particles.
        Assert.False(asteroid.activeSelf);
        Assert.Equal("30", Shown("Score"));
        Assert.Equal(30, Find<ParticleSystem>("ExplodeAsteroid").emitted);
        // An inactive asteroid is parked at z 100, out of the play plane.
        Assert.Equal(100f, asteroid.transform.position.z);

        // Taken from the pool again, it falls to the next hit.
        for (int i = 0; i < 50 && !asteroid.activeSelf; i++) PoolManager.Instance.Spawn('B', 'B');
        Assert.True(asteroid.GetComponent<DestructibleObject>().HitTaken());
    }

    [Fact]
    public void AShieldedEnemyLosesItsShieldFirstAndAHitOnTheDestroyedCountsNothing()
    {
        StartRun(1);
        DestructibleObject enemy = PoolManager.Instance.Spawn('E', 'H').GetComponent<DestructibleObject>();
        ShieldScript shield = enemy.GetComponent<EnemyController>().shield;
        // The first hit only drops the heavy enemy's shield, the second destroys it for 50 points,
        // and a third counts nothing.
        Assert.False(enemy.HitTaken());
        Assert.True(shield.down);
        Assert.False(shield.gameObject.activeSelf);
        Assert.True(enemy.HitTaken());
        Assert.False(enemy.HitTaken());
        Assert.Equal("50", Shown("Score"));
    }

    [Fact]
    public void ItemsDropByTurnsAndOnlyCoinsInModeZero()
    {
        StartRun(0);
        ItemFactory items = Find<ItemFactory>("LevelManager");
        // The bomb's turn comes on the fourth regular enemy, and mode 0 makes it a coin.
        for (int i = 0; i < 3; i++) items.SpawnItem(new SpawnInfo('R', 0, 0, 6, 1));
        // Three regular enemies drop nothing.
        Assert.Empty(Object.FindObjectsOfType<CollectableObject>());
        items.SpawnItem(new SpawnInfo('R', 0, 90, 6, -1));
        CollectableObject coin = Object.FindObjectsOfType<CollectableObject>().Single();
        Assert.Equal("Coin", coin.name);
        // It goes the way its obstacle went.
        Engine.Frame();
        // The coin starts at the 90 degrees it was given and moves lower, following the -1 of its
        // obstacle.
        Assert.True(coin.GetComponent<EllipticalMovement>().angle < 90);

        StartRun(1);
        items = Find<ItemFactory>("LevelManager");
        for (int i = 0; i < 30; i++) items.SpawnItem(new SpawnInfo('D', 0, 0, 6, 1));
        // In mode 1, at least one of 30 drops from D enemies is something other than a coin.
        Assert.Contains(Object.FindObjectsOfType<CollectableObject>(), c => c.name != "Coin");
    }

    [Fact]
    public void ModeZeroLeavesPoolsEmptyAndAUsedUpPoolGivesNothing()
    {
        StartRun(0);
        // Mode 0 has no enemy or item pools.
        Assert.Null(PoolManager.Instance.Spawn('E', 'H'));
        Assert.Null(PoolManager.Instance.Spawn('I', 'B'));
        for (int i = 0; i < 50; i++) Assert.NotNull(PoolManager.Instance.Spawn('B', 'B'));
        // The asteroid pool yields 50 objects and then null.
        Assert.Null(PoolManager.Instance.Spawn('B', 'B'));
    }

    [Fact]
    public void PickupsGiveBombsShieldsExtraPowerAndCoins()
    {
        StartRun(1);
        Engine.Frame();
        ShipController ship = Ship.GetComponent<ShipController>();
        GameObject bomb = OnShip('I', 'B');
        Assert.Equal(1, ship.numBombs);
        Assert.Equal("Bombs 1", Shown("Bombs"));
        // A bomb pickup adds one bomb, updates the HUD and deactivates the pickup.
        Assert.False(bomb.activeSelf);

        OnShip('I', 'S');
        Assert.True(Ship.transform.FindChild("Shield").gameObject.activeSelf);
        OnShip('I', 'E');
        // The extra item lifts the multiplier to x4, beyond the 3 that kills reach.
        Assert.Equal("x4", Shown("Multiplier"));
        OnShip('I', 'C');
        // All four pickups, coin or not, play the coin sound.
        Assert.Equal(4, Find<AudioSource>("LevelManager").oneShots.Count(c => c.name == "coin"));

        Find<GameManager>("LevelManager").FinishGame();
        Assert.Equal(1, DataManager.instance.TotalCoins());
        Assert.Equal(3, DataManager.instance.TotalNumItems());
        // FinishGame stores the run's totals: one coin, three items (bomb, shield and extra) and
        // one extra.
        Assert.Equal(1, DataManager.instance.TotalNumExtraItems());
    }

    [Fact]
    public void ADeflectorSendsShotsBackThatJamTheShipUntilItFalls()
    {
        StartRun(1);
        // A zero speed keeps the ship in place while the shot comes back.
        Ship.GetComponent<ShipNavigator>().speed = 0;
        Engine.Frame();
        DestructibleObject deflector = PoolManager.Instance.Spawn('E', 'D').GetComponent<DestructibleObject>();
        deflector.GetComponent<EnemyNavigator>().Allocate(180, 0);
        Engine.Frame();
        Assert.False(deflector.HitTaken());
        ShipBullet shot = Object.FindObjectsOfType<ShipBullet>().Single();
        Assert.Equal(12, shot.gameObject.layer);
        // The first hit is deflected rather than taken, and one shot turns into a deflected shot
        // on layer 12 with its Deflected child shown.
        Assert.True(shot.transform.FindChild("Deflected").gameObject.activeSelf);

        Engine.Run(1.5f);
        Assert.True(Ship.transform.FindChild("Interference").gameObject.activeSelf);
        // After 1.5 seconds it has reached the ship, which is jammed at x0.
        Assert.Equal("x0", Shown("Multiplier"));
        Engine.Run(2);
        Assert.False(Ship.transform.FindChild("Interference").gameObject.activeSelf);
        // Two seconds later the jam clears and the multiplier is x1 again.
        Assert.Equal("x1", Shown("Multiplier"));

        Assert.False(deflector.HitTaken());
        Assert.True(deflector.HitTaken());
        // One further hit is still refused, and the next destroys the deflector, leaving a score
        // of 60.
        Assert.Equal("60", Shown("Score"));
    }

    [Fact]
    public void ADeflectedShotTakesTheShieldAndCountsFireVsFireAndAccidentalKills()
    {
        StartRun(1);
        Ship.GetComponent<ShipNavigator>().speed = 0;
        OnShip('I', 'S');
        ShipBulletManager.Instance.Spawn(null, Ship.transform.position, Vector3.zero, 1, 12);
        Engine.Frame();
        Assert.False(Ship.transform.FindChild("Shield").gameObject.activeSelf);
        // A layer-12 shot on the shielded ship takes the shield without jamming it.
        Assert.False(Ship.transform.FindChild("Interference").gameObject.activeSelf);

        Vector3 away = new Vector3(0, 0, 50);
        ShipBulletManager.Instance.Spawn(null, away, Vector3.zero, 1, 8);
        ShipBulletManager.Instance.Spawn(null, away, Vector3.zero, 1, 12);
        GameObject enemy = PoolManager.Instance.Spawn('E', 'R');
        Engine.Frame();
        enemy.transform.position = new Vector3(0, 0, -50);
        ShipBulletManager.Instance.Spawn(null, enemy.transform.position, Vector3.zero, 1, 12);
        Engine.Frame();
        // Shots on layers 8 and 12 share a spot, and a layer-12 shot then destroys an enemy it
        // meets.
        Assert.False(enemy.activeSelf);

        Find<GameManager>("LevelManager").FinishGame();
        Assert.Equal(2, DataManager.instance.TotalNumFireVsFire());
        // The totals show 2 fire-vs-fire and 1 accidental kill.
        Assert.Equal(1, DataManager.instance.TotalAccidentalEnemies());
    }

    [Fact]
    public void ALaunchedBombGivesBombTimeThenEnds()
    {
        StartRun(1);
        Engine.Frame();
        OnShip('I', 'B');
        Ship.GetComponent<ShipController>().LaunchBomb();
        Assert.Equal("Bombs 0", Shown("Bombs"));
        // The bomb uses up the only bomb and slows shootingTimeScale to 0.1.
        Assert.Equal(0.1f, GameManager.shootingTimeScale);

        Tap(Vector3.zero);
        Engine.Run(0.1f);
        Tap(Vector3.zero);
        // During bomb time, two taps 0.1 seconds apart both fire.
        Assert.Equal(2, Object.FindObjectsOfType<ShipBullet>().Length);

        Engine.Run(5);
        Assert.Equal(1f, GameManager.shootingTimeScale);
        Tap(Vector3.zero);
        Tap(Vector3.zero);
        // Five seconds later the scale is back at 1, and two quick taps fire only once, making
        // three bullets.
        Assert.Equal(3, Object.FindObjectsOfType<ShipBullet>().Length);
    }

    [Fact]
    public void ACollisionCostsTheShieldThenALifeAndTheShipComesBack()
    {
        StartRun(1);
        Engine.Frame();
        OnShip('I', 'S');
        OnShip('B', 'B');
        Assert.Equal("Lifes 3", Shown("Lifes"));
        // The shield takes the first asteroid, so no life is lost.
        Assert.False(Ship.transform.FindChild("Shield").gameObject.activeSelf);

        // Struck soon after a volley, it comes back at one shot and stays there.
        Tap(Vector3.zero);
        Engine.Run(0.1f);
        OnShip('B', 'B');
        // The next strike costs a life and removes the ship until it comes back after about a
        // second.
        Assert.Equal("Lifes 2", Shown("Lifes"));
        Assert.Null(Ship);
        Engine.Run(1);
        Assert.NotNull(Ship);
        Assert.Equal("x1", Shown("Multiplier"));
        Engine.Run(1.5f);
        // Its multiplier is x1 on return and still x1 1.5 seconds later.
        Assert.Equal("x1", Shown("Multiplier"));

        // Struck while jammed, it comes back unjammed at one shot.
        ShipBulletManager.Instance.Spawn(null, Ship.transform.position, Vector3.zero, 1, 12);
        Engine.Frame();
        OnShip('B', 'B');
        Engine.Run(4);
        Assert.False(Ship.transform.FindChild("Interference").gameObject.activeSelf);
        // Struck while jammed, it returns without interference and at x1.
        Assert.Equal("x1", Shown("Multiplier"));

        Find<GameManager>("LevelManager").FinishGame();
        // One shield blow is counted for the whole run.
        Assert.Equal(1, DataManager.instance.TotalNumShieldBlows());
    }

    [Fact]
    public void TheLastLifeEndsInGameOverThenTheSaveTheReportAndTheRanking()
    {
        GooglePlayGames.PlayGamesPlatform.Activate();
        // Signing in first lets the run's final score reach the leaderboard.
        Social.localUser.Authenticate(success => { });
        StartRun(0, ship: 2);
        OnShip('B', 'B');
        // Ship 2 has no lives left after a single strike.
        Assert.Equal("Lifes 0", Shown("Lifes"));
        Engine.Run(2.5f);
        Assert.True(Find<Text>("GameOver").enabled);
        // 2.5 seconds later the game-over text shows and the music has stopped.
        Assert.False(Find<AudioSource>("MusicPlayer").isPlaying);

        Engine.Run(2.6f);
        // 2.6 seconds after that, the ranking scene is active.
        Assert.Equal(7, Scene);
        Social.ShowLeaderboardUI();
        // The run's 60 points went to the global leaderboard.
        Assert.Contains("Leaderboard LEADERBOARD_GLOBAL_ID: 60", Engine.log);
        string folder = Application.persistentDataPath;
        Engine.Reset();
        Application.persistentDataPath = folder;
        Load(1);
        // After an engine reset that keeps the save folder, the title reads 60 back as the top
        // score.
        Assert.Equal(60, DataManager.instance.TopScoreRaw());
    }
}
