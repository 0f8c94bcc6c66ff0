// Plain stand-in of the Unity engine: audio, particles, colliders, renderers, camera, UI, event system
// and the Social API. Nothing is drawn or heard; each keeps the state that a player would see or hear.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1, pitch = 1;
        public bool isPlaying { get; private set; }
        // Stand-in: the clips played once, in order
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);
    }

    public class ParticleSystem : Component
    {
        // Stand-in: the particles emitted so far
        public int emitted;
        public void Emit(int count) => emitted += count;
    }

    // A sphere of the radius that the scene sets
    public class Collider : Behaviour
    {
        public float radius = 0.5f;
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Behaviour
    {
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text;
    }

    // An orthographic camera looking down z at a Screen.width x Screen.height screen
    public class Camera : Behaviour
    {
        public float orthographicSize = 10;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);

        float Scale => Screen.height / (2 * orthographicSize);

        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + new Vector3((p.x - Screen.width / 2f) / Scale, (p.y - Screen.height / 2f) / Scale, p.z);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(d.x * Scale + Screen.width / 2f, d.y * Scale + Screen.height / 2f, d.z);
        }
    }

    public static class Social
    {
        public static ISocialPlatform Active = new Local();
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }

    // The platform that Social starts with: no service, so its user is never signed in
    public class Local : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser => this;
        public bool authenticated => false;
        public void Authenticate(Action<bool> callback) => callback(false);
        public void ReportScore(long score, string board, Action<bool> callback) => callback(false);
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback(false);
        public void ShowLeaderboardUI() => Debug.Log("No social platform");
        public void ShowAchievementsUI() => Debug.Log("No social platform");
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    // GooglePlayAuth imports this namespace and calls nothing in it
    public class GameCenterPlatform { }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
        // The stand-in sets the colour at once
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) => color = targetColor;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}
