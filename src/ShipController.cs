/*
 * Runs the player ship's combat state: shooting, a fractional fire multiplier, bombs, shields, ion
 * interference, lives and death. Shoot queues a shot, Update fires it once the cooldown allows and
 * then lowers the multiplier, and IncreaseMultiplier raises it and clears the miss streak. The
 * integer part of numShoots is the bullet count per shot. Pickups and obstacles arrive through
 * OnTriggerEnter, and damage flows through HitTaken and Die, which schedule Continue or GameOver
 * with Invoke. SelectShip must run after Awake to set per-ship stats and the starting lives.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShipController : MonoBehaviour
{
    public float bulletCooldown = 0.5f;
    public float shootMultSpeed = 0.75f;

    /// <summary>
    /// Counts down in Update only while it is non-negative, so it settles slightly below zero; a
    /// shot needs it at or below zero.
    /// </summary>
    float cooldownTime;

    Vector3 prevPos;

    private bool dead = false;

    private bool shoot;
    private float shootAngle;

    /// <summary>
    /// The fraction is progress toward the next bullet level.
    /// </summary>
    public float numShoots = 1;
    private float shootsMax = 3;
    private float shootsMin = 1;

    /// <summary>
    /// Grows by one on each DecreaseMultiplier that lowers numShoots, which scales the next loss.
    /// IncreaseMultiplier resets it and interference adds 10.
    /// </summary>
    private int numFails = 0;
    private int numLifes = 3;

    public int numBombs = 0;
    /// <summary>
    /// 1 normally and 10 during bomb time, where it divides the shot cooldown.
    /// </summary>
    private int bulletTimeFactor = 1;

    private float shieldTime = 0;
    private float shieldMaxTime = 10;

    private GameObject shield;
    private bool shielded = false;

    private GameObject interference;
    private bool interferenced = false;

    private int shipNum = 0;

    ShipNavigator nav;

    private ParticleSystem explodeParticleSystem;
    private ParticleSystem explodeShieldParticleSystem;
    private Text gameOver;

    MusicPlayer musicPlayer;
    FxManager soundManager;
    GameManager gameManager;
    TutorialManager tutorialManager;

    private void Awake()
    {
        nav = transform.GetComponent<ShipNavigator>();
        explodeParticleSystem = GameObject.Find("ExplodePlayer").GetComponent<ParticleSystem>();
        explodeShieldParticleSystem = GameObject.Find("ExplodeShield").GetComponent<ParticleSystem>();

        soundManager = GameObject.Find("LevelManager").GetComponent<FxManager>();
        musicPlayer = GameObject.Find("MusicPlayer").GetComponent<MusicPlayer>();
        gameManager = GameObject.Find("LevelManager").GetComponent<GameManager>();
        tutorialManager = GameObject.Find("LevelManager").GetComponent<TutorialManager>();

        gameOver = GameObject.Find("GameOver").GetComponent<Text>();

        shield = transform.FindChild("Shield").gameObject;
        interference = transform.FindChild("Interference").gameObject;

    }

    void Update()
    {
        if (Time.timeScale == 0) return;
        if (dead) return;

        TryToShoot();

        if (cooldownTime >= 0) cooldownTime -= Time.deltaTime;

        //Disminuimos el tiempo del escudo...
        if (shieldTime > 0) shieldTime -= Time.deltaTime; 
        else
        {
            // Once the shield time is spent this runs every frame; ShieldDown does nothing unless
            // a shield is up.
            shieldTime = 0;
            ShieldDown();
        }
        prevPos = transform.position;
    }

    public void SelectShip(int sn)
    {
        shipNum = sn;

        Transform shipTransform = transform.FindChild("Ship" + shipNum);
        shipTransform.gameObject.SetActive(true);

        ResetPower(true);

        gameManager.InitLifes(numLifes);
    }

    private void ResetPower(bool firstTime)
    {
        // Ship 0 has speed 1, 1 to 3 bullets and 3 lives. Ship 1 has speed 1.2, 2 to 4 bullets and
        // 2 lives, and ship 2 is like ship 1 with a 0.25 s cooldown and 1 life. bulletCooldown is
        // set only for ship 2, and any other ship number changes nothing.
        if (shipNum == 0)
        {
            nav.speed = 1f;
            numShoots = 1;
            shootsMax = 3;
            shootsMin = 1;
            if (firstTime) numLifes = 3;
        }
        else if (shipNum == 1)
        {
            nav.speed = 1.2f;
            numShoots = 2;
            shootsMax = 4;
            shootsMin = 2;
            if (firstTime) numLifes = 2;
        }
        else if (shipNum == 2)
        {
            nav.speed = 1.2f;
            bulletCooldown = 0.25f;
            numShoots = 2;
            shootsMax = 4;
            shootsMin = 2;
            if (firstTime) numLifes = 1;
        }
    }

    private void ExtraPower()
    {
        // These values outlast the pickup. ResetPower in Continue sets speed and the shot range
        // back for the chosen ship.
        nav.speed = 1.2f;
        bulletCooldown = 0.25f;
        
        shootsMax = 4;
        shootsMin = 2;

        // A pickup first restores a life, up to 3. Only at full lives does it jump numShoots to
        // shootsMax + 0.5, for example 4.5, which fires 4 bullets and sits halfway into the top
        // level.
        if (numLifes < 3)
        {
            Debug.Log("Extra Life!");
            numLifes++;
            gameManager.InitLifes(numLifes);
        } else if(numShoots < shootsMax){
            numShoots = shootsMax + 0.5f;
            gameManager.UpdateMultiplier((int)numShoots, true);
        }
    }


    public void Shoot(float angle)
    {
        shoot = true;
        shootAngle = angle;
    }

    public void LaunchBomb()
    {
        if (numBombs > 0 && bulletTimeFactor == 1 && !dead)
        {
            numBombs--;
            gameManager.UpdateBombs(numBombs, true);
            tutorialManager.DetonateBombStepDone();

            // Shots fire ten times as often until StopBombTime, and further bombs are refused
            // until then. The cooldown is zeroed so a queued shot fires at once.
            bulletTimeFactor = 10;

            cooldownTime = 0;
        }
    }

    public void StopBombTime()
    {
        bulletTimeFactor = 1;
    }

    public int GetShootMultiplier()
    {
        return (int) numShoots;
    }

    public void IncreaseMultiplier()
    {
        numFails = 0;
       
        int current = (int)numShoots;
        // There is no gain at the top level. Otherwise each call adds 0.1 / (shootsMax - current +
        // 1); with shootsMax 3 at 1.0 that is 1/30 per call, so about 30 calls reach 2.0.
        if (current >= shootsMax) return;

        if(numShoots < shootsMax) numShoots += 0.1f / (shootsMax - current + 1);

        // Crossing a level adds another 0.5, landing mid-level (about 2.5) so a few misses cannot
        // drop it straight back.
        if (current != (int)numShoots)
        {
            numShoots += 0.5f;
            soundManager.PowerUpSound();
            gameManager.UpdateMultiplier((int)numShoots, true);
        }
    }

    public void DecreaseMultiplier()
    {
        int current = (int)numShoots;
        if (current <= shootsMin) return;

        // The loss grows with the streak: 0.01 * (shootsMax - current + 1) * numFails. With
        // shootsMax 3 and current 2 the steps are 0, 0.02, 0.04 and so on, so from 2.5 the eighth
        // call drops below 2.0, and the extra 0.5 below lands near 1.44.
        if(numShoots > shootsMin + 0.01f)
        {
            numShoots -= 0.01f * (shootsMax - current + 1) * numFails;
            numFails ++;
        }
        
        //Centesimas!
        if (current != (int)numShoots)
        {
            numShoots -= 0.5f;
            soundManager.PowerDownSound();
            gameManager.UpdateMultiplier((int)numShoots, false);
        }

    }

    void TryToShoot()
    {
        // The request from Shoot stays set until a shot goes out, so a request made during
        // cooldown fires as soon as the cooldown ends.
        if (shoot && (cooldownTime <= 0) && numShoots > 0)
        {
            int numBullets = (int)numShoots;

            Vector3[] directions = new Vector3[numBullets];
            // Bullets fan out around shootAngle in degrees: 2 at ±6, 3 at -12, 0 and +12, 4 at ±6
            // and ±12. Vector3.one is rotated about z, so the base direction is the (1,1) diagonal
            // turned by shootAngle.
            switch (numBullets)
            {
                case 4:
                    directions[0] = Quaternion.Euler(0, 0, shootAngle - 12) * Vector3.one;
                    directions[1] = Quaternion.Euler(0, 0, shootAngle - 6) * Vector3.one;
                    directions[2] = Quaternion.Euler(0, 0, shootAngle + 6) * Vector3.one;
                    directions[3] = Quaternion.Euler(0, 0, shootAngle + 12) * Vector3.one;
                    break;
                case 3:
                    directions[0] = Quaternion.Euler(0, 0, shootAngle - 12) * Vector3.one;
                    directions[1] = Quaternion.Euler(0, 0, shootAngle) * Vector3.one;
                    directions[2] = Quaternion.Euler(0, 0, shootAngle + 12) * Vector3.one;
                    break;

                case 2:
                    directions[0] = Quaternion.Euler(0, 0, shootAngle - 6) * Vector3.one;
                    directions[1] = Quaternion.Euler(0, 0, shootAngle + 6) * Vector3.one;
                    break;
                case 1:
                    directions[0] = Quaternion.Euler(0, 0, shootAngle) * Vector3.one;
                    break;
            }

            cooldownTime = bulletCooldown / bulletTimeFactor;
            foreach (Vector3 dir in directions)
            {
                // Since dir keeps z = 1, its normalized x/y part has a length of about 0.816,
                // which sets both the spawn offset from the ship and the speed factor.
                Vector3 pos = new Vector3(transform.position.x + dir.normalized.x, transform.position.y + dir.normalized.y, 0);
                Vector3 velocity = new Vector3(dir.normalized.x * shootMultSpeed, dir.normalized.y * shootMultSpeed, 0);

                ShipBulletManager.Instance.Spawn(this, pos, velocity, 10, 8);
            }
            soundManager.LaserSound();

            DecreaseMultiplier();
            shoot = false;


            tutorialManager.ShootStepDone();
        }
    }

    public void IonShootTaken()
    {
        if (!shielded)
        {
            InterferenceIn();
        }
        else
        {
            ShieldDown();
        }
    }

    public void InterferenceIn()
    {
        interference.SetActive(true);
        interferenced = true;

        // The extra 2 s of cooldown matches the 2 s Invoke, and numShoots 0 stops TryToShoot until
        // InterferenceOut restores a bullet. The added misses make later decreases steeper.
        cooldownTime += 2;
        numFails += 10;
        numShoots = 0;
        gameManager.UpdateMultiplier((int)numShoots, false);

        Invoke("InterferenceOut", 2);
        soundManager.PowerDownSound();
    }

    /// <summary>
    /// While interference lasts, re-polls every second until the cooldown has run out, then raises
    /// numShoots by one (0 to 1).
    /// </summary>
    public void InterferenceOut()
    {
        if (!interferenced) return;
        if (cooldownTime <= 0)
        {
            interferenced = false;
            interference.SetActive(false);
            numShoots++;
            gameManager.UpdateMultiplier((int)numShoots, true);
            soundManager.PowerUpSound();
        }
        else
        {
            Invoke("InterferenceOut", 1);
        }
    }
    
    public void ShieldUp()
    {
        // Pickups stack, each adding 10 seconds to whatever remains.
        shieldTime += shieldMaxTime;
        gameManager.UpdateShieldsUp();
        if (!shielded)
        {
            shield.SetActive(true);
            shield.GetComponentInChildren<Collider>().enabled = true;
            shielded = true;
        }
    }

    public void ShieldDown()
    {
        if (shielded)
        {
            if (explodeShieldParticleSystem != null)
            {
                explodeShieldParticleSystem.transform.position = transform.position;
                explodeShieldParticleSystem.Emit(50);
            }
            shielded = false;
            shield.GetComponentInChildren<Collider>().enabled = false;
            shield.SetActive(false);
        }
    }

    public void Die()
    {
        dead = true;

        ShieldDown();
        // Death ends a jam at once, so no InterferenceOut outlives the respawn.
        cooldownTime = 0;
        InterferenceOut();

        soundManager.DeadSound();

        explodeParticleSystem.transform.position = transform.position;
        explodeParticleSystem.Emit(100);

        Debug.Log("Die!!" + numLifes);
        // At 0 lives the game-over text shows 2.5 s later and FinishGame follows 2.5 s after that;
        // otherwise Continue respawns the ship after 1 s.
        numLifes--;
        gameManager.NotifyDead(numLifes);

        Debug.Log("GameOver?" + numLifes);
        if ( numLifes == 0) Invoke("GameOver", 2.5f); // Finalizar el juego
        else Invoke("Continue", 1);
    }

    private void Continue()
    {
        ResetPower(false);
        // A respawn always starts at one bullet with no fractional progress, whatever the ship.
        numShoots = 1;
        gameManager.UpdateMultiplier((int)numShoots, false);
        nav.Reset();
        dead = false;

        // HitTaken deactivated the object before Die, and this brings it back.
        gameObject.SetActive(true);
    }

    private void GameOver()
    {
        gameOver.enabled = true;
        musicPlayer.Stop();
        Invoke("Finish", 2.5f);
    }

    private void Finish()
    {
        gameManager.FinishGame();
    }

    public void HitTaken()
    {
        if (!shielded)
        {
            
            ShieldDown();
            gameObject.SetActive(false);
            Die();
        } else
        {
            ShieldDown();
        }
    }

    private void OnTriggerEnter(Collider col)
    {

        Debug.Log("Collider player :" + col.transform.parent.name + " layer : "+ col.gameObject.layer);

        // If a treasure is obtained
        if (col.gameObject.layer == 10) // Huge hack
        {
            // Layer 10 holds collectables, and the first letter of the object's name picks the
            // effect. B adds a bomb, S raises the shield, E gives extra power, and anything else
            // is only collected.
            CollectableObject co = col.gameObject.GetComponentInParent<CollectableObject>();
            if (co != null)
            {
                
                // Bonus obtained add extra power
                if(co.transform.name[0] == 'B')
                {
                    numBombs++;
                    gameManager.UpdateBombs(numBombs, false);
                    tutorialManager.DetonateBombStepInit();
                }
                else if(co.transform.name[0] == 'S')
                {
                    ShieldUp();
                }else if(co.transform.name[0] == 'E')
                {
                    ExtraPower();
                }
                co.HitTaken();
            }
        } else if (col.gameObject.layer == 11)
        {
            // Obstacle touched
            DestructibleObject ob = col.gameObject.GetComponentInParent<DestructibleObject>();
            if (ob != null)
            {
                bool killed = ob.HitTaken();

                // Checked before HitTaken below drops the shield, so a kill made while shielded
                // counts as a shield blow.
                if(killed && shielded)
                {
                    gameManager.IncShieldBlows();
                }

            }
            // A layer 11 contact always damages the ship, whether or not a DestructibleObject was
            // found.
            HitTaken();

        }
    }
}
