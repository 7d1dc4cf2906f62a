// Stand-in for the LeanTween plug-in: moveY, moveLocalY, move along a spline and color, with ease
// and ping-pong looping. A tween runs on scaled time from a hidden object that outlives scene loads.
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInOutSine }

public class LTSpline
{
    readonly Vector3[] points;
    public LTSpline(Vector3[] points) { this.points = points; }

    /// <summary>
    /// Joins the points with straight lines and passes through every one of them, whereas
    /// LeanTween's own LTSpline draws a smooth curve and uses the first and last points as control
    /// points it does not pass through.
    /// </summary>
    public Vector3 Point(float t)
    {
        if (points.Length == 1) return points[0];
        float f = Mathf.Clamp01(t) * (points.Length - 1);
        int i = System.Math.Max(0, System.Math.Min((int)f, points.Length - 2));
        return Vector3.Lerp(points[i], points[i + 1], f - i);
    }
}

public class LTDescr
{
    internal GameObject target;
    internal float time, elapsed;
    internal System.Action<float> apply;
    internal LeanTweenType ease;
    internal bool pingPong;
    public float delay;

    public LTDescr setEase(LeanTweenType type) { ease = type; return this; }
    public LTDescr setLoopPingPong() { pingPong = true; return this; }

    internal bool Step(float dt)
    {
        if (!target) return false;
        elapsed += dt;
        float t = elapsed - delay;
        if (t < 0) return true;
        float lap = time > 0 ? t / time : 1;
        float f = pingPong ? ((int)lap % 2 == 0 ? lap % 1 : 1 - lap % 1) : Mathf.Clamp01(lap);
        if (ease == LeanTweenType.easeInOutSine) f = -(Mathf.Cos(Mathf.PI * f) - 1) / 2;
        apply(f);
        return pingPong || lap < 1;
    }
}

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    readonly List<LTDescr> tweens = new List<LTDescr>();

    void Update()
    {
        tweens.RemoveAll(d => !d.Step(Time.deltaTime));
    }

    static LTDescr Add(GameObject go, float time, System.Action<float> apply)
    {
        if (!runner)
        {
            runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
            DontDestroyOnLoad(runner.gameObject);
        }
        var d = new LTDescr { target = go, time = time, apply = apply };
        runner.tweens.Add(d);
        return d;
    }

    public static LTDescr moveY(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        float from = t.position.y;
        return Add(go, time, f => t.position = new Vector3(t.position.x, Mathf.Lerp(from, to, f), t.position.z));
    }

    public static LTDescr moveLocalY(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        float from = t.localPosition.y;
        return Add(go, time, f => t.localPosition = new Vector3(t.localPosition.x, Mathf.Lerp(from, to, f), t.localPosition.z));
    }

    public static LTDescr move(GameObject go, LTSpline spline, float time)
    {
        return Add(go, time, f => go.transform.position = spline.Point(f));
    }

    public static LTDescr color(GameObject go, Color to, float time)
    {
        var r = go.GetComponent<Renderer>();
        Color from = r ? r.material.color : Color.white;
        return Add(go, time, f => { if (r) r.material.color = Color.Lerp(from, to, f); });
    }
}
