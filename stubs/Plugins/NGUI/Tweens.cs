// Working replacement of the NGUI UI package, written for this project from its callers: not NGUI's code.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Moves a value from its start (factor 0) to its end (factor 1) over duration seconds, after a delay.
/// The delay counts from when it is enabled or reset. While playing the component is enabled; on reaching the end it disables itself and runs onFinished.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float factor;
    private bool forward = true;
    private bool timerSet;
    private float startTime;

    /// <summary>Where the tween is, from 0 (start) to 1 (end).</summary>
    public float tweenFactor { get { return factor; } set { factor = Mathf.Clamp01(value); } }

    /// <summary>The value at factor f (0..1) is written to the target.</summary>
    protected abstract void OnUpdate(float f);

    private void RestartDelay()
    {
        timerSet = true;
        startTime = Time.time + delay;
    }

    /// <summary>The delay counts from when the tween is enabled (or reset).</summary>
    void OnEnable() { RestartDelay(); }

    void Update()
    {
        if (!timerSet) RestartDelay();
        if (Time.time + 0.00001f < startTime) return;
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        factor = Mathf.Clamp01(factor + (forward ? step : -step));
        OnUpdate(factor);
        if (forward ? factor < 1f : factor > 0f) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    /// <summary>Sets the direction and plays from the current factor.</summary>
    public void Play(bool playForward)
    {
        forward = playForward;
        enabled = true;
    }

    /// <summary>Back to the start of the current direction (factor 0 forward, 1 in reverse), applied, and the delay starts again.</summary>
    public void ResetToBeginning()
    {
        factor = forward ? 0f : 1f;
        OnUpdate(factor);
        RestartDelay();
    }

    /// <summary>Replaces the onFinished callbacks with this one; null clears them.</summary>
    public void SetOnFinished(EventDelegate.Callback callback) { EventDelegate.Set(onFinished, callback); }

}

/// <summary>Fades the UIWidget, else the UIPanel, of its object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    private float ownAlpha = 1f;

    public float value
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) return w.alpha;
            UIPanel p = GetComponent<UIPanel>();
            return p != null ? p.alpha : ownAlpha;
        }
        set
        {
            UIWidget w = GetComponent<UIWidget>();
            UIPanel p = w == null ? GetComponent<UIPanel>() : null;
            if (w != null) w.alpha = value;
            else if (p != null) p.alpha = value;
            else ownAlpha = value;
        }
    }

    protected override void OnUpdate(float f) { value = Mathf.Lerp(from, to, f); }
}

/// <summary>Moves its object's local position.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

    protected override void OnUpdate(float f) { value = Vector3.Lerp(from, to, f); }
}

/// <summary>Moves an offset (a Vector2 it holds).</summary>
public class TweenOffset : UITweener
{
    public Vector2 from;
    public Vector2 to;
    public Vector2 value;

    protected override void OnUpdate(float f) { value = Vector2.Lerp(from, to, f); }
}
