using UnityEngine;

/// <summary>
/// Moves as EllipticalMovement does and, every stepTime seconds, steps one rail toward the ship's.
/// </summary>
public class EnemyNavigator : EllipticalMovement
{
    public float radiusRailSize = 1f;
    public float stepTime = 3f;

    private float stepDelay;

    protected override void Update()
    {
        base.Update();

        stepDelay -= Time.deltaTime;
        if (stepDelay > 0) return;
        stepDelay = stepTime;

        // The ship is not found while it is down.
        GameObject ship = GameObject.Find("Ship");
        if (ship == null) return;

        float toShip = ship.GetComponent<ShipNavigator>().radiusA - radiusA;
        if (Mathf.Abs(toShip) < radiusRailSize) return;

        float step = toShip > 0 ? radiusRailSize : -radiusRailSize;
        radiusA += step;
        radiusB += step;
    }
}
