// Working replacement of the EasyTouch touch-input package, written for this project from its callers: not its code.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A touch gesture as the handlers see it: for a pinch, the distance between the two fingers.</summary>
public class Gesture
{
    public float twoFingerDistance;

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

    public static event PinchInHandler On_PinchIn;
    public static event PinchOutHandler On_PinchOut;
    public static event PinchEndHandler On_PinchEnd;
    public static event TouchUpHandler On_TouchUp;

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
    public static void RaisePinchEnd(Gesture gesture) { On_PinchEnd?.Invoke(gesture); }
    public static void RaiseTouchUp(Gesture gesture) { On_TouchUp?.Invoke(gesture); }
}
