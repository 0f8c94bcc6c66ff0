// The start: does the Unity player's part on the engine stand-in. It registers the scenes, loads the
// opening and plays the commands typed on standard input, one a line, until the input ends.
// The save goes to the folder of the first argument, else of STARLOOP_SAVE, else the temp folder.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Application.persistentDataPath = args.FirstOrDefault() ?? Environment.GetEnvironmentVariable("STARLOOP_SAVE") ?? Application.persistentDataPath;
Directory.CreateDirectory(Application.persistentDataPath);
Scenes.Register();
Engine.LoadScene(0);

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (word.Length == 0 || word[0].StartsWith("#")) continue;
    Console.WriteLine("> " + line);
    switch (word[0])
    {
        case "wait":
            Engine.Run(float.Parse(word[1]));
            break;
        case "tap":
            Vector3 point = new Vector3(float.Parse(word[1]), float.Parse(word[2]), 0);
            Drag(point, point);
            break;
        case "swipe":
            Vector3 middle = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            Vector3 way = word[1] == "up" ? Vector3.up : word[1] == "down" ? -1 * Vector3.up : new Vector3(word[1] == "left" ? -1 : 1, 0, 0);
            Drag(middle, middle + way * 200);
            break;
        case "key":
            Input.PressKey(Enum.Parse<KeyCode>(word[1], true));
            Engine.Frame();
            break;
        case "click":
            Click(word[1], word[2], word.Skip(3).ToArray());
            Engine.Frame();
            break;
        case "focus":
            Engine.Broadcast("OnApplicationFocus", bool.Parse(word[1]));
            break;
        case "pause":
            Engine.Broadcast("OnApplicationPause", bool.Parse(word[1]));
            break;
        case "screen":
            Show();
            break;
        default:
            Console.WriteLine("commands: wait SECONDS, tap X Y, swipe up|down|left|right, key NAME, click OBJECT METHOD [NUMBER], focus true|false, pause true|false, screen");
            break;
    }
}

// The pointer goes down at one point and up at the other, a frame each
static void Drag(Vector3 from, Vector3 to)
{
    Input.Press(from);
    Engine.Frame();
    Input.Release(to);
    Engine.Frame();
}

// What a UI button does: calls a public method of a component on the named object
static void Click(string objectName, string methodName, string[] values)
{
    GameObject target = GameObject.Find(objectName);
    foreach (MonoBehaviour component in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(c => c.gameObject == target))
    {
        MethodInfo method = component.GetType().GetMethod(methodName);
        if (method == null) continue;
        method.Invoke(component, method.GetParameters().Select((p, i) => Convert.ChangeType(values[i], p.ParameterType)).ToArray());
        return;
    }
    Console.WriteLine("nothing to click: " + objectName + " " + methodName);
}

// What a player sees: the scene, the texts shown, and each object that can be hit, at its screen point
static void Show()
{
    Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex);
    foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        if (text.enabled && text.text != "") Console.WriteLine("  " + text.name + ": " + text.text);
    foreach (Collider collider in UnityEngine.Object.FindObjectsOfType<Collider>())
    {
        if (!collider.enabled) continue;
        Vector3 p = Camera.main.WorldToScreenPoint(collider.transform.position);
        string depth = collider.transform.position.z > 1 ? " (coming in)" : "";
        Console.WriteLine($"  {collider.name} at {p.x:F0} {p.y:F0}{depth}");
    }
}
