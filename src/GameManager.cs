using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a game: starts the chosen ship, sends the mode's waves out of the pools, turns taps and
/// swipes into shots and moves, keeps the run's counts and HUD, and saves and reports the run at the
/// end.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// 1 normally and a tenth during bomb time. ShipBullet scales its speed by it.
    /// </summary>
    public static float shootingTimeScale = 1;

    public float bombTime = 5f;
    public float comboTime = 1f;
    public float swipeLength = 50f;
    public float shieldSpin = 100f;

    public Text scoreText;
    public Text lifesText;
    public Text multiplierText;
    public Text bombsText;
    public Object risingTextPrefab;

    private ShipController ship;
    private ShipNavigator nav;
    private ShieldScript shipShield;
    private LevelManager levelManager;

    private SpawnInfo[] blocks;
    private SpawnInfo[] enemies;
    private int nextBlock;
    private int nextEnemy;
    private float waveTime;

    private Vector3 pressPosition;

    private int score, coins, numEnemies, numBlocks, numShieldeds, numDeflectors;
    private int accEnemies, items, extraItems, fireVsFire, shieldBlows, shieldsUp, bombs;
    private int combo, maxCombo;
    private float timePlayed, lastKill;
    private bool died;

    void Start()
    {
        shootingTimeScale = 1;
        levelManager = GetComponent<LevelManager>();

        GameObject shipObject = GameObject.Find("Ship");
        ship = shipObject.GetComponent<ShipController>();
        nav = shipObject.GetComponent<ShipNavigator>();
        shipShield = shipObject.transform.FindChild("Shield").GetComponent<ShieldScript>();

        ship.SelectShip(DataManager.instance != null ? DataManager.instance.CurrentShip() : 0);
        UpdateMultiplier(ship.GetShootMultiplier(), true);
        nav.Allocate(0, 0);

        DataLoader loader = GetComponent<DataLoader>();
        blocks = loader.getBlocks();
        enemies = loader.getEnemies();

        levelManager.SetPlaying(true);
    }

    void Update()
    {
        if (Time.timeScale == 0) return;

        timePlayed += Time.deltaTime;
        waveTime += Time.deltaTime;

        while (nextBlock < blocks.Length && blocks[nextBlock].time <= waveTime)
            Launch('B', blocks[nextBlock++]);
        while (nextEnemy < enemies.Length && enemies[nextEnemy].time <= waveTime)
            Launch('E', enemies[nextEnemy++]);

        // Once every spawn is out the wave starts over, so the game is endless.
        if (nextBlock == blocks.Length && nextEnemy == enemies.Length)
        {
            nextBlock = 0;
            nextEnemy = 0;
            waveTime = 0;
        }

        ReadInput();
    }

    private void Launch(char type, SpawnInfo info)
    {
        GameObject obj = PoolManager.Instance.Spawn(type, info.type);
        // A used-up pool, or a kind that mode 0 leaves empty, skips the spawn.
        if (obj == null) return;

        EllipticalMovement movement = obj.GetComponent<EllipticalMovement>();
        movement.Allocate(info.angle, info.ratio);
        movement.rightWay = info.speedFactor >= 0;
        movement.speed *= Mathf.Abs(info.speedFactor);
    }

    /// <summary>
    /// A press and release in one spot fires toward it; a swipe up or down changes rail, sideways
    /// direction.
    /// </summary>
    private void ReadInput()
    {
        if (Input.GetMouseButtonDown(0)) pressPosition = Input.mousePosition;
        if (!Input.GetMouseButtonUp(0)) return;

        Vector3 move = Input.mousePosition - pressPosition;
        if (move.magnitude < swipeLength)
        {
            // TryToShoot turns the diagonal by the angle, so 45 degrees less points at the tap.
            Vector3 target = Camera.main.ScreenToWorldPoint(Input.mousePosition) - ship.transform.position;
            ship.Shoot(Mathf.Atan2(target.y, target.x) * Mathf.Rad2Deg - 45);
        }
        else if (Mathf.Abs(move.y) > Mathf.Abs(move.x))
        {
            if (move.y > 0) nav.SpeedUp();
            else nav.SpeedDown();
        }
        else
        {
            bool way = nav.rightWay;
            nav.SwitchWay();
            // The shield turns the other way with the ship.
            if (nav.rightWay != way) shipShield.Reverse();
        }
    }

    public void InitLifes(int lifes)
    {
        lifesText.text = "Lifes " + lifes;
    }

    public void NotifyDead(int lifes)
    {
        died = true;
        InitLifes(lifes);
        Camera.main.GetComponent<ShakeScript>().ShakeIt(0.1f);
    }

    public void UpdateMultiplier(int multiplier, bool up)
    {
        multiplierText.text = "x" + multiplier;
    }

    /// <summary>
    /// A bomb launched starts bomb time: volleys ten times faster, bullets ten times slower.
    /// </summary>
    public void UpdateBombs(int numBombs, bool used)
    {
        bombsText.text = "Bombs " + numBombs;
        if (!used) return;

        bombs++;
        shootingTimeScale = 0.1f;
        Invoke("StopBombTime", bombTime);
    }

    private void StopBombTime()
    {
        shootingTimeScale = 1;
        ship.StopBombTime();
    }

    /// <summary>
    /// A destroyed asteroid or enemy scores its points times the ship's multiplier, rises as text and
    /// raises the multiplier. Enemy kills in quick succession make a combo.
    /// </summary>
    public void AddKill(char type, int points, Vector3 position)
    {
        int gained = points * ship.GetShootMultiplier();
        score += gained;
        scoreText.text = score.ToString();

        if (type == 'B')
        {
            numBlocks++;
        }
        else
        {
            numEnemies++;
            if (type == 'H') numShieldeds++;
            if (type == 'D') numDeflectors++;

            combo = timePlayed - lastKill < comboTime ? combo + 1 : 1;
            lastKill = timePlayed;
            if (combo > maxCombo) maxCombo = combo;
        }

        GameObject text = Instantiate(risingTextPrefab, position, Quaternion.identity) as GameObject;
        text.SetActive(true);
        text.GetComponent<RisingText>().Setup("+" + gained, 1f, 1f, 0);

        ship.IncreaseMultiplier();
    }

    /// <summary>
    /// Counts a pickup by its name's first letter: a coin, or an item (Extra is an extra item too).
    /// </summary>
    public void AddItem(char kind)
    {
        if (kind == 'C') coins++;
        else items++;
        if (kind == 'E') extraItems++;
    }

    public void IncAccEnemies() { accEnemies++; }

    public void IncNumFireVsFire() { fireVsFire++; }

    public void IncShieldBlows() { shieldBlows++; }

    /// <summary>
    /// Each shield taken counts, and the shield spins afresh.
    /// </summary>
    public void UpdateShieldsUp()
    {
        shieldsUp++;
        shipShield.Init(shieldSpin);
    }

    /// <summary>
    /// Saves the run, reports it when the player is signed in, then goes to the ranking scene.
    /// </summary>
    public void FinishGame()
    {
        DataManager data = DataManager.instance;
        data.UpdateData(score, coins, numEnemies, numBlocks);
        data.UpdateMoreData(accEnemies, items, extraItems, fireVsFire, shieldBlows);
        DataManager.Save();

        if (Social.localUser.authenticated)
        {
            string board = data.CurrentMode() == 0 ? GPGSIds.leaderboard_global_leaderboard : GPGSIds.leaderboard_second_leaderboard;
            Social.ReportScore(score, board, Reported);
            ReportAchievements(data);
        }

        levelManager.JumpNextScene();
    }

    private void ReportAchievements(DataManager data)
    {
        Unlock(GPGSIds.achievement_100k_points, score >= 100000);
        Unlock(GPGSIds.achievement_200k_points, score >= 200000);
        Unlock(GPGSIds.achievement_300k_points, score >= 300000);
        Unlock(GPGSIds.achievement_500k_points, score >= 500000);
        Unlock(GPGSIds.achievement_1_000k_points, score >= 1000000);

        Unlock(GPGSIds.achievement_arrowing_10k, score >= 10000);
        Unlock(GPGSIds.achievement_the_hollower_20k, score >= 20000);
        Unlock(GPGSIds.achievement_zuckerneser_30k, score >= 30000);

        Unlock(GPGSIds.achievement_100k_points_no_die, !died && score >= 100000);
        Unlock(GPGSIds.achievement_200k_points_no_die, !died && score >= 200000);
        Unlock(GPGSIds.achievement_300k_points_no_die, !died && score >= 300000);
        Unlock(GPGSIds.achievement_500k_points_no_die, !died && score >= 500000);
        Unlock(GPGSIds.achievement_1_000k_points_no_die, !died && score >= 1000000);

        Unlock(GPGSIds.achievement_asteroid_50_kia, numBlocks >= 50);
        Unlock(GPGSIds.achievement_enemy_50_kia, numEnemies >= 50);
        Unlock(GPGSIds.achievement_50_shielded_kia, numShieldeds >= 50);
        Unlock(GPGSIds.achievement_50_deflector_kia, numDeflectors >= 50);
        Unlock(GPGSIds.achievement_5_enemy_combo, maxCombo >= 5);
        Unlock(GPGSIds.achievement_10_coins, coins >= 10);
        Unlock(GPGSIds.achievement_10_bombs, bombs >= 10);
        Unlock(GPGSIds.achievement_10_shields, shieldsUp >= 10);
        Unlock(GPGSIds.achievement_10_min_evolved, data.CurrentMode() != 0 && timePlayed >= 600);

        Unlock(GPGSIds.achievement_100_coins_accum, data.TotalCoins() >= 100);
        Unlock(GPGSIds.achievement_500_enemies_accum, data.TotalEnemies() >= 500);
        Unlock(GPGSIds.achievement_1k_asteroids_accum, data.TotalBlocks() >= 1000);
        Unlock(GPGSIds.achievement_100_items_accum, data.TotalNumItems() >= 100);
        Unlock(GPGSIds.achievement_50_extra_items_accum, data.TotalNumExtraItems() >= 50);
        Unlock(GPGSIds.achievement_enemy_15_accident_kia_accum, data.TotalAccidentalEnemies() >= 15);
        Unlock(GPGSIds.achievement_500_deflected_shoots_kia_accum, data.TotalNumFireVsFire() >= 500);
        Unlock(GPGSIds.achievement_enemy_100_shield_blow_kia_accum, data.TotalNumShieldBlows() >= 100);
    }

    private void Unlock(string id, bool reached)
    {
        if (reached) Social.ReportProgress(id, 100, Reported);
    }

    private void Reported(bool success)
    {
        Debug.Log("Reported to Google Play Games: " + success);
    }
}
