/*
 * Keeps one music player alive across scene loads. The first instance registers itself, survives
 * scene changes and loops a clip loaded from Resources. Later instances may pass their clip choice
 * to it and always destroy themselves. Static helpers change its volume and pitch.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour {

	// singleton pattern
	private static MusicPlayer instance = null;
	public bool eject = false;
	public bool multitrack = false;

	public string[] clipNames;

	private AudioClip clip;
	private AudioSource music;
	
	
	void Awake() {
		if (instance != null && instance != this) {
			
			//if forced to eject the instance = child plays the music
			var shouldEject = (eject || multitrack);
			
			// A duplicate also takes over when the kept player has no source yet or is not
			// playing.
			var childShouldJumpTheInstance = (instance.music == null || !instance.music.isPlaying);
			
			if (shouldEject || childShouldJumpTheInstance) {
				// ResolveNextClip runs on the duplicate, so its own clipNames and multitrack
				// choose the clip.
				instance.clip = ResolveNextClip();
				
				// Play is called on the kept instance, so that instance's AudioSource plays the
				// clip.
				instance.Play(instance.clip);
			}
			
			Destroy(gameObject);

		} else {
			instance = this;

			DontDestroyOnLoad(gameObject);

			instance.clip = ResolveNextClip();
			
			Play(instance.clip);
		}
	}

	
	public AudioClip ResolveNextClip () {
		var curIndex = 0;
		
		if (multitrack && DataManager.instance != null) {
			curIndex = DataManager.instance.CurrentTrack();
		}
		
		// For example, track 1 with clipNames {"A", "B"} loads "Music/B" from a Resources folder.
		var clipPath = "Music/" + clipNames[curIndex];
		var newClip = Resources.Load(clipPath) as AudioClip;
		
		Debug.Log($"Track Path : {clipPath} -> {newClip}");
		return newClip;
	}

	public void Play(AudioClip nextClip) {
		instance.music = GetComponent<AudioSource>();
		instance.music.clip = nextClip;
		
		Debug.Log ("Playing :" + instance.music.clip.name);

		instance.music.loop = true;
		instance.music.Play();
	}
	
	public void Stop() {
		instance.music.Stop();
	}

	public static void Mute() {
		if (instance != null && instance.music != null) {
			instance.music.volume = 0.0f;
		}
	}

	public static void Unmute() {
		if (instance != null && instance.music != null) {
			instance.music.volume = 1.0f;
		}
	}

	public static void AdjustTimeScale(int percent) {
		if (instance != null) {
			// Percent maps to pitch: 100 gives 1.0, 50 gives 0.5.
			instance.GetComponent<AudioSource>().pitch = percent / 100.0f;
		}
	}

	public static void AdjustVolume(int percent) {
		if (instance != null && instance.music != null) {
			instance.music.volume = percent / 100.0f;
		}
	}
}
