using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the start does: the example's scenes on the engine stand-in, from an empty
/// player, signed out, with an empty save folder.
/// </summary>
public abstract class Play : System.IDisposable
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

    protected static int Scene => SceneManager.GetActiveScene().buildIndex;

    protected static void Load(int scene)
    {
        Engine.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>
    /// The title (for its DataManager and music), the choices, then the game scene.
    /// </summary>
    protected static void StartRun(int mode, int ship = 0)
    {
        Load(1);
        DataManager.instance.NewMode(mode);
        DataManager.instance.NewShip(ship);
        Load(6);
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static string Shown(string name) => Find<Text>(name).text;

    protected static GameObject Ship => GameObject.Find("Ship");

    protected static void Tap(Vector3 point) => Drag(point, point);

    protected static void Swipe(float x, float y)
    {
        Vector3 middle = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Drag(middle, middle + new Vector3(x, y, 0));
    }

    static void Drag(Vector3 from, Vector3 to)
    {
        Input.Press(from);
        Engine.Frame();
        Input.Release(to);
        Engine.Frame();
    }

    /// <summary>
    /// Taps at the target until it is down, for at most ten seconds.
    /// </summary>
    protected static void ShootDown(GameObject target)
    {
        for (int i = 0; i < 50 && target.activeSelf; i++)
        {
            Tap(Camera.main.WorldToScreenPoint(target.transform.position));
            Engine.Run(0.2f);
        }
    }

    /// <summary>
    /// The first asteroid or enemy of that kind in the play plane.
    /// </summary>
    protected static GameObject Obstacle(char type) => Object.FindObjectsOfType<DestructibleObject>()
        .First(d => d.type == type && d.transform.position.z < 0.1f).gameObject;

    /// <summary>
    /// Puts a pool's object where the ship is, for the next frame's contacts.
    /// </summary>
    protected static GameObject OnShip(char type, char subtype)
    {
        GameObject obj = PoolManager.Instance.Spawn(type, subtype);
        obj.transform.position = Ship.transform.position;
        Engine.Frame();
        return obj;
    }

    // No script threw along the way.
    public void Dispose() => Assert.DoesNotContain(Engine.log, l => l.Contains("Exception"));
}
