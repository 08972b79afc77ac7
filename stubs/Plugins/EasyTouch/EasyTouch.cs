// Working replacement of the EasyTouch touch-input package, written for this project from its callers: not its code.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A touch gesture as the handlers see it: for a pinch, the distance between the two fingers.</summary>
public class Gesture
{
    public float twoFingerDistance;
    /// <summary>For a swipe, the finger's travel on screen since the swipe began (x right, y up).</summary>
    public Vector2 swipeVector;
    /// <summary>For a tap, the object under the finger, or null.</summary>
    public GameObject pickedObject;

    public Gesture() { }
    public Gesture(float twoFingerDistance) { this.twoFingerDistance = twoFingerDistance; }
}

/// <summary>
/// The touch-input hub: scripts attach handlers to its static events; the touches themselves come from
/// the host or a test through the Raise methods, each of which does nothing when no handler is attached.
/// </summary>
public class EasyTouch : MonoBehaviour
{
    public delegate void PinchInHandler(Gesture gesture);
    public delegate void PinchOutHandler(Gesture gesture);
    public delegate void PinchEndHandler(Gesture gesture);
    public delegate void TouchUpHandler(Gesture gesture);
    public delegate void SwipeHandler(Gesture gesture);
    public delegate void SwipeEndHandler(Gesture gesture);
    public delegate void SimpleTapHandler(Gesture gesture);
    public delegate void DoubleTapHandler(Gesture gesture);
    public delegate void LongTapStartHandler(Gesture gesture);
    public delegate void LongTapEndHandler(Gesture gesture);

    public static event PinchInHandler On_PinchIn;
    public static event PinchOutHandler On_PinchOut;
    public static event PinchEndHandler On_PinchEnd;
    public static event TouchUpHandler On_TouchUp;
    public static event SwipeHandler On_Swipe;
    public static event SwipeEndHandler On_SwipeEnd;
    public static event SimpleTapHandler On_SimpleTap;
    public static event DoubleTapHandler On_DoubleTap;
    public static event LongTapStartHandler On_LongTapStart;
    public static event LongTapEndHandler On_LongTapEnd;

    /// <summary>The live EasyTouch object, or null when none is awake.</summary>
    public static EasyTouch instance;

    /// <summary>Cameras of the NGUI layer whose input EasyTouch should see.</summary>
    public List<Camera> nGUICameras = new List<Camera>();

    private void Awake() { instance = this; }

    private void OnDestroy()
    {
        if (instance == this) instance = null;
    }

    public static void RaisePinchIn(Gesture gesture) { On_PinchIn?.Invoke(gesture); }
    public static void RaisePinchOut(Gesture gesture) { On_PinchOut?.Invoke(gesture); }
    public static void RaiseTouchUp(Gesture gesture) { On_TouchUp?.Invoke(gesture); }
    public static void RaiseSwipe(Gesture gesture) { On_Swipe?.Invoke(gesture); }
    public static void RaiseSwipeEnd(Gesture gesture) { On_SwipeEnd?.Invoke(gesture); }
    public static void RaiseSimpleTap(Gesture gesture) { On_SimpleTap?.Invoke(gesture); }
    public static void RaiseLongTapStart(Gesture gesture) { On_LongTapStart?.Invoke(gesture); }
    public static void RaiseLongTapEnd(Gesture gesture) { On_LongTapEnd?.Invoke(gesture); }
}
