/*
 * Spins its object about local z at rotVel degrees per second. Reverse flips the direction at 90%
 * speed, so 100 becomes -90, then 81.
 */
using UnityEngine;

public class ShieldScript : MonoBehaviour
{
    public bool down;
    public float rotVel = 100f;

    void Update()
    {
        transform.Rotate(Vector3.forward * Time.deltaTime * rotVel);
    }

    public void Init(float speed)
    {
        rotVel = speed;
    }

    public void Reverse()
    {
        rotVel = -rotVel * 0.9f;
    }
}
