using UnityEngine;

/// <summary>
/// A projectile that moves based on it's velocity
/// </summary> 
public class ShipBullet : MonoBehaviour
{
    public Object Owner;               //Who shot me
    public Vector3 Velocity;           //My velocity
    public float Lifetime;             //My lifetime

    public float timeMultiplier = 30f;

    private bool friendFire = true;


    private GameManager gameManager;

    void Start()
    {
        gameManager = GameObject.Find("LevelManager").GetComponent<GameManager>();
    }

    #region Public Methods

    public void Init(Object owner, Vector3 position, Vector3 velocity, float life, int layer)
    {
        Owner = owner;                      //Set Owner
        transform.position = position;      //Set my start position
        Velocity = velocity;                //Set my velocity
        Lifetime = life;                    //Set my lifetime
        CancelInvoke("Dismiss");            //A dismissal left from my last use is not for me

        ChangeType(layer);
        gameObject.SetActive(true);         //Turn on if I was off
    }

    #endregion

    #region MonoBehaviour

    private void ChangeType(int layer)
    {
        // Layer 8 marks the player's own fire. Any other layer makes the bullet deflected, so it
        // can hit the player ship and the player's own shots.
        friendFire = (layer == 8);
        if (!friendFire)
        {
            transform.FindChild("Fire").gameObject.SetActive(false);
            transform.FindChild("Deflected").gameObject.SetActive(true);
        }
        else
        {
            transform.FindChild("Fire").gameObject.SetActive(true);
            transform.FindChild("Deflected").gameObject.SetActive(false);
        }
        gameObject.layer = layer;
        // Children get the same layer so that collisions on their colliders follow the bullet's
        // current type.
        foreach (Transform tr in transform)
            tr.gameObject.layer = layer;
    }

    void Update()
    {
        // The speed is recalculated each frame from the global shooting time scale, so slow motion
        // also affects bullets already in flight.
        timeMultiplier = 30f * GameManager.shootingTimeScale;

        Lifetime -= Time.deltaTime;                     //Decrement my lifetime
        // The object is turned off but still moves for the rest of this frame.
        if (Lifetime <= 0)                              //If my lifetime has ended turn off
            gameObject.SetActive(false);

        transform.Translate(Velocity * timeMultiplier * Time.deltaTime, Space.World);    //Move me according to my velocity
        if (Velocity != Vector3.zero)                                   //Face my direction
            transform.rotation = Quaternion.LookRotation(Velocity);
    }

    void OnTriggerEnter(Collider col)
    {
        //Player collision
        if (!friendFire && col.gameObject.layer == 9)
        {
            ShipController targetController = col.gameObject.GetComponentInParent<ShipController>();
            targetController.IonShootTaken();

            Stop();
        }
        //Bullet Hit to Enemy/Block
        else if (col.gameObject.layer == 11)
        {
			DestructibleObject entity = col.gameObject.GetComponentInParent<DestructibleObject> ();
            if (entity != null)
            {
                bool killed = entity.HitTaken();
                // Only a deflected bullet that kills a non-asteroid adds to the enemy count.
                if (killed && !friendFire && entity.type!='B')
                {
                    gameManager.IncAccEnemies();
                }
            }
            Stop();
        }
        // Fire colisions 
        else if ((friendFire && col.gameObject.layer == 12) || (!friendFire && col.gameObject.layer == 8))
		{
			Debug.Log("Collision player projectile with enemy projectile");
			gameManager.IncNumFireVsFire();
            Stop();
		}
    }

    /// <summary>
    /// The bullet stops at once but stays active for 0.5 seconds before it is returned. During that
    /// time it can still trigger further hits.
    /// </summary>
    private void Stop()
    {
        Velocity = Vector3.zero;
        Invoke("Dismiss", 0.5f);
    }

    private void Dismiss()
    {
        // The bullet is reset to player fire before going back to the pool, so a reused bullet
        // starts as the player's shot until Init sets its layer.
        ChangeType(8);
        gameObject.SetActive(false);
    }
    #endregion
}
