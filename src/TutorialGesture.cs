/*
 * Base for tutorial gesture components that runs simple time-based tweens on NGUI widgets and
 * transforms. Callers queue work with ScaleWidget, FadeWidget, MoveTransform or
 * MoveTransformToTransform. Each of these keeps at most one entry per widget or transform in its
 * own list, and a second call for the same object restarts that entry with the new values. Update
 * advances the four lists in a fixed order every frame, removes finished entries and then runs
 * their callbacks. Awake creates the lists, so subclasses that override Awake or Update need to
 * call the base version.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class TutorialGesture : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// These flags are exposed through IsOnScreen and IsOnFadeOut; nothing in this class changes
    /// them.
    /// </summary>
    private bool isOnScreen;
    private bool isOnFadeOut;

    public Action OnFinishedPlay;
    public Action OutsideOnFadeOutFinished;

    /// <summary>
    /// Pending tweens, one list per kind; each list holds at most one entry per widget or
    /// transform, matched by reference in the IndexOn methods.
    /// </summary>
    private List<ScaleTextureData> ScaleList;
    private List<FadeWidgetData> FadeList;
    private List<MoveTransfomData> MoveList;
    private List<MoveTransfomToTransformData> MoveToTransformList;

    /// <summary>
    /// Per-widget scale state; currentTime counts seconds since the tween started or restarted and
    /// is divided by duration to get progress.
    /// </summary>
    private class ScaleTextureData
    {
        public UIWidget widget;
        public Vector2 startSize;
        public Vector2 endSize;
        public float currentTime = 0.0f;
        public float duration;
        public Action onFinishDelegate;
    }
    
    private class FadeWidgetData
    {
        public UIWidget widget;
        public float startAlpha;
        public float endAlpha;
        public float currentTime = 0.0f;
        public float duration;
        public Action onFinishDelegate;
    }

    private class MoveTransfomData
    {
        public Transform moveTransform;
        public Vector3 startPosition;
        public Vector3 endPosition;
        public float currentTime = 0.0f;
        public float duration;
        public Action onFinishDelegate;
    }

    /// <summary>
    /// Has a speed instead of a duration: the entry ends when moveTransform reaches target, however
    /// long that takes.
    /// </summary>
    private class MoveTransfomToTransformData
    {
        public Transform moveTransform;
        public Transform target;
        public float speed;
        public Action onFinishDelegate;
    }
    #endregion

    #region Methods
    public bool IsOnFadeOut
    {
        get { return isOnFadeOut; }
        set { isOnFadeOut = value; }
    }

    public bool IsOnScreen
    {
        get { return isOnScreen; }
        set { isOnScreen = value; }
    }

    /// <summary>
    /// Creates the four lists; the queue and update methods use them directly, so this must run
    /// before any tween is started.
    /// </summary>
    protected virtual void Awake()
    {
        ScaleList = new List<ScaleTextureData>();
        FadeList = new List<FadeWidgetData>();
        MoveList = new List<MoveTransfomData>();
        MoveToTransformList = new List<MoveTransfomToTransformData>();
    }

    /// <summary>
    /// Scale runs before fade, move and move-to-transform, so a callback fired by one kind can
    /// queue a later kind that still advances in this frame.
    /// </summary>
    protected virtual void Update()
    {
        UpdateScaleWidget();
        UpdateFadeWidget();
        UpdateMoveObject();
        UpdateMoveObjectToTransform();
    }

    private void UpdateScaleWidget()
    {
        for(int i = 0; i < ScaleList.Count; i++)
        {
            ScaleList[i].currentTime += Time.deltaTime;
            // Lerp clamps progress to 0..1, so the last frame lands exactly on endSize: with
            // duration 0.5 and 0.2 s frames, progress is 0.4, then 0.8, then 1.2, which becomes 1.
            // A zero duration finishes on the first update.
            Vector2 newSize = Vector2.Lerp(ScaleList[i].startSize, ScaleList[i].endSize, ScaleList[i].currentTime / ScaleList[i].duration);
            // Sizes are truncated to whole pixels, so 99.7 becomes 99.
            ScaleList[i].widget.SetDimensions((int)newSize.x, (int)newSize.y);

            // The callback is copied out before the entry is removed and is called only after i
            // steps back. If the callback starts a new scale on the same widget, that widget gets
            // a fresh entry, which is appended and advanced once more in this same frame.
            if (ScaleList[i].currentTime >= ScaleList[i].duration)
            {
                Action onFinish = null;

                ScaleList[i].currentTime = 0.0f;
                if (ScaleList[i].onFinishDelegate != null) onFinish = ScaleList[i].onFinishDelegate;
                // Removing at i shifts the next entry into slot i, so the loop steps back to
                // reach it this frame.
                ScaleList.Remove(ScaleList[i]);
                i--;
                
                if (onFinish != null)onFinish();
            }
        }
    }

    /// <summary>
    /// Starting a tween on a widget that already has one overwrites that entry in place and resets
    /// currentTime to 0. Progress restarts from startSize rather than from the current size, and
    /// the old onFinishDelegate is replaced and never runs.
    /// </summary>
    public void ScaleWidget(UIWidget widget, Vector2 startSize, Vector2 endSize, float duration, Action onFinishDelegate)
    {
        int index = IndexOnScaleList(widget);
        if(index < 0)
        {
            ScaleTextureData data = new ScaleTextureData();
            data.widget = widget;
            data.startSize = startSize;
            data.endSize = endSize;
            data.currentTime = 0.0f;
            data.duration = duration;
            data.onFinishDelegate = onFinishDelegate;

            ScaleList.Add(data);
        }
        else
        {
            ScaleList[index].widget = widget;
            ScaleList[index].startSize = startSize;
            ScaleList[index].endSize = endSize;
            ScaleList[index].currentTime = 0.0f;
            ScaleList[index].duration = duration;
            ScaleList[index].onFinishDelegate = onFinishDelegate;
        }
    }

    /// <summary>
    /// Drops the entry without calling its onFinishDelegate and leaves the widget at the size it
    /// last received.
    /// </summary>
    public void StopScaleWidget(UIWidget widget)
    {
        int index = IndexOnScaleList(widget);
        if(index > -1)
        {
            ScaleList.Remove(ScaleList[index]);
        }
    }

    /// <summary>
    /// Linear scan by reference; returns -1 when the widget has no entry, which callers test with
    /// &lt; 0 or &gt; -1.
    /// </summary>
    public int IndexOnScaleList(UIWidget widgetToCompare)
    {
        for(int i = 0; i < ScaleList.Count; i++)
        {
            if (ScaleList[i].widget == widgetToCompare) return i;
        }
        return -1;
    }



    private void UpdateFadeWidget()
    {
        for(int i = 0; i < FadeList.Count; i++)
        {
            FadeList[i].currentTime += Time.deltaTime;
            // Same timing as scaling: a fade from 1 to 0 over 0.5 s reads 0.5 after 0.25 s and
            // lands on 0 at the end.
            float newAlpha = Mathf.Lerp(FadeList[i].startAlpha, FadeList[i].endAlpha, FadeList[i].currentTime/FadeList[i].duration);
            FadeList[i].widget.alpha = newAlpha;

            if(FadeList[i].currentTime >= FadeList[i].duration)
            {
                FadeList[i].currentTime = 0;
                Action onFinish = null;
                if (FadeList[i].onFinishDelegate != null) onFinish = FadeList[i].onFinishDelegate;
                FadeList.Remove(FadeList[i]);
                i--;

                if (onFinish != null) onFinish();
            }
        }
    }

    public void FadeWidget(UIWidget widget, float startAlpha, float endAlpha, float duration, Action onFinishDelegate)
    {
        int index = IndexOnFadeList(widget);
        if (index < 0)
        {
            FadeWidgetData data = new FadeWidgetData();
            data.widget = widget;
            data.startAlpha = startAlpha;
            data.endAlpha = endAlpha;
            data.currentTime = 0;
            data.duration = duration;
            data.onFinishDelegate = onFinishDelegate;

            FadeList.Add(data);
        }
        else
        {
            FadeList[index].widget = widget;
            FadeList[index].startAlpha = startAlpha;
            FadeList[index].endAlpha = endAlpha;
            FadeList[index].currentTime = 0;
            FadeList[index].duration = duration;
            FadeList[index].onFinishDelegate = onFinishDelegate;
        }
    }

    /// <summary>
    /// Removes the fade without its callback; the widget keeps its current alpha.
    /// </summary>
    public void StopFadeWidget(UIWidget widget)
    {
        int index = IndexOnFadeList(widget);
        if(index > -1)
        {
            FadeList.Remove(FadeList[index]);
        }
    }

    public int IndexOnFadeList(UIWidget widgetToCompare)
    {
        for(int i = 0; i < FadeList.Count; i++)
        {
            if (FadeList[i].widget == widgetToCompare) return i;
        }
        return -1;
    }



    private void UpdateMoveObject()
    {
        for(int i = 0; i < MoveList.Count; i++)
        {
            MoveList[i].currentTime += Time.deltaTime;
            Vector3 newPosition = Vector3.Lerp(MoveList[i].startPosition, MoveList[i].endPosition, MoveList[i].currentTime / MoveList[i].duration);
            // Positions are local to the parent, unlike MoveTransformToTransform, which works in
            // world space.
            MoveList[i].moveTransform.localPosition = newPosition;

            if(MoveList[i].currentTime >= MoveList[i].duration)
            {
                MoveList[i].currentTime = 0.0f;
                Action onfinish = null;
                if (MoveList[i].onFinishDelegate != null) onfinish = MoveList[i].onFinishDelegate;
                MoveList.Remove(MoveList[i]);
                i--;

                if (onfinish != null) onfinish();
            }
        }
    }

    /// <summary>
    /// Like ScaleWidget, a second call for the same transform replaces its entry and restarts from
    /// startPosition at time 0.
    /// </summary>
    public void MoveTransform(Transform moveTransform, Vector3 startPosition, Vector3 endPosition, float duration, Action onFinishDelegate)
    {
        int index = IndexOnMoveList(moveTransform);

        if(index < 0)
        {
            MoveTransfomData data = new MoveTransfomData();
            data.moveTransform = moveTransform;
            data.startPosition = startPosition;
            data.endPosition = endPosition;
            data.currentTime = 0;
            data.duration = duration;
            data.onFinishDelegate = onFinishDelegate;

            MoveList.Add(data);
        }
        else
        {
            MoveList[index].moveTransform = moveTransform;
            MoveList[index].startPosition = startPosition;
            MoveList[index].endPosition = endPosition;
            MoveList[index].currentTime = 0;
            MoveList[index].duration = duration;
            MoveList[index].onFinishDelegate = onFinishDelegate;
        }
    }

    public void StopMoveTransform(Transform moveTransform)
    {
        int index = IndexOnMoveList(moveTransform);
        if (index > -1) MoveList.Remove(MoveList[index]);
    }

    public int IndexOnMoveList(Transform transformToCompare)
    {
        for(int i = 0; i < MoveList.Count; i++)
        {
            if (MoveList[i].moveTransform == transformToCompare) return i;
        }
        return -1;
    }



    /// <summary>
    /// Moves each transform toward its target at speed units per second in world space, following
    /// the target's current position each frame.
    /// </summary>
    private void UpdateMoveObjectToTransform()
    {
        for (int i = 0; i < MoveToTransformList.Count; i++)
        {
            float distance = Vector3.Distance(MoveToTransformList[i].target.position, MoveToTransformList[i].moveTransform.position);
            // Clamping the step to the remaining distance prevents overshoot: speed 2, a 0.1 s
            // frame and 0.15 units left give a step of 0.15, which lands on the target. A negative
            // speed clamps to 0, so the transform does not move.
            float moveDistance = Mathf.Clamp(MoveToTransformList[i].speed * Time.deltaTime, 0.0f, distance);
            // When the transform already sits on the target, Normalize returns a zero vector and
            // the position stays put.
            Vector3 moveDirection = Vector3.Normalize(MoveToTransformList[i].target.position - MoveToTransformList[i].moveTransform.position);
            Vector3 newPosition = MoveToTransformList[i].moveTransform.position + (moveDirection * moveDistance);

            MoveToTransformList[i].moveTransform.position = newPosition;

            // Unity's Vector3 equality allows a tiny tolerance, so float rounding after the final
            // step still counts as arrival.
            if (MoveToTransformList[i].moveTransform.position == MoveToTransformList[i].target.position)
            {
                Action onfinish = null;
                if (MoveToTransformList[i].onFinishDelegate != null) onfinish = MoveToTransformList[i].onFinishDelegate;
                MoveToTransformList.Remove(MoveToTransformList[i]);
                i--;

                if (onfinish != null) onfinish();
            }
            
        }
    }

    /// <summary>
    /// Re-queuing the same transform only swaps target, speed and callback; there is no timer to
    /// reset.
    /// </summary>
    public void MoveTransformToTransform(Transform moveTransform, Transform target, float speed, Action onFinishDelegate)
    {
        int index = IndexOnMoveToTransformList(moveTransform);

        if (index < 0)
        {
            MoveTransfomToTransformData data = new MoveTransfomToTransformData();
            data.moveTransform = moveTransform;
            data.target = target;
            data.speed = speed;
            data.onFinishDelegate = onFinishDelegate;
            MoveToTransformList.Add(data);
        }
        else
        {
            MoveToTransformList[index].moveTransform = moveTransform;
            MoveToTransformList[index].target = target;
            MoveToTransformList[index].speed = speed;
            MoveToTransformList[index].onFinishDelegate = onFinishDelegate;
        }
    }

    /// <summary>
    /// Stops the move without calling its callback, leaving the transform where it is.
    /// </summary>
    public void StopMoveTransformToTransform(Transform moveTransform)
    {
        int index = IndexOnMoveToTransformList(moveTransform);
        if (index > -1) MoveToTransformList.Remove(MoveToTransformList[index]);
    }

    public int IndexOnMoveToTransformList(Transform transformToCompare)
    {
        for(int i = 0; i < MoveToTransformList.Count; i++)
        {
            if (MoveToTransformList[i].moveTransform == transformToCompare) return i;
        }
        return -1;
    }

    #endregion

    #region GestureMethods
    /// <summary>
    /// Shows the gesture based on one or more children objects. This method will also allow us to set the fading of
    /// the gesture with the co-existance of whatever is behind it.
    /// </summary>
    /// <param name="target">the target that we will gonna show the gesture on</param>
    public abstract void ShowGesture(Transform target);

    /// <summary>
    /// Play the animation method in order to play its animation
    /// </summary>
    public abstract void PlayGesture();

    /// <summary>
    /// Ugly method but, needed, to async close the object effects if needed for the current object. This will close what is left
    /// of the current tutorial element
    /// </summary>
    /// <param name="destroy">the destroy status based on wether or not this is an outside or inside tutorial gesture element</param>
    public abstract void CloseGesture(bool destroy);

    /// <summary>
    /// Resets the gesture to its initial state for future references.
    /// </summary>
    public abstract void ResetGesture();
    #endregion
}
