/*
 * Walks the menus and scene changes: the opening, the title, sign-in, the selector scenes, loading
 * and ranking, using Play's Load, which loads a scene and runs one frame. Going back follows a
 * fixed chain, 4 to 3 to 2 to 1, with 3 going straight to 1 when already signed in, and the title
 * and loading scenes staying put. Choices of mode, ship, wave and track are made through the scene
 * managers and read back from DataManager and the markers and labels on reload. One MusicPlayer
 * must persist across scenes, and sign-in shows its panels according to the outcome.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void TheOpeningShowsTheLogoGrowingThenLoadsTheTitle()
    {
        Load(0);
        SpriteRenderer logo = Find<SpriteRenderer>("ValrivelGames");
        // At 2.5 seconds the logo is shown; at 3.5 its x scale is only required to lie between 0.2
        // and 0.46.
        Engine.Run(2.5f);
        Assert.True(logo.enabled);
        Engine.Run(1);
        Assert.InRange(logo.transform.localScale.x, 0.2f, 0.46f);
        // By 6.5 seconds in all, the opening has handed over to the title.
        Engine.Run(3);
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void EscapeSkipsTheOpening()
    {
        Load(0);
        Input.PressKey(KeyCode.Escape);
        // A single frame after Escape is enough to reach the title.
        Engine.Frame();
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void PlayPlaysTheCoinSoundAndLoadsTheLoadingSceneASecondLater()
    {
        Load(1);
        Find<LevelManager>("LevelManager").JumpEndlessGame();
        // Single also proves that exactly one one-shot was played.
        Assert.Equal("coin", Find<AudioSource>("LevelManager").oneShots.Single().name);
        // The change waits about a second: still the title at 0.9 seconds, the loading scene by
        // 1.1.
        Engine.Run(0.9f);
        Assert.Equal(1, Scene);
        Engine.Run(0.2f);
        Assert.Equal(5, Scene);
    }

    [Fact]
    public void NextReloadQuitAndLinks()
    {
        Load(4);
        // ReloadScene loads scene 4 again; the load takes effect on the next frame.
        Find<LevelManager>("LevelManager").ReloadScene();
        Engine.Frame();
        Assert.Equal(4, Scene);
        Find<LevelManager>("LevelManager").JumpNextScene();
        Engine.Frame();
        Assert.Equal(5, Scene);

        LevelManager level = Find<LevelManager>("LevelManager");
        level.QuitRequest();
        level.TwitterAccount();
        // Quitting and opening the link only leave entries in Engine.log, so the log is what is
        // checked.
        Assert.Contains("Application.Quit", Engine.log);
        Assert.Contains("Application.OpenURL https://twitter.com/ExampleStudio", Engine.log);
    }

    /// <summary>
    /// Loads a scene, asks its LevelManager to go back, runs one frame and returns the index of the
    /// scene then active.
    /// </summary>
    static int Back(int from)
    {
        Load(from);
        Find<LevelManager>("LevelManager").JumpPreviousScene();
        Engine.Frame();
        return Scene;
    }

    [Fact]
    public void BackStaysOnTitleAndLoadingSkipsSignInWhenSignedInAndLeavesRankingForTitle()
    {
        // Title and loading stay where they are, ranking returns to the title, and the selectors
        // step back one scene at a time.
        Assert.Equal(1, Back(1));
        Assert.Equal(5, Back(5));
        Assert.Equal(1, Back(7));
        Assert.Equal(3, Back(4));
        Assert.Equal(2, Back(3));

        // Once signed in, going back from 3 skips the sign-in scene and lands on the title.
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate(success => { });
        Assert.Equal(1, Back(3));
    }

    [Fact]
    public void EscapeOnTheTitleQuitsAndElsewhereGoesBack()
    {
        Load(1);
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Contains("Application.Quit", Engine.log);

        Load(4);
        // On scene 4 Escape acts as back and reaches scene 3.
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal(3, Scene);
    }

    [Fact]
    public void ModeShipTrackAndWaveAreStoredAndShown()
    {
        Load(1);
        Find<ModeManager>("ModeManager").NewMode(1);
        // GameObject.Find misses inactive objects, and a missing object converts to false, so only
        // the chosen mode's marker is active.
        Assert.False(GameObject.Find("Mode0Marker"));
        Assert.True(GameObject.Find("Mode1Marker"));

        Load(3);
        Find<SelectorManager>("SelectorManager").NewShip(2);
        Find<SelectorManager>("SelectorManager").NewWave(3);
        // Loading the same scene again shows the ship marker from the stored choice, not from the
        // scene's previous objects.
        Load(3);
        Assert.Null(GameObject.Find("Ship0Marker"));
        Assert.True(GameObject.Find("Ship2Marker"));

        Load(4);
        Find<SelectorManager>("SelectorManager").NewTrack(1);
        Load(4);
        // On reload the stored track's button is preselected in the EventSystem and its label is
        // shown.
        Assert.Equal(GameObject.Find("Track1"), Find<EventSystem>("EventSystem").currentSelectedGameObject);
        Assert.Equal("Track 1", Shown("TrackLabel"));

        Load(1);
        Assert.Equal("Evolved", Shown("ModeLabel"));
        // The wave picked in scene 3 is still stored after moving through scenes 4 and 1.
        Assert.Equal(3, DataManager.instance.CurrentWave());
    }

    [Fact]
    public void OneMusicPlayerLastsAcrossScenesAndTakesTheStoredTrack()
    {
        Load(1);
        // The player is captured here to check later that this same object survives the scene
        // change.
        AudioSource music = Find<AudioSource>("MusicPlayer");
        Assert.Equal("title", music.clip.name);
        DataManager.instance.NewTrack(2);

        Load(6);
        Engine.Frame();
        Assert.Single(Object.FindObjectsOfType<MusicPlayer>());
        // The converted bool stays true only if the captured player was not destroyed, and Single
        // rules out a second copy.
        Assert.True(music);
        // The game scene plays the track stored by NewTrack(2), not the title clip.
        Assert.Equal("track2", music.clip.name);
        Assert.True(music.isPlaying);

        MusicPlayer.Mute();
        Assert.Equal(0, music.volume);
        MusicPlayer.Unmute();
        MusicPlayer.AdjustVolume(50);
        MusicPlayer.AdjustTimeScale(50);
        // Both setters take a percentage: 50 gives a volume of 0.5 and a pitch of 0.5.
        Assert.Equal(0.5f, music.volume);
        Assert.Equal(0.5f, music.pitch);
        Find<MusicPlayer>("MusicPlayer").Stop();
        Assert.False(music.isPlaying);

        // A silent player is taken over by the title's copy.
        Load(1);
        // The title scene switches the stopped player back to its own clip and starts it again.
        Assert.Equal("title", music.clip.name);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void SignInShowsItsPanelsTogglesAndIgnoresRepeats()
    {
        Load(2);
        GooglePlayAuth auth = Find<GooglePlayAuth>("GooglePlayAuth");
        // With sign-in allowed, loading scene 2 signs in on its own, showing the auth panel and a
        // green icon.
        Assert.True(auth.Authenticated);
        Assert.True(auth.authPanel.activeSelf);
        Assert.False(auth.connectPanel.activeSelf);
        Assert.Equal(Color.green, auth.statusIcon.color);

        auth.Authenticate();
        // A second Authenticate while signed in only logs a warning.
        Assert.Contains("Warning: Ignoring repeated call to Authenticate().", Engine.log);

        // OnSignIn toggles: signed in, it signs out and shows the connect panel; called again, it
        // signs back in.
        auth.OnSignIn();
        Assert.False(auth.Authenticated);
        Assert.True(auth.connectPanel.activeSelf);
        Assert.False(auth.authPanel.activeSelf);
        auth.OnSignIn();
        Assert.True(auth.Authenticated);

        Social.ReportScore(500, GPGSIds.leaderboard_second_leaderboard, success => { });
        Social.ReportProgress(GPGSIds.achievement_10_coins, 100, success => { });
        auth.ShowLeaderboard();
        auth.ShowAchievements();
        // The reported score and progress show up in the log when the UIs are opened, under the
        // ids the GPGSIds constants resolve to.
        Assert.Contains("Leaderboard LEADERBOARD_SECOND_ID: 500", Engine.log);
        Assert.Contains("Achievement ACHIEVEMENT_10_COINS_ID: 100%", Engine.log);
    }

    [Fact]
    public void AFailedSignInShowsTheConnectPanel()
    {
        // Set before loading, so the automatic sign-in on load fails and the red icon and connect
        // panel show.
        PlayGamesPlatform.refuseSignIn = true;
        Load(2);
        GooglePlayAuth auth = Find<GooglePlayAuth>("GooglePlayAuth");
        Assert.False(auth.Authenticated);
        Assert.True(auth.connectPanel.activeSelf);
        Assert.False(auth.authPanel.activeSelf);
        Assert.Equal(Color.red, auth.statusIcon.color);
    }
}
