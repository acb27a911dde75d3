// Stand-in for NGUI (global namespace): widgets, panels, tweens, the event listener, scroll and wrap content, NGUITools. No rendering; written from the project's callers.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;

    public float alpha
    {
        get => color.a;
        set => color.a = value;
    }

    /// <summary>
    /// SetDirty and MakePixelPerfect are empty here, so nothing is rebuilt, resized or snapped; in
    /// NGUI they mark the widget's geometry for rebuild and snap it to whole pixels.
    /// </summary>
    public void SetDirty()
    {
    }

    public void MakePixelPerfect()
    {
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public float fillAmount = 1f;
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;

    public void SetDirty()
    {
    }
}

public class UIAnchor : MonoBehaviour
{
}

// A vertical list: a drag moves the panel, and the wrap content under it re-sorts its rows.
public class UIScrollView : MonoBehaviour
{
    public void Drag(Vector2 delta)
    {
        transform.localPosition += new Vector3(0, delta.y, 0);
        foreach (UIWrapContent wrap in GetComponentsInChildren<UIWrapContent>())
        {
            wrap.SortBasedOnScrollMovement();
        }
    }
}

// Moves the panel to the target at once.
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength;

    /// <summary>
    /// Strength is only stored and never read; NGUI's SpringPanel instead eases toward the target
    /// over frames at that strength.
    /// </summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        go.transform.localPosition = pos;
        return sp;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener l = go.GetComponent<UIEventListener>();
        if (l == null)
        {
            l = go.AddComponent<UIEventListener>();
        }
        return l;
    }
}

// Runs on unscaled time while enabled; a Once tween turns itself off at its end.
public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    public Style style = Style.Once;
    public float duration = 1f;
    public float delay;
    public int tweenGroup;
    float factor;
    float direction = 1f;
    float wait;
    bool started;

    void Update()
    {
        float dt = Time.unscaledDeltaTime;
        if (!started)
        {
            started = true;
            wait = delay;
        }
        if (wait > 0)
        {
            wait -= dt;
            return;
        }
        factor += (duration > 0 ? dt / duration : 1f) * direction;
        if (style == Style.Loop)
        {
            factor = Mathf.Repeat(factor, 1f);
        }
        else if (style == Style.PingPong && (factor > 1 || factor < 0))
        {
            factor = factor > 1 ? 2 - factor : -factor;
            direction = -direction;
        }
        if (style == Style.Once && (direction > 0 ? factor >= 1 : factor <= 0))
        {
            factor = Mathf.Clamp01(factor);
            Sample(factor, true);
            enabled = false;
        }
        else
        {
            Sample(factor, false);
        }
    }

    public void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        if (!enabled)
        {
            started = false;
            enabled = true;
        }
    }

    public void PlayForward() => Play(true);
    public void PlayReverse() => Play(false);

    public void ResetToBeginning()
    {
        started = false;
        factor = direction < 0 ? 1f : 0f;
        Sample(factor, false);
    }

    public void Sample(float factor, bool isFinished) => OnUpdate(factor, isFinished);

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished) =>
        transform.localPosition = Vector3.LerpUnclamped(from, to, factor);
}

// Rows count 0, -1, -2 ... downward; the panel's y offset says which row the first child shows.
public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public OnInitializeItem onInitializeItem;
    public int itemSize = 110;
    public int minIndex;
    public int maxIndex;

    /// <summary>
    /// Each call re-places every child and calls onInitializeItem for every child in range, whereas
    /// NGUI re-initializes only the items that wrap around.
    /// </summary>
    public void SortBasedOnScrollMovement()
    {
        int n = transform.childCount;
        float offset = transform.parent != null ? transform.parent.localPosition.y : 0;
        int first = Mathf.FloorToInt(offset / itemSize);
        bool bounded = minIndex < maxIndex;
        if (bounded)
        {
            first = Mathf.Max(-maxIndex, Mathf.Min(first, -minIndex - n + 1));
        }
        for (int i = 0; i < n; i++)
        {
            Transform t = transform.GetChild(i);
            int realIndex = -first - i;
            t.localPosition = new Vector3(0, realIndex * itemSize, 0);
            if (onInitializeItem != null && (!bounded || (realIndex >= minIndex && realIndex <= maxIndex)))
            {
                onInitializeItem(t.gameObject, i, realIndex);
            }
        }
    }
}

public static class NGUITools
{
    public static void SetChildLayer(Transform t, int layer)
    {
        foreach (Transform child in t)
        {
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }

    public static void SetChildLayerOnlyMeshRender(Transform t, int layer)
    {
        foreach (Transform child in t)
        {
            if (child.GetComponent<MeshRenderer>() != null)
            {
                child.gameObject.layer = layer;
            }
            SetChildLayerOnlyMeshRender(child, layer);
        }
    }
}
