// Working replacement of the EasyTouch touch-input package, written for this project from its callers: not its code.
using UnityEngine;

/// <summary>An on-screen button: whether it takes touches, and its offset from its anchor in pixels.</summary>
public class ETCButton : MonoBehaviour
{
    public bool activated = true;
    public Vector2 anchorOffet;
}

/// <summary>An on-screen joystick; the game only holds references to it.</summary>
public class ETCJoystick : MonoBehaviour
{
}
