/*
 * Builds fixed pools of inactive blocks, pickups and enemies under this object during Awake, then
 * hands them out through Spawn and takes them back through Dismiss. Spawn picks the first inactive
 * object of the requested kind, resets its movement values, activates it and re-enables its
 * colliders. An object goes back to its pool simply by being deactivated, which makes it findable
 * again. Pool sizes are fixed once Awake ends, so Spawn returns null whenever every object of a
 * kind is active. Other scripts reach the pools through the static Instance and can poll isReady.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PoolManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first PoolManager to wake. DismissAll also goes through it rather than through
    /// this.
    /// </summary>
    public static PoolManager Instance;
    public Object blockPrefab;
    public List<GameObject> blocks;
    public Object coinPrefab;
    public List<GameObject> coins;
    public Object bombPrefab;
    public List<GameObject> bombs;
    public Object shieldPrefab;
    public List<GameObject> shields;
	public Object extraPrefab;
    public List<GameObject> extras;
    public Object regularPrefab;
    public List<GameObject> regulars;
    public Object shieldedPrefab;
    public List<GameObject> shieldeds;
    public Object deflectorPrefab;
    public List<GameObject> deflectors;
    /// <summary>
    /// Pool sizes are read only in Awake, so changing them later neither grows nor shrinks the
    /// lists. In mode 0, Awake overrides five of them with zero.
    /// </summary>
    public int MAX_BLOCKS = 50;
    public int MAX_COINS = 5;
	public int MAX_BOMBS = 5;
	public int MAX_SHIELDS = 5;
	public int MAX_EXTRAS = 2;
	public int MAX_REGULARS = 12;
	public int MAX_SHIELDEDS = 6;
    public int MAX_DEFLECTORS = 3;
	/// <summary>
	/// Pooled objects are created here and Dismiss parks them here. Its z of 100 matches the
	/// initialZ that every Spawn branch gives its movement component.
	/// </summary>
	private Vector3 startingPoint = new Vector3(0f, 0f, 100f);
	private ParticleSystem epsBlocks;
    private ParticleSystem epsEnemies;
	/// <summary>
	/// Becomes true only after every pool has been filled. If a lookup in Awake throws, it stays
	/// false.
	/// </summary>
	private bool ready;

    #region Singleton

    void Awake()
    {
        if (Instance == null)
            Instance = this;
        else
            Destroy(gameObject);

		// Both particle objects must exist in the scene under these names when Awake runs.
		// Otherwise GetComponent is called on null and the pools are never built.
		epsBlocks = GameObject.Find ("ExplodeAsteroid").GetComponent<ParticleSystem> ();
		epsEnemies = GameObject.Find ("ExplodeEnemy").GetComponent<ParticleSystem> ();

        // With no DataManager the mode defaults to 0. Mode 0 keeps only blocks, coins and regular
        // enemies; the other five lists stay empty, so Spawn returns null for those kinds.
        int mode = 0;
        if(DataManager.instance != null)
            mode = DataManager.instance.CurrentMode();
        if (mode == 0)
        {
            MAX_BOMBS = 0;
            MAX_SHIELDS = 0;
            MAX_EXTRAS = 0;
            MAX_SHIELDEDS = 0;
            MAX_DEFLECTORS = 0;
        }

		// Layer 11 marks things bullets can damage, since ShipBullet calls HitTaken on a
		// DestructibleObject found above a layer 11 collider. Each destructible is configured only
		// once, here, with a type letter, a shared particle system and a number.
		for (int i = 0; i < MAX_BLOCKS; i++)
		{
			GameObject go = Instantiate(blockPrefab, startingPoint, Quaternion.identity) as GameObject;
			go.transform.parent = transform;
			go.layer = 11;
			go.SetActive (false);
			blocks.Add(go);
			go.GetComponent <DestructibleObject>().Configure('B', epsBlocks, 30);
		}

		// Pickups use layer 10 and get fixed names, while blocks and enemies keep the name
		// Instantiate gives them.
		for (int i = 0; i < MAX_COINS; i++)
		{
			GameObject go = Instantiate(coinPrefab, startingPoint, Quaternion.identity) as GameObject;
			go.name = "Coin";
			go.transform.parent = transform;
			go.layer = 10;
			go.SetActive (false);
			coins.Add(go);
		}

		for (int i = 0; i < MAX_BOMBS; i++)
        {
            GameObject go = Instantiate(bombPrefab, startingPoint, Quaternion.identity) as GameObject;
            // Bombs, shields and extras are tilted 90 degrees about x once, at creation. Spawn
            // never resets rotation.
            go.transform.eulerAngles = new Vector3(90f, 0f, 0f);
			go.name = "Bomb";
			go.transform.parent = transform;
            go.layer = 10;
            go.SetActive(false);
            bombs.Add(go);
        }

		for (int i = 0; i < MAX_SHIELDS; i++)
		{
			GameObject go = Instantiate(shieldPrefab, startingPoint, Quaternion.identity) as GameObject;
			go.transform.eulerAngles = new Vector3(90f, 0f, 0f);
			go.name = "Shield";
			go.transform.parent = transform;
			go.layer = 10;
			go.SetActive (false);
			shields.Add(go);
		}

		for (int i = 0; i < MAX_EXTRAS; i++)
        {
            GameObject go = Instantiate(extraPrefab, startingPoint, Quaternion.identity) as GameObject;
            go.transform.eulerAngles = new Vector3(90f, 0f, 0f);
            go.name = "Extra";
			go.transform.parent = transform;
            go.layer = 10;
            go.SetActive(false);
            extras.Add(go);
        }

		for (int i = 0; i < MAX_REGULARS; i++)
		{
			GameObject go = Instantiate(regularPrefab, startingPoint, Quaternion.identity) as GameObject;
			go.transform.parent = transform;
			go.layer = 11;
			go.SetActive (false);
			regulars.Add(go);
			// Regular, shielded and deflector enemies share the enemy explosion but get distinct
			// type letters and numbers.
			go.GetComponent <DestructibleObject>().Configure('R', epsEnemies, 40);
		}

		for (int i = 0; i < MAX_SHIELDEDS; i++)
		{
			GameObject go = Instantiate(shieldedPrefab, startingPoint, Quaternion.identity) as GameObject;
			go.transform.parent = transform;
			go.layer = 11;
			go.SetActive (false);
			shieldeds.Add(go);
			go.GetComponent <DestructibleObject>().Configure('H', epsEnemies, 50);
		}

		for (int i = 0; i < MAX_DEFLECTORS; i++)
        {
            GameObject go = Instantiate(deflectorPrefab, startingPoint, Quaternion.identity) as GameObject;
            go.transform.parent = transform;
            go.layer = 11;
            go.SetActive(false);
            deflectors.Add(go);
            go.GetComponent<DestructibleObject>().Configure('D', epsEnemies, 60);
        }

		ready = true;
    }

    #endregion

	/// <summary>
	/// Awake runs before any Start of objects loaded with this one, so callers polling from Start
	/// or later see true unless Awake failed.
	/// </summary>
	public bool isReady()
	{
		return ready;
	}

    /// <summary>
    /// A type of 'B' is a block and ignores subtype. 'I' is a pickup with subtype 'C', 'B', 'S' or
    /// 'E'. 'E' is an enemy with subtype 'R', 'H' or 'D'. An unknown letter, a full pool or a kind
    /// emptied by mode 0 gives null, so callers must check the result. For example, Spawn('I','S')
    /// in mode 0 searches the empty shields list and returns null.
    /// </summary>
    public GameObject Spawn (char type, char subtype)
    {
		GameObject obj = null;
		EllipticalMovement Movement = null;
		EnemyNavigator EnemyMovement = null;

        switch (type)
        {
            case 'B':
                // FirstOrDefault scans in creation order, so early entries are reused first.
                // Blocks get no Init call, only fresh movement values, which overwrite whatever
                // their last use left.
                obj = blocks.FirstOrDefault(bl => !bl.activeSelf);
				if (obj == null)
					return null;
                Movement = obj.transform.GetComponent<EllipticalMovement>();
                Movement.radiusA = 8f;
                Movement.radiusB = 6f;
                Movement.rightWay = true;
                Movement.speed = 0.16f;
                Movement.angle = 0f;
                Movement.gravity = 0.005f;
				Movement.timeMultiplier = 30f;
                Movement.initialZ = 100f;
                break;
			case 'I':
				switch(subtype)
				{
					case 'C':
						obj = coins.FirstOrDefault (i => !i.activeSelf);
						if (obj == null)
							return null;
						obj.GetComponent<CollectableObject> ().Init ();
						Movement = obj.GetComponent<EllipticalMovement> ();
						// Coins use radiusA 0.5 and radiusB -1. Bombs, shields and extras below
						// share radiusA 0 and radiusB -1.5, with otherwise identical settings.
						Movement.radiusA = 0.5f;
						Movement.radiusB = -1f;
						Movement.rightWay = true;
						Movement.speed = 5f;
						Movement.angle = 0f;
						Movement.gravity = 0.001f;
						Movement.timeMultiplier = 20f;
						Movement.initialZ = 100f;
						break;
					case 'B':
						obj = bombs.FirstOrDefault (i => !i.activeSelf);
						if (obj == null)
							return null;
						obj.GetComponent<CollectableObject> ().Init ();
						Movement = obj.GetComponent<EllipticalMovement> ();
						Movement.radiusA = 0f;
						Movement.radiusB = -1.5f;
						Movement.rightWay = true;
						Movement.speed = 5f;
						Movement.angle = 0f;
						Movement.gravity = 0.001f;
						Movement.timeMultiplier = 20f;
						Movement.initialZ = 100f;
						break;
					case 'S':
						obj = shields.FirstOrDefault (i => !i.activeSelf);
						if (obj == null)
							return null;
						obj.GetComponent<CollectableObject> ().Init ();
						Movement = obj.GetComponent<EllipticalMovement> ();
						Movement.radiusA = 0f;
						Movement.radiusB = -1.5f;
						Movement.rightWay = true;
						Movement.speed = 5f;
						Movement.angle = 0f;
						Movement.gravity = 0.001f;
						Movement.timeMultiplier = 20f;
						Movement.initialZ = 100f;
						break;
					case 'E':
						obj = extras.FirstOrDefault (i => !i.activeSelf);
						if (obj == null)
							return null;
						obj.GetComponent<CollectableObject> ().Init ();
						Movement = obj.GetComponent<EllipticalMovement> ();
						Movement.radiusA = 0f;
						Movement.radiusB = -1.5f;
						Movement.rightWay = true;
						Movement.speed = 5f;
						Movement.angle = 0f;
						Movement.gravity = 0.001f;
						Movement.timeMultiplier = 20f;
						Movement.initialZ = 100f;
						break;
				}
				break;
            case 'E':
				switch (subtype)
				{
					case 'R':
						obj = regulars.FirstOrDefault (e => !e.activeSelf);
						if (obj == null)
							return null;
						// Enemies use EnemyNavigator instead of EllipticalMovement and also set
						// radiusRailSize.
						obj.GetComponent<DestructibleObject>().Init();
						EnemyMovement = obj.GetComponent<EnemyNavigator> ();
						EnemyMovement.radiusA = 4f;
						EnemyMovement.radiusB = 2f;
						EnemyMovement.radiusRailSize = 1f;
						EnemyMovement.rightWay = true;
						EnemyMovement.speed = 0.6f;
						EnemyMovement.angle = 0f;
						EnemyMovement.gravity = 0.001f;
						EnemyMovement.timeMultiplier = 30f;
						EnemyMovement.initialZ = 100f;
						break;
					case 'H':
						obj = shieldeds.FirstOrDefault (e => !e.activeSelf);
						if (obj == null)
							return null;
						obj.GetComponent<DestructibleObject>().Init();
						// ShieldUp is called on every spawn, but only for shielded enemies.
						obj.GetComponent<EnemyController>().ShieldUp();
						EnemyMovement = obj.GetComponent<EnemyNavigator> ();
						EnemyMovement.radiusA = 4f;
						EnemyMovement.radiusB = 2f;
						EnemyMovement.radiusRailSize = 1f;
						EnemyMovement.rightWay = true;
						// Shielded enemies move at 0.8 while the other two kinds move at 0.6. Like
						// deflectors, they have zero gravity, while regulars use 0.001.
						EnemyMovement.speed = 0.8f;
						EnemyMovement.angle = 0f;
						EnemyMovement.gravity = 0f;
						EnemyMovement.timeMultiplier = 30f;
						EnemyMovement.initialZ = 100f;
						break;
                    case 'D':
                        obj = deflectors.FirstOrDefault(e => !e.activeSelf);
                        if (obj == null)
                            return null;
                        obj.GetComponent<DestructibleObject>().Init();
                        EnemyMovement = obj.GetComponent<EnemyNavigator>();
                        EnemyMovement.radiusA = 4f;
                        EnemyMovement.radiusB = 2f;
                        EnemyMovement.radiusRailSize = 1f;
                        EnemyMovement.rightWay = true;
                        EnemyMovement.speed = 0.6f;
                        EnemyMovement.angle = 0f;
                        EnemyMovement.gravity = 0f;
                        EnemyMovement.timeMultiplier = 30f;
                        EnemyMovement.initialZ = 100f;
                        break;
                }
                break;
        }

		// Activation comes after configuration, so the object starts moving with its new values.
		// Collider lookup waits until after SetActive(true), because GetComponentsInChildren
		// without includeInactive skips inactive objects.
		if (obj != null) {
			obj.SetActive (true);

			Collider[] cols = obj.transform.GetComponentsInChildren<Collider>();
			foreach(Collider c in cols)
				c.enabled = true;
		}
        return obj;
    }

    /// <summary>
    /// Returning an object just parks it at startingPoint and deactivates it. Nothing checks that
    /// it came from a pool, and a second call on the same object has no further effect.
    /// </summary>
    public void Dismiss (GameObject retired)
    {
        retired.transform.position = startingPoint;
        retired.SetActive(false);
    }

    /// <summary>
    /// Parks every object in all eight lists, whether active or not. Bullets pooled by
    /// ShipBulletManager are not touched.
    /// </summary>
    public void DismissAll()
    {
		blocks.ForEach(child => { Instance.Dismiss(child); });
        coins.ForEach(child => { Instance.Dismiss(child); });
		bombs.ForEach(child => { Instance.Dismiss(child); });
		shields.ForEach(child => { Instance.Dismiss(child); });
		extras.ForEach(child => { Instance.Dismiss(child); });
		regulars.ForEach(child => { Instance.Dismiss(child); });
		shieldeds.ForEach(child => { Instance.Dismiss(child); });
		deflectors.ForEach(child => { Instance.Dismiss(child); });
    }
}
