using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the start does: the example's scenes on the engine stand-in, from an empty
/// player and an empty save folder.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        Engine.Reset();
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
        GooglePlayGames.PlayGamesPlatform.refuseSignIn = false;
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Random.InitState(1);
        Scenes.Register();
    }

    protected static void Load(int scene)
    {
        Engine.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>
    /// The title (and its DataManager and music) with the mode, then the game scene.
    /// </summary>
    protected static void StartRun(int mode, int ship = 0)
    {
        Load(1);
        DataManager.instance.NewMode(mode);
        DataManager.instance.NewShip(ship);
        Load(6);
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static void NoErrors() => Assert.DoesNotContain(Engine.log, l => l.Contains("Exception"));
}
