/*
 * Builds each game scene as plain objects, one builder per build index registered with the engine
 * in Register. Each builder makes the camera, managers and UI labels that the game's scripts find
 * by name or receive through public fields. Small helpers make the recurring pieces: a camera at z
 * -10, a music player, a LevelManager with or without sound effects, text labels, inactive prefabs
 * with an optional collider, and children placed at their parent's origin. Game is the largest,
 * wiring ship, shield, pooled prefabs and the bullet manager.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// What the game's Unity scenes hold, built for each build index: objects named as the scripts find
/// them, with their components, the fields that the scene sets, layers and colliders. Prefabs are
/// inactive templates that Instantiate copies.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Program loads index 0 first, so the opening must stay at 0; the other indices set what
        // each buildIndex means to the scripts.
        Engine.RegisterScene(0, Opening);
        Engine.RegisterScene(1, Title);
        Engine.RegisterScene(2, SignIn);
        Engine.RegisterScene(3, ShipChoice);
        Engine.RegisterScene(4, TrackChoice);
        Engine.RegisterScene(5, Loading);
        Engine.RegisterScene(6, Game);
        Engine.RegisterScene(7, Ranking);
    }

    static void Opening()
    {
        GameObject camera = MainCamera();
        new GameObject("ValrivelGames").AddComponent<SpriteRenderer>().enabled = false;
        new GameObject("Opening").AddComponent<OpeningScript>().mainCamera = camera;
    }

    static void Title()
    {
        MainCamera();
        new GameObject("DataManager").AddComponent<DataManager>();
        Music(false, "title");
        Level(true);
        Label("Title", "Main menu");
        ModeManager modes = new GameObject("ModeManager").AddComponent<ModeManager>();
        // Only the first marker stays active, so Classic shows as chosen when the scene opens.
        modes.selection0 = Label("Mode0Marker", "> Classic").gameObject;
        modes.selection1 = Label("Mode1Marker", "> Evolved").gameObject;
        modes.selection1.SetActive(false);
        // The names are in index order, 0 Classic and 1 Evolved, matching the two markers;
        // GameManager treats mode 0 as the first leaderboard.
        Label("ModeLabel", "").gameObject.AddComponent<ModeInfo>().modeNames = new[] { "Classic", "Evolved" };
    }

    static void SignIn()
    {
        MainCamera();
        Level(false);
        GooglePlayAuth auth = new GameObject("GooglePlayAuth").AddComponent<GooglePlayAuth>();
        auth.connectPanel = Label("ConnectPanel", "Sign in to Google Play Games").gameObject;
        auth.authPanel = Label("AuthPanel", "Signed in").gameObject;
        auth.statusIcon = new GameObject("StatusIcon", typeof(RectTransform)).AddComponent<Image>();
    }

    static void ShipChoice()
    {
        MainCamera();
        Level(false);
        SelectorManager selector = new GameObject("SelectorManager").AddComponent<SelectorManager>();
        // The same SelectorManager serves both choice scenes, and this flag tells it that this one
        // picks the ship; TrackChoice sets trackSelection instead.
        selector.shipSelection = true;
        selector.selection0 = Label("Ship0Marker", "> Ship 0").gameObject;
        selector.selection1 = Label("Ship1Marker", "> Ship 1").gameObject;
        selector.selection2 = Label("Ship2Marker", "> Ship 2").gameObject;
    }

    static void TrackChoice()
    {
        MainCamera();
        Level(false);
        new GameObject("EventSystem").AddComponent<EventSystem>();
        SelectorManager selector = new GameObject("SelectorManager").AddComponent<SelectorManager>();
        selector.trackSelection = true;
        selector.selection0 = Label("Track0", "Track 0").gameObject;
        selector.selection1 = Label("Track1", "Track 1").gameObject;
        selector.selection2 = Label("Track2", "Track 2").gameObject;
        Label("TrackLabel", "").gameObject.AddComponent<TrackInfo>().trackNames = new[] { "Track 0", "Track 1", "Track 2" };
    }

    static void Loading()
    {
        MainCamera();
        Level(false);
        Label("Title", "Ready: start");
    }

    static void Ranking()
    {
        MainCamera();
        Level(false);
        Label("Title", "Ranking");
    }

    static void Game()
    {
        // GameManager.NotifyDead reaches ShakeScript through Camera.main, so it must sit on the
        // first enabled Camera, which this is.
        MainCamera().AddComponent<ShakeScript>();
        Music(true, "track0", "track1", "track2");
        // EllipticalMovement finds "Center" by name in Awake and orbits its position.
        new GameObject("Center");
        foreach (string name in new[] { "ExplodePlayer", "ExplodeShield", "ExplodeAsteroid", "ExplodeEnemy" })
            new GameObject(name).AddComponent<ParticleSystem>();

        // Only the Text is disabled, not its object, and Program's screen listing skips disabled
        // texts, so GAME OVER stays hidden until enabled.
        Text gameOver = Label("GameOver", "GAME OVER");
        gameOver.enabled = false;
        GameObject modal = Label("PauseModal", "Paused").gameObject;
        modal.SetActive(false);

        // GameManager, TutorialManager, ItemFactory and DataLoader join this object because the
        // scripts reach them with GetComponent on it or via GameObject.Find("LevelManager").
        GameObject level = Level(true);
        LevelManager levelManager = level.GetComponent<LevelManager>();
        levelManager.modal = modal;
        levelManager.toDisable = level.AddComponent<PanelManager>();
        levelManager.toDisable.panels = new[] { Label("HelpPanel", "Tap to shoot, swipe to move").gameObject };

        GameManager game = level.AddComponent<GameManager>();
        game.scoreText = Label("Score", "0");
        // Left empty until GameManager.InitLifes writes "Lifes N".
        game.lifesText = Label("Lifes", "");
        game.multiplierText = Label("Multiplier", "x1");
        game.bombsText = Label("Bombs", "Bombs 0");
        // Radius 0 gives the rising text no collider, so it never shows among the hittable
        // objects.
        game.risingTextPrefab = Prefab("RisingText", 0, typeof(Renderer), typeof(RisingText));

        TutorialManager tutorial = level.AddComponent<TutorialManager>();
        tutorial.textZone = Label("Tutorial", "");
        tutorial.messages = new[] { "Tap to shoot", "Swipe up to go out", "Swipe down to go in", "Swipe sideways to turn", "Launch the bomb" };
        level.AddComponent<ItemFactory>();
        level.AddComponent<DataLoader>();

        // GameManager, EnemyNavigator and DestructibleObject.Deflect all find the ship by the name
        // "Ship".
        GameObject ship = new GameObject("Ship", typeof(ShipNavigator), typeof(ShipController));
        ship.layer = 9;
        ship.AddComponent<Collider>().radius = 0.4f;
        ship.transform.position = new Vector3(5.5f, 0, 0);
        foreach (string name in new[] { "Ship0", "Ship1", "Ship2", "Interference" })
            Child(new GameObject(name), ship).SetActive(false);
        // GameManager.Start finds this child with FindChild("Shield"); its collider, twice the
        // ship's 0.4 radius, starts disabled.
        GameObject shield = Child(new GameObject("Shield", typeof(ShieldScript)), ship);
        shield.layer = 9;
        shield.SetActive(false);
        Collider shieldCollider = shield.AddComponent<Collider>();
        shieldCollider.radius = 0.8f;
        shieldCollider.enabled = false;

        PoolManager pools = new GameObject("PoolManager").AddComponent<PoolManager>();
        pools.blockPrefab = Prefab("Asteroid", 0.9f, typeof(DestructibleObject), typeof(EllipticalMovement));
        // CollectableObject reports its name's first letter, so Coin gives 'C' and counts as a
        // coin, Bomb 'B' and Shield 'S' count as items, and Extra 'E' counts as an item and an
        // extra item.
        pools.coinPrefab = Prefab("Coin", 0.5f, typeof(CollectableObject), typeof(EllipticalMovement));
        pools.bombPrefab = Prefab("Bomb", 0.5f, typeof(CollectableObject), typeof(EllipticalMovement));
        pools.shieldPrefab = Prefab("Shield", 0.5f, typeof(CollectableObject), typeof(EllipticalMovement));
        pools.extraPrefab = Prefab("Extra", 0.5f, typeof(CollectableObject), typeof(EllipticalMovement));
        pools.regularPrefab = Prefab("Regular", 0.9f, typeof(DestructibleObject), typeof(EnemyNavigator));
        pools.deflectorPrefab = Prefab("Deflector", 0.9f, typeof(DestructibleObject), typeof(EnemyNavigator));
        GameObject shielded = Prefab("Shielded", 0.9f, typeof(DestructibleObject), typeof(EnemyNavigator), typeof(EnemyController));
        // The shield is a child ShieldScript that EnemyController.ShieldUp and ShieldHit toggle on
        // each reuse and hit.
        shielded.GetComponent<EnemyController>().shield = Child(new GameObject("EnemyShield"), shielded).AddComponent<ShieldScript>();
        pools.shieldedPrefab = shielded;

        GameObject bullet = Prefab("Bullet", 0.25f, typeof(ShipBullet));
        Child(new GameObject("Fire"), bullet);
        Child(new GameObject("Deflected"), bullet);
        new GameObject("ShipBulletManager").AddComponent<ShipBulletManager>().BulletPrefab = bullet;
    }

    static GameObject MainCamera()
    {
        GameObject camera = new GameObject("Main Camera", typeof(Camera));
        camera.transform.position = new Vector3(0, 0, -10);
        return camera;
    }

    static void Music(bool multitrack, params string[] clipNames)
    {
        MusicPlayer music = new GameObject("MusicPlayer", typeof(AudioSource)).AddComponent<MusicPlayer>();
        music.multitrack = multitrack;
        music.clipNames = clipNames;
    }

    static GameObject Level(bool sounds)
    {
        GameObject level = new GameObject("LevelManager", typeof(LevelManager));
        // Scenes built with false get only the LevelManager component, with no AudioSource or
        // FxManager.
        if (!sounds) return level;

        level.AddComponent<AudioSource>();
        FxManager fx = level.AddComponent<FxManager>();
        fx.coinClip = Clip("coin");
        fx.powerUpClip = Clip("powerUp");
        fx.powerDownClip = Clip("powerDown");
        fx.laserClip = Clip("laser");
        fx.deadClip = Clip("dead");
        fx.rollingClip = Clip("rolling");
        return level;
    }

    /// <summary>
    /// A name such as "coin" loads "Sounds/coin" from Resources.
    /// </summary>
    static AudioClip Clip(string name) => (AudioClip)Resources.Load("Sounds/" + name);

    static Text Label(string name, string text)
    {
        // The RectTransform gives Graphic.rectTransform a value, since it casts transform.
        Text label = new GameObject(name, typeof(RectTransform)).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Prefab(string name, float radius, params Type[] components)
    {
        GameObject prefab = new GameObject(name, components);
        // A radius of 0 or less leaves the prefab without a collider.
        if (radius > 0) prefab.AddComponent<Collider>().radius = radius;
        // Inactive prefabs stay out of play; copies from Instantiate need activating, as
        // GameManager does for the rising text.
        prefab.SetActive(false);
        return prefab;
    }

    static GameObject Child(GameObject child, GameObject parent)
    {
        child.transform.parent = parent.transform;
        // Zeroing the local position puts the child exactly on its parent, so it follows the
        // parent's position.
        child.transform.localPosition = Vector3.zero;
        return child;
    }
}
