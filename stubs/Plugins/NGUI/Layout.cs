// Working replacement of the NGUI UI package, written for this project from its callers: not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its active children out in cells: along x (Horizontal) or down y (Vertical), a new line every maxPerLine.</summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;
    public bool hideInactive = true;
    public bool repositionNow;

    void Start() { Reposition(); }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    /// <summary>Makes the object a child of the grid (keeping its world place) and lays the grid out again.</summary>
    public void AddChild(Transform child)
    {
        if (child == null) return;
        child.parent = transform;
        Reposition();
    }

    public List<Transform> GetChildList()
    {
        var children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) children.Add(t);
        }
        return children;
    }

    public void Reposition()
    {
        repositionNow = false;
        List<Transform> children = GetChildList();
        for (int i = 0; i < children.Count; i++)
        {
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            Vector3 pos = children[i].localPosition;
            if (arrangement == Arrangement.Horizontal) { pos.x = along * cellWidth; pos.y = -line * cellHeight; }
            else { pos.x = line * cellWidth; pos.y = -along * cellHeight; }
            children[i].localPosition = pos;
        }
    }
}

/// <summary>A scrolled area: dragging moves this object; its content is the widgets below it.</summary>
public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onDragStarted;
    public OnDragNotification onDragFinished;

    private bool hasStart;
    private Vector3 startPosition;
    private bool dragging;

    void Awake() { Remember(); }

    private void Remember()
    {
        if (hasStart) return;
        hasStart = true;
        startPosition = transform.localPosition;
    }

    /// <summary>The box around its widgets, in its own space.</summary>
    public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform); } }

    public bool isDragging { get { return dragging; } }

    /// <summary>Scrolls back to where it started, stopping any spring.</summary>
    public void ResetPosition()
    {
        Remember();
        SpringPanel spring = GetComponent<SpringPanel>();
        if (spring != null) spring.enabled = false;
        transform.localPosition = startPosition;
    }

    /// <summary>A press on the content: starts (true) or ends (false) a drag.</summary>
    public void Press(bool pressed)
    {
        if (pressed == dragging) return;
        dragging = pressed;
        if (pressed) { if (onDragStarted != null) onDragStarted(); }
        else if (onDragFinished != null) onDragFinished();
    }

    /// <summary>Moves the content by delta during a drag (one is started if none is).</summary>
    public void Drag(Vector2 delta)
    {
        Remember();
        Press(true);
        transform.localPosition = transform.localPosition + (Vector3)delta;
    }
}

/// <summary>Passes drags on its object to a scroll view.</summary>
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    void OnPress(bool pressed) { if (isActiveAndEnabled && scrollView != null) scrollView.Press(pressed); }
    void OnDrag(Vector2 delta) { if (isActiveAndEnabled && scrollView != null) scrollView.Drag(delta); }
}

/// <summary>A bar filled from 0 to 1.</summary>
public class UIProgressBar : MonoBehaviour
{
    [SerializeField] private float mValue = 1f;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIProgressBar { }

/// <summary>Stretches its widget to the screen; nothing is drawn, so it only keeps its settings.</summary>
public class UIStretch : MonoBehaviour
{
    public bool runOnlyOnce;
}

/// <summary>Moves its object's local position toward a target, quickly at first and slower as it nears.</summary>
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    void Update()
    {
        float t = 1f - Mathf.Exp(-strength * Time.deltaTime);
        Vector3 pos = Vector3.LerpUnclamped(transform.localPosition, target, t);
        if ((pos - target).sqrMagnitude < 0.0001f)
        {
            pos = target;
            enabled = false;
        }
        transform.localPosition = pos;
        if (!enabled && onFinished != null) onFinished();
    }

    /// <summary>Starts (or redirects) the spring of the object toward pos, and returns it.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}
