// Working replacement of the NGUI UI package, written for this project from its callers: not NGUI's code.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>A call to make later: a delegate, or (as a prefab stores it) a script and the name of one of its methods.</summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] private MonoBehaviour mTarget;
    [SerializeField] private string mMethodName;
    private Callback mCallback;

    private EventDelegate() { }

    public EventDelegate(Callback call) { mCallback = call; }

    public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

    /// <summary>Makes the call; false when there is nothing to call (no delegate, or a destroyed or missing target).</summary>
    public bool Execute()
    {
        if (mCallback != null)
        {
            var owner = mCallback.Target as UnityEngine.Object;
            if (!ReferenceEquals(owner, null) && owner == null) return false;
            mCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        MethodInfo method = NGUITools.FindMethod(mTarget.GetType(), mMethodName);
        if (method == null)
        {
            Debug.LogWarning("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + "()");
            return false;
        }
        NGUITools.Invoke(mTarget, method);
        return true;
    }

    /// <summary>Runs every delegate of the list, in order.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null) continue;
            del.Execute();
        }
    }

    /// <summary>Replaces the list's delegates with this callback (none when it is null).</summary>
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        list.Clear();
        return Add(list, callback);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null || callback == null) return null;
        var del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }
}

/// <summary>A clickable control: when enabled, a click runs its onClick delegates.</summary>
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public Color disabledColor = Color.grey;
    [SerializeField] private bool mIsEnabled = true;

    /// <summary>Whether the button takes clicks (the component may stay enabled while this is false).</summary>
    public bool isEnabled { get { return mIsEnabled; } set { mIsEnabled = value; } }

    /// <summary>Sent by UICamera when the object is tapped.</summary>
    protected virtual void OnClick()
    {
        if (mIsEnabled && isActiveAndEnabled) EventDelegate.Execute(onClick);
    }
}

/// <summary>The UI's event source, on the UI camera's object; the host and tests tap objects through it.</summary>
[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
    public static List<UICamera> list = new List<UICamera>();

    private void Join()
    {
        list.RemoveAll(c => c == null);
        if (!list.Contains(this)) list.Add(this);
    }

    void Awake() { Join(); }
    void OnEnable() { Join(); }
    void OnDisable() { list.Remove(this); }
    void OnDestroy() { list.Remove(this); }

    /// <summary>Sends a message to every script of the object: to its funcName(arg) method, else its funcName() method.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            if (mb == null) continue;
            MethodInfo method = obj == null ? null : NGUITools.FindMethod(mb.GetType(), funcName, 1);
            if (method != null && method.GetParameters()[0].ParameterType.IsInstanceOfType(obj)) NGUITools.Invoke(mb, method, obj);
            else if ((method = NGUITools.FindMethod(mb.GetType(), funcName)) != null) NGUITools.Invoke(mb, method);
        }
    }

    /// <summary>Taps the object: when it is active in the hierarchy, each of its scripts with an OnClick() method gets it.</summary>
    public static void Tap(GameObject go) { Notify(go, "OnClick", null); }
}
