using UnityEngine;

/// <summary>
/// Goes round the "Center" object on an ellipse while it comes in from depth initialZ to the play
/// plane and gravity draws its radii in. Reaching the centre sends it back to the pool. The angle is
/// in degrees, and speed times timeMultiplier is degrees per second.
/// </summary>
public class EllipticalMovement : MonoBehaviour, NavigationInterface
{
    public float radiusA;
    public float radiusB;
    public bool rightWay = true;
    public float speed;
    public float angle;
    public float gravity;
    public float timeMultiplier = 30f;
    public float initialZ;

    private GameObject center;
    private float z;
    private bool arriving;

    void Awake()
    {
        center = GameObject.Find("Center");
    }

    /// <summary>
    /// Like ShipNavigator.Allocate, the ratio widens both radii. The depth is taken from initialZ on
    /// the next frame, so callers may still set it.
    /// </summary>
    public void Allocate(float initial, float ratio)
    {
        angle = initial;
        radiusA += ratio;
        radiusB += ratio;
        arriving = true;
    }

    public SpawnInfo GetSpawnInfo()
    {
        return new SpawnInfo('B', 0, angle, radiusA, rightWay ? speed : -speed);
    }

    protected virtual void Update()
    {
        if (arriving)
        {
            z = initialZ;
            arriving = false;
        }

        float step = timeMultiplier * Time.deltaTime;
        // rightWay gives the direction; ItemFactory's speeds keep their sign too.
        angle += (rightWay ? 1 : -1) * Mathf.Abs(speed) * step;
        radiusA -= gravity * step;
        radiusB -= gravity * step;
        z = Mathf.Max(0, z - step);

        if (radiusA <= 0 || radiusB <= 0)
        {
            PoolManager.Instance.Dismiss(gameObject);
            return;
        }

        float rad = angle * Mathf.Deg2Rad;
        transform.position = center.transform.position + new Vector3(Mathf.Cos(rad) * radiusA, Mathf.Sin(rad) * radiusB, z);
    }
}
