using UnityEngine;

/// <summary>
/// Plays each sound effect once on the object's AudioSource. The scene sets the clips.
/// </summary>
public class FxManager : MonoBehaviour
{
    public AudioClip coinClip;
    public AudioClip powerUpClip;
    public AudioClip powerDownClip;
    public AudioClip laserClip;
    public AudioClip deadClip;
    public AudioClip rollingClip;

    public void CoinSound() { Play(coinClip); }

    public void PowerUpSound() { Play(powerUpClip); }

    public void PowerDownSound() { Play(powerDownClip); }

    public void LaserSound() { Play(laserClip); }

    public void DeadSound() { Play(deadClip); }

    public void RollingSound() { Play(rollingClip); }

    private void Play(AudioClip clip)
    {
        GetComponent<AudioSource>().PlayOneShot(clip);
    }
}
