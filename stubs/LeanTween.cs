// Small working replacement of LeanTween: alpha fades of a UI Text, run by a hidden object's Update.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    internal Graphic graphic;
    internal float from, to, time, delay, passed;
    internal bool useEstimatedTime, running;

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    // Estimated time is unscaled, so the fade goes on while the game is paused
    public LTDescr setUseEstimatedTime(bool useEstimatedTime)
    {
        this.useEstimatedTime = useEstimatedTime;
        return this;
    }

    // True when the fade is over
    internal bool Step()
    {
        float dt = useEstimatedTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if ((delay -= dt) > 0) return false;
        if (!running) from = graphic.color.a;
        running = true;
        passed += dt;
        Color c = graphic.color;
        c.a = passed >= time ? to : from + (to - from) * passed / time;
        graphic.color = c;
        return passed >= time;
    }
}

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr alpha(RectTransform rectTransform, float to, float time)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("~LeanTween");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
        }
        LTDescr tween = new LTDescr { graphic = rectTransform.GetComponent<Text>(), to = to, time = time };
        runner.tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        tweens.RemoveAll(t => t.Step());
    }
}
