using UnityEngine;

/// <summary>
/// The shielded enemy's shield: raised on each reuse, it takes the next hit and goes down.
/// </summary>
public class EnemyController : MonoBehaviour
{
    public ShieldScript shield;

    public void ShieldUp()
    {
        shield.down = false;
        shield.gameObject.SetActive(true);
    }

    /// <summary>
    /// True when the shield was up and took the hit.
    /// </summary>
    public bool ShieldHit()
    {
        if (shield.down) return false;

        shield.down = true;
        shield.gameObject.SetActive(false);
        return true;
    }
}
