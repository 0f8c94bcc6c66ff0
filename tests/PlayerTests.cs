/*
 * Checks what the player sees and controls during a run started through Play.StartRun: pausing
 * with Escape, focus loss and the Home and Menu keys, the tutorial whose progress DataManager
 * stores between runs, the rising score texts and camera shake, and the ship's spinning shield.
 * Pausing is read from Time.timeScale and the MusicPlayer's volume and pitch, which drop to zero
 * together and are restored on resume.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : Play
{
    [Fact]
    public void EscapeWhilePlayingClosesThePanelAndPausesThenResumes()
    {
        StartRun(0);
        // The help panel is captured before pausing, since Find no longer sees it once it is
        // inactive.
        GameObject help = GameObject.Find("HelpPanel");
        Input.PressKey(KeyCode.Escape);
        Engine.Run(0.1f);
        GameObject modal = GameObject.Find("PauseModal");
        Assert.False(help.activeSelf);
        Assert.NotNull(modal);
        // A pause sets the time scale to zero and silences the music through both volume and
        // pitch.
        Assert.Equal(0, Time.timeScale);
        AudioSource music = Find<AudioSource>("MusicPlayer");
        Assert.Equal(0, music.volume);
        Assert.Equal(0, music.pitch);

        Input.PressKey(KeyCode.Escape);
        Engine.Run(0.1f);
        Assert.False(modal.activeSelf);
        // Resuming restores LevelManager.currentTimeScale rather than a fixed 1.
        Assert.Equal(LevelManager.currentTimeScale, Time.timeScale);
        Assert.Equal(1, music.volume);
        Assert.Equal(1, music.pitch);
    }

    [Fact]
    public void FocusLossHomeAndMenuPauseOnlyWhilePlaying()
    {
        Load(1);
        Engine.Broadcast("OnApplicationFocus", false);
        Engine.Frame();
        // On the title a focus loss changes nothing; only a run pauses.
        Assert.Equal(1, Time.timeScale);

        StartRun(0);
        Engine.Broadcast("OnApplicationFocus", false);
        Engine.Frame();
        Assert.Equal(0, Time.timeScale);
        // Held for two frames, Menu resumes once.
        Input.PressKey(KeyCode.Menu, 2);
        Engine.Run(0.1f);
        Assert.Equal(1, Time.timeScale);
        Input.PressKey(KeyCode.Home);
        // Home pauses the running game again.
        Engine.Run(0.1f);
        Assert.Equal(0, Time.timeScale);
        Engine.Broadcast("OnApplicationPause", true);
        // A further OnApplicationPause while paused still leaves the modal up.
        Assert.True(GameObject.Find("PauseModal"));
    }

    [Fact]
    public void TheTutorialStepsAdvanceInOrderWithFadedMessages()
    {
        StartRun(0);
        Text text = Find<Text>("Tutorial");
        Engine.Run(2.5f);
        Assert.Equal("Tap to shoot", text.text);
        // At 2.5 seconds the first message is still fading in, and it is fully opaque by 4.
        Assert.True(text.color.a < 1);
        Engine.Run(1.5f);
        Assert.Equal(1, text.color.a);

        // A swipe before the tap doesn't advance the tutorial: its steps must come in order.
        Swipe(0, 200);
        Assert.Equal("Tap to shoot", text.text);
        Tap(Vector3.zero);
        Assert.Equal("Swipe up to go out", text.text);
        Swipe(0, 200);
        Engine.Run(1);
        Assert.Equal("Swipe down to go in", text.text);
        Swipe(0, -200);
        Assert.Equal("Swipe sideways to turn", text.text);
        Swipe(200, 0);
        Assert.Equal("", text.text);
        // The sideways swipe clears the text and stores step 1.
        Assert.Equal(1, DataManager.instance.TutorialStep());

        // An asteroid strikes the ship, and the next run in mode 1 waits for a bomb pickup to show
        // the next message.
        OnShip('B', 'B');
        Engine.Run(1);
        StartRun(1);
        Engine.Run(2.5f);
        OnShip('I', 'B');
        Assert.Equal("Launch the bomb", Shown("Tutorial"));
        Ship.GetComponent<ShipController>().LaunchBomb();
        Assert.Equal("", Shown("Tutorial"));
        // Launching the bomb clears the message and stores step 2.
        Assert.Equal(2, DataManager.instance.TutorialStep());

        StartRun(1);
        Engine.Run(3);
        // With step 2 stored, a third run's tutorial stays inactive.
        Assert.False(Find<TutorialManager>("LevelManager").active);
    }

    [Fact]
    public void KillsRiseAsTextDeathsShakeTheCameraAndTheShieldSpinsAndReverses()
    {
        StartRun(1);
        Engine.Frame();
        OnShip('I', 'S');
        Transform shield = Ship.transform.FindChild("Shield");
        Engine.Frame();
        // After a frame the picked-up shield has turned away from the identity rotation.
        Assert.NotEqual(Quaternion.identity, shield.rotation);
        Swipe(-200, 0);
        // A leftward swipe reverses the shield's spin to -90.
        Assert.Equal(-90, shield.GetComponent<ShieldScript>().rotVel);

        OnShip('B', 'B');
        // The asteroid that meets the shielded ship is destroyed and leaves exactly one rising
        // text, worth 30.
        RisingText rising = Object.FindObjectsOfType<RisingText>().Single();
        Assert.Equal("+30", rising.GetComponent<TextMesh>().text);
        float y = rising.transform.position.y;
        Engine.Run(0.5f);
        Assert.True(rising.transform.position.y > y);
        // It fades over the second that GameManager gives it.
        Engine.Run(0.6f);
        // Destroyed after about 1.1 seconds, the text converts to false.
        Assert.False(rising);

        OnShip('B', 'B');
        Engine.Frame();
        // The next asteroid has no shield to meet, and the camera leaves its rest position at (0,
        // 0, -10).
        Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);
    }
}
