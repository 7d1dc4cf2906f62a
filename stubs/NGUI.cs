// Stand-in for the NGUI plug-in: the widgets, buttons, event delegates and tweens the game's screens
// are built of. Nothing is drawn; a widget keeps its text, colour and alpha, a button runs its
// delegates when the host sends it OnClick, and a tween moves its value on unscaled time.
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public enum AnchorUpdate { OnEnable, OnUpdate }
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;
    public virtual float alpha { get; set; } = 1;

    public void Update() { }

    /// <summary>
    /// Does nothing in this stub, unlike NGUI, which anchors the rect's sides to the target object.
    /// </summary>
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top) { }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth, width = 100, height = 100;
    public override float alpha { get { return color.a; } set { color.a = value; } }
    public Vector2 localSize { get { return new Vector2(width, height); } }
}

public class UILabel : UIWidget
{
    public enum Modifier { None, ToUppercase }
    public enum Effect { None, Outline }
    public string text = "";
    public int overflowWidth, maxLineCount, fontSize = 16;
    public UIFont bitmapFont;
    public Modifier modifier;
    public Effect effectStyle;
    public Color effectColor = Color.black;
    public Vector2 effectDistance = new Vector2(1, 1);
}

public class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing, Horizontally, Vertically, Both }
    public Flip flip;
}

public class UISprite : UIBasicSprite { }

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public class UIPanel : UIRect { }

public class UIProgressBar : MonoBehaviour
{
    /// <summary>
    /// Any float is kept here, unlike NGUI, which clamps the value to the range 0 to 1 and redraws
    /// the bar.
    /// </summary>
    public float value;
}

public class UIFont : MonoBehaviour { }

public class UIRoot : MonoBehaviour { }

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public Color defaultColor = Color.white;
    bool interactable = true;

    /// <summary>
    /// A plain flag here, unlike NGUI, where isEnabled reads and sets the enabled state of the
    /// button's collider.
    /// </summary>
    public bool isEnabled { get { return enabled && interactable; } set { interactable = value; } }

    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;
    readonly MonoBehaviour target;
    readonly string methodName;

    public EventDelegate(Callback call) { callback = call; }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        if (callback != null) callback();
        else if (target) target.GetType().GetMethod(methodName).Invoke(target, null);
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var d in list.ToArray()) d.Execute();
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float delay, duration;
    float elapsed;

    protected abstract void Sample(float factor);

    public void PlayForward() { elapsed = 0; enabled = true; }

    void Update()
    {
        elapsed += Time.unscaledDeltaTime;
        float t = elapsed - delay;
        if (t < 0) return;
        Sample(duration > 0 ? Mathf.Clamp01(t / duration) : 1);
        if (t >= duration) enabled = false;
    }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        var tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.duration = duration;
        tween.delay = 0;
        tween.PlayForward();
        return tween;
    }
}

public class TweenAlpha : UITweener
{
    public float from, to;

    protected override void Sample(float factor)
    {
        var rect = GetComponent<UIRect>();
        if (rect) rect.alpha = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        var rect = go.GetComponent<UIRect>();
        var tween = Begin<TweenAlpha>(go, duration);
        tween.from = rect ? rect.alpha : 1;
        tween.to = alpha;
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    public bool worldSpace;

    protected override void Sample(float factor)
    {
        Vector3 p = Vector3.Lerp(from, to, factor);
        if (worldSpace) transform.position = p; else transform.localPosition = p;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace = false)
    {
        var tween = Begin<TweenPosition>(go, duration);
        tween.worldSpace = worldSpace;
        tween.from = worldSpace ? go.transform.position : go.transform.localPosition;
        tween.to = pos;
        return tween;
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        go.name = prefab.name;
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }
}
