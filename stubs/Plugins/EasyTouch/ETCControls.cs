// Working replacement of the EasyTouch touch-input package, written for this project from its callers: not its code.
using UnityEngine;

/// <summary>An on-screen button: whether it takes touches, and its offset from its anchor in pixels.
/// A touch on it (a tap delivered as OnClick) raises onDown, which the scene wires to its handler.</summary>
public class ETCButton : MonoBehaviour
{
    public bool activated = true;
    public Vector2 anchorOffet;
    public System.Action onDown;

    void OnClick()
    {
        if (activated && onDown != null) onDown();
    }
}

/// <summary>An on-screen joystick: while a finger holds it off centre it raises onMove with its axes
/// every frame, and onMoveEnd when it is let go. The host or a test plays the finger with Drive.</summary>
public class ETCJoystick : MonoBehaviour
{
    public System.Action<Vector2> onMove;
    public System.Action onMoveEnd;
    private Vector2 axis;

    public void Drive(Vector2 value)
    {
        bool released = axis != Vector2.zero && value == Vector2.zero;
        axis = value;
        if (released && onMoveEnd != null) onMoveEnd();
    }

    void Update()
    {
        if (axis != Vector2.zero && onMove != null) onMove(axis);
    }
}
