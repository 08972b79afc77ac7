/*
 * Resizes an NGUI widget's pixel dimensions with EasyTouch pinch gestures. Start attaches the
 * handlers and falls back to the widget on this object. It takes the widget's current bounds as
 * the minimum size and adds 400 on each axis for the maximum, overwriting the serialized limits.
 * Each pinch event changes both dimensions, clamps them and applies them as ints. OnDestroy
 * detaches the handlers.
 */
using UnityEngine;

public class Map_Pinch : MonoBehaviour
{
    public UIWidget map;

    [SerializeField]
    UIStretch uiStretch;

    [SerializeField]
    Vector2 minScale;
    [SerializeField]
    Vector2 maxScale;
    [SerializeField]
    Vector2 currentScale;

    // Use this for initialization
    void Start()
    {
        EasyTouch.On_PinchIn += onPinchIn;
        EasyTouch.On_PinchOut += onPinchOut;
        EasyTouch.On_PinchEnd += onPinchEnd;

        if (map == null)
        {
            map = GetComponent<UIWidget>();
        }

        currentScale = NGUIMath.CalculateRelativeWidgetBounds(map.transform).size;

        minScale = currentScale;

        // For example, bounds of 800 x 600 give a minimum of 800 x 600 and a maximum of 1200 x
        // 1000.
        maxScale = new Vector2(currentScale.x + 400, currentScale.y + 400);
    }

    void OnDestroy()
    {
        EasyTouch.On_PinchIn -= onPinchIn;
        EasyTouch.On_PinchOut -= onPinchOut;
        EasyTouch.On_PinchEnd -= onPinchEnd;
    }

    void onPinchIn(Gesture gesture)
    {
        if (uiStretch)
        {
            // The optional UIStretch is switched to runOnlyOnce before every resize.
            uiStretch.runOnlyOnce = true;
        }

        // Width and height shrink by the same absolute amount, so a non-square widget's aspect
        // ratio changes. For example, a distance of 300 at 0.02 s removes 6 from each side.
        currentScale.x -= gesture.twoFingerDistance * Time.deltaTime;
        currentScale.y -= gesture.twoFingerDistance * Time.deltaTime;

        if (currentScale.x < minScale.x)
        {
            currentScale.x = minScale.x;
        }
        if (currentScale.y < minScale.y)
        {
            currentScale.y = minScale.y;
        }

        // The cast truncates, so 250.9 becomes 250. currentScale keeps the fraction for the next
        // step.
        map.SetDimensions((int)currentScale.x, (int)currentScale.y);
    }

    void onPinchOut(Gesture gesture)
    {


        if (uiStretch)
        {
            uiStretch.runOnlyOnce = true;
        }

        currentScale.x += gesture.twoFingerDistance * Time.deltaTime;
        currentScale.y += gesture.twoFingerDistance * Time.deltaTime;

        Debug.Log(currentScale);

        if (currentScale.x > maxScale.x)
        {
            currentScale.x = maxScale.x;
        }
        if (currentScale.y > maxScale.y)
        {
            currentScale.y = maxScale.y;
        }

        map.SetDimensions((int)currentScale.x, (int)currentScale.y);
    }

    void onPinchEnd(Gesture gesture)
    {

    }

}
