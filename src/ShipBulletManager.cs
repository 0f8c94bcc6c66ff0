using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A pool of initialized bullets that can be spawned when necessary
/// </summary>
public class ShipBulletManager:MonoBehaviour
{
    public static ShipBulletManager Instance;

    public Object BulletPrefab;                     //A bullet prefab to spawn on demand
    public List<ShipBullet> Bullets;                //A list of initialized, inactive bullets

    /// <summary>
    /// There is a fixed cap of 100. Once every bullet is active, further Spawn calls do nothing.
    /// </summary>
    private const int MAX_BULLETS = 100;             //The mamimum size of our bullet object pool

    #region MonoBehaviour

    /// <summary>
    /// The pool is filled in Start, not Awake, so a Spawn call made during another object's Awake
    /// finds an empty list.
    /// </summary>
    void Start()
    {
        //Singleton Setup
        if (Instance == null)
            Instance = this;
        else
            Destroy(gameObject);

        //Add default number of bullets to our list
        for (int i = 0; i < MAX_BULLETS; i++)
        {
            //Create a bullet, set it's parent, set it to be inactive, and add it to the list
            ShipBullet newBullet = ((GameObject)Instantiate(BulletPrefab)).GetComponent<ShipBullet>();
            newBullet.transform.parent = transform;
            newBullet.gameObject.SetActive(false);
            Bullets.Add(newBullet);
        }
    }

    #endregion

    #region Public Methods
    /// <summary>
    /// A function that searches for an available bullet to spawn and initializes it.
    /// </summary>
    /// <param name="owner">Who fired the bullet</param>
    /// <param name="position">Where to spawn the bullet</param>
    /// <param name="velocity">The bullet's velocity</param>
    /// <param name="life">The lifetime of the bullet</param>
    public void Spawn(Object owner, Vector3 position, Vector3 velocity, float life, int layer)
    {
        // A bullet that has been stopped but is not yet dismissed still counts as active, so it is
        // not reused during its 0.5 second delay.
        ShipBullet bullet = Bullets.FirstOrDefault(bul => !bul.gameObject.activeSelf);         //Get the first inactive bullet

        // When the pool is full the shot is dropped without any signal to the caller.
        if (bullet)                             //Spawn if we're not full
            bullet.Init(owner, position, velocity, life, layer);
    }
    #endregion
}
