/*
 * Scales a map transform with EasyTouch pinch gestures, clamped between minScale and maxScale.
 * Handlers are attached in OnEnable and removed in OnDisable, so a disabled component receives no
 * gestures. Each pinch step shrinks or grows currentScale, writes it to the map's x and y scale,
 * and disables the drag-scroll view while the fingers are down. Any touch-up turns dragging back
 * on and clears the pinch flag. Every handler writes to the debug label.
 */
using UnityEngine;
using System.Collections;

public class MapPinchComponent : MonoBehaviour
{
    [SerializeField]
    Transform map;

    [SerializeField]
    UIDragScrollView dragScrollView;

    [SerializeField]
    UIScrollView scrollView;

    [SerializeField]
    Vector2 minScale;
    [SerializeField]
    Vector2 maxScale;
    [SerializeField]
    Vector2 currentScale;

    [SerializeField]
    UILabel debug;

    private bool isPinching;
    /// <summary>
    /// Multiplied by Time.deltaTime in both pinch handlers to form the lerp factor.
    /// </summary>
    private float lerpValue = 0.05f;

    void OnEnable()
    {
        EasyTouch.On_PinchIn += onPinchIn;
        EasyTouch.On_PinchOut += onPinchOut;
        EasyTouch.On_TouchUp += onTouchEnd;
    }

    void OnDisable()
    {
        EasyTouch.On_PinchIn -= onPinchIn;
        EasyTouch.On_PinchOut -= onPinchOut;
        EasyTouch.On_TouchUp -= onTouchEnd;
    }

    void onPinchIn(Gesture gesture)
    {
        debug.text = "PinchIn";
        // The factor lerpValue times deltaTime moves only a tiny part of the step. At 60 fps with
        // a finger distance of 200, the step is about 3.33 and the factor about 0.00083, so the
        // scale changes by roughly 0.0028 per call.
        currentScale.x = Mathf.Lerp(currentScale.x, currentScale.x - gesture.twoFingerDistance * Time.deltaTime, lerpValue * Time.deltaTime);
        currentScale.y = Mathf.Lerp(currentScale.y, currentScale.y - gesture.twoFingerDistance * Time.deltaTime, lerpValue * Time.deltaTime);

        // Only the lower bound is checked here; growth is capped in onPinchOut.
        if (currentScale.x < minScale.x)
        {
            currentScale.x = minScale.x;
        }
        if (currentScale.y < minScale.y)
        {
            currentScale.y = minScale.y;
        }

        // The z scale is always set to 1, whatever it was before.
        map.localScale = new Vector3(currentScale.x, currentScale.y, 1);

        if (dragScrollView != null)
        {
            dragScrollView.enabled = false;
        }

        isPinching = true;
    }

    void onPinchOut(Gesture gesture)
    {
        debug.text = "PinchOut";
        currentScale.x = Mathf.Lerp(currentScale.x, currentScale.x + gesture.twoFingerDistance * Time.deltaTime, lerpValue * Time.deltaTime);
        currentScale.y = Mathf.Lerp(currentScale.y, currentScale.y + gesture.twoFingerDistance * Time.deltaTime, lerpValue * Time.deltaTime);

        if (currentScale.x > maxScale.x)
        {
            currentScale.x = maxScale.x;
        }
        if (currentScale.y > maxScale.y)
        {
            currentScale.y = maxScale.y;
        }

        map.localScale = new Vector3(currentScale.x, currentScale.y, 1);

        if (dragScrollView != null)
        {
            dragScrollView.enabled = false;
        }

        isPinching = true;
    }

    void onPinchEnd()
    {

    }

    void onTouchEnd(Gesture gesture)
    {
        if (dragScrollView != null)
        {
            dragScrollView.enabled = true;
        }

        // Touch-up also fires for touches that were not pinches, so the flag limits onPinchEnd to
        // the end of a pinch.
        if (isPinching)
        {
            onPinchEnd();
            isPinching = false;
        }

        debug.text = "touchend";
        StartCoroutine(waitToRestrict());
    }


    IEnumerator waitToRestrict()
    {
        yield return new WaitForEndOfFrame();

    }
}
