/*
 * Handles scene changes by build index, pausing and external links. Pausing works in two steps:
 * OpenModalMenu and CloseModalMenu only set the paused and pauseChanged flags and show or hide the
 * modal, and Update then sets Time.timeScale and the music pitch and volume from those flags. The
 * Home, Escape and Menu keys and the application focus and pause callbacks act differently
 * depending on the playing flag that SetPlaying sets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {

	public static int frameRate = 30;
	public static float currentTimeScale = 1.0f;


	public PanelManager toDisable;
	public GameObject modal;

	private bool playing = false;
	private bool paused = false;
	private bool pauseChanged = false;

	/// <summary>
	/// Build indices compared with the active scene; they must match the scene order in the build
	/// settings.
	/// </summary>
	private int titleScene = 1;
	private int authScene = 2;
	private int loadingScene = 5;
	private int rankingScene = 7;

	void Awake() {
		/* FPS config */
		Application.targetFrameRate = frameRate;
		// With vSync on, Unity ignores targetFrameRate, so vSync is turned off.
		QualitySettings.vSyncCount = 0;
	}

	public bool Authenticated {
		get{ return Social.Active.localUser.authenticated; }
	}
	
	public void SetPlaying(bool playingStatus) {
		playing = playingStatus;
	}
	
	public void JumpMainMenu() {
		SceneManager.LoadSceneAsync (titleScene);
	}

	public void JumpEndlessGame() {
		transform.GetComponent<FxManager> ().CoinSound ();

		// The scene load starts one second after the coin sound; the string must match
		// JumpGameScene's name.
		Invoke ("JumpGameScene", 1.0f);
	}

	public void JumpGameScene() {
		SceneManager.LoadSceneAsync (loadingScene);
	}
	
	public void JumpNextScene() {
		int nextScene = SceneManager.GetActiveScene ().buildIndex + 1;
		
		SceneManager.LoadSceneAsync (nextScene);
	}

	public void ReloadScene() {
		SceneManager.LoadSceneAsync (SceneManager.GetActiveScene().buildIndex);
	}


	public void JumpPreviousScene() {
		var curScene = SceneManager.GetActiveScene().buildIndex;

		// The title and loading scenes have no back step.
		if (curScene == titleScene || curScene == loadingScene) {
			return;
		}


		var prevScene = SceneManager.GetActiveScene ().buildIndex - 1;
		
		// From build index 3 the previous scene is the sign-in scene, so a signed-in user is sent
		// to the title instead.
		if (prevScene == authScene && Authenticated) {
			SceneManager.LoadSceneAsync (titleScene);
			return;
		} 

		Debug.Log ($"current : {curScene} -> {titleScene}");

		// The ranking scene goes back to the title rather than to index 6.
		if (curScene == rankingScene) {
			SceneManager.LoadSceneAsync (titleScene);
		} else {
			SceneManager.LoadSceneAsync (curScene - 1);
		}
	}

	public void QuitRequest() {
		Debug.Log("Quit requested");

		Application.Quit();
	}

	void Update () {
		if (pauseChanged) {
			if (paused) {
				MusicPlayer.AdjustVolume (0);

				Time.timeScale = 0;

				MusicPlayer.AdjustTimeScale (0);
			} else {
				// Resumes at currentTimeScale rather than 1, so a changed game speed is kept after
				// a pause.
				Time.timeScale = currentTimeScale;

				MusicPlayer.AdjustTimeScale (100);

				MusicPlayer.AdjustVolume (100);
			}
		}

		// GetKeyDown is true only in the frame the key goes down, so holding it acts once.
		if (Input.GetKeyDown (KeyCode.Home)) {
			if (playing) {
				OpenModalMenu ();
			} else {
				JumpMainMenu ();
			}
		}

		if (Input.GetKeyDown("escape")) {
			int currentScene = SceneManager.GetActiveScene ().buildIndex;

			// The open panel is closed before the escape press is handled further.
			if (toDisable != null) {
				toDisable.CloseCurrent();
			}
			
			if (playing) {
				if (!paused) {
					OpenModalMenu();
				} else {
					CloseModalMenu();
				}
			} else if (currentScene == titleScene) {
				Debug.Log ("QUIT!!");
				Application.Quit();
			} else {
				JumpPreviousScene();
			}
		}

		if (Input.GetKeyDown (KeyCode.Menu)) {
			if(playing) {
				if (!paused) {
					OpenModalMenu ();
				}else{
					CloseModalMenu();
				}
			}else {
				Application.Quit();
			}
		}
	}



	void OnApplicationFocus(bool focusStatus){
		if (!playing) {
			// Não está no jogo nao vai ficar aceitando pause.
			return;
		}
		
		Debug.Log("OnApplicationFocus " + focusStatus);
		
		// Losing focus pauses, but regaining it does not resume; the modal has to be closed.
		if (!focusStatus) {
			OpenModalMenu();
		}
	}
	
	void OnApplicationPause(bool pauseStatus){
		if (!playing) {
			// Não está no jogo nao vai ficar aceitando pause.
			return;
		}
		
		Debug.Log("OnApplicationPause " + pauseStatus);
		
		if (pauseStatus) {
			OpenModalMenu();
		}
	}

	
	public void OpenModalMenu() {
		paused = true;
		pauseChanged = true;
		
		// The pause flags are set even when no modal is assigned.
		if (modal != null ) {
			modal.SetActive(true);
		}
	}


	public void CloseModalMenu(){
		paused = false;
		pauseChanged = true;
		
		if (modal != null ) {
			modal.SetActive(false);
		}
	}


	public void ValrivelWebsite() {
		Application.OpenURL("http://studio-site.example/");
	}
	
	public void TwitterAccount() {
		Application.OpenURL("https://twitter.com/ExampleStudio");
	}
	
	
	public void FacebookAccount() {
		Application.OpenURL("https://www.facebook.com/examplestudio");
	}
	
	
	public void CynoNiaSite() {
		Application.OpenURL("https://soundcloud.com/examplemusician");
	}
}
