using UnityEngine;

/// <summary>
/// An asteroid or enemy from the pools. HitTaken says whether the hit destroyed it: a shielded enemy
/// loses its shield first, and a deflector answers each hit with a shot at the ship until it falls.
/// </summary>
public class DestructibleObject : MonoBehaviour
{
    public char type;
    public int deflectorHits = 3;
    public float deflectedSpeed = 0.3f;

    private ParticleSystem explosion;
    private int points;
    private int hits;

    private GameManager gameManager;
    private ItemFactory itemFactory;

    void Awake()
    {
        gameManager = GameObject.Find("LevelManager").GetComponent<GameManager>();
        itemFactory = GameObject.Find("LevelManager").GetComponent<ItemFactory>();
    }

    public void Configure(char newType, ParticleSystem newExplosion, int newPoints)
    {
        type = newType;
        explosion = newExplosion;
        points = newPoints;
    }

    public void Init()
    {
        hits = 0;
    }

    public bool HitTaken()
    {
        // A stopped bullet lingers, so hits can come after the destruction, when it is back in the
        // pool.
        if (!gameObject.activeSelf) return false;

        EnemyController enemy = GetComponent<EnemyController>();
        if (enemy != null && enemy.ShieldHit()) return false;

        hits++;
        if (type == 'D' && hits < deflectorHits)
        {
            Deflect();
            return false;
        }

        explosion.transform.position = transform.position;
        explosion.Emit(30);
        gameManager.AddKill(type, points, transform.position);

        SpawnInfo info = GetComponent<EllipticalMovement>().GetSpawnInfo();
        info.type = type;
        itemFactory.SpawnItem(info);

        PoolManager.Instance.Dismiss(gameObject);
        return true;
    }

    /// <summary>
    /// Sends a shot on layer 12 toward the ship, from outside its own collider.
    /// </summary>
    private void Deflect()
    {
        GameObject ship = GameObject.Find("Ship");
        if (ship == null) return;

        Vector3 dir = ship.transform.position - transform.position;
        dir = new Vector3(dir.x, dir.y, 0).normalized;
        Vector3 pos = new Vector3(transform.position.x + dir.x * 1.5f, transform.position.y + dir.y * 1.5f, 0);

        ShipBulletManager.Instance.Spawn(this, pos, dir * deflectedSpeed, 10, 12);
    }
}
