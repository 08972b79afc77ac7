/*
 * Pans and zooms a UI container. Pan, ZoomIn and ZoomOut only change a target position and a
 * target scale. Every frame, Update clamps the target position to bounds derived from the camera's
 * top-right corner, then eases the real scale and position toward the targets using unscaled time.
 * AbruptCentralizeOnChild sets both the target and the real position at once, with no easing.
 */
using UnityEngine;

/// <summary>
/// UI container with panning, zooming funcionality.
/// </summary>
namespace Ui
{
    [RequireComponent(typeof(UIWidget))]
    public class UITransformableContainer : MonoBehaviour
    {
        [SerializeField] private UnityEngine.Camera uiCamera;
        [SerializeField] private float minScale;
        [SerializeField] private float maxScale;
        [SerializeField] private float panSmoothness;
        [SerializeField] private float pinchSmoothness;

        private UIWidget container;
        private Vector3 uiCameraTopRightLimits;

        private Vector3 targetPosition;
        private Vector3 targetScale;

        private const float PINCH_FACTOR = 0.001f;

        private void Awake()
        {
            container = GetComponent<UIWidget>();
            // The screen's top-right corner in the camera's local space, computed once here, so
            // later screen-size changes do not alter the bounds.
            uiCameraTopRightLimits = uiCamera.transform.InverseTransformPoint(uiCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)));

            targetPosition = Vector3.zero;
            targetScale = container.transform.localScale;

        }
        private void Update()
        {
            if (this.isActiveAndEnabled)
            {
                targetPosition = RestrictBounds(targetPosition);

                // The interpolation factor is a share of the remaining distance per frame. With
                // pinchSmoothness 10 at 60 fps the scale covers about 17% of the gap each frame,
                // approaching the target without overshooting while the factor stays below 1.
                container.transform.localScale = Vector3.Lerp(container.transform.localScale, targetScale, Time.unscaledDeltaTime * pinchSmoothness);
                container.transform.localPosition = Vector3.Lerp(container.transform.localPosition, targetPosition, Time.unscaledDeltaTime * panSmoothness);
            }
        }
        //Clamps the desired position value to stay in the bounds of the container
        private Vector3 RestrictBounds(Vector3 previewPositon)
        {
            // Works on a copy and returns the clamped position; the caller decides where to store
            // it.
            Vector3 relativePosition = previewPositon;

            //Min and max limit for the x axis
            float minstepX =  uiCameraTopRightLimits.x - (targetScale.x * container.localSize.x / 2);
            // The limits are symmetric around zero. Example: top-right x 400, container width 1000
            // and scale 1 give min 400 − 500 = −100 and max 100, so neither container edge can
            // move inside the screen edge.
            float maxstepX = -minstepX;
            relativePosition.x = Mathf.Clamp(relativePosition.x, minstepX, maxstepX);

            //Min and max limit for the y axis
            float minstepY = uiCameraTopRightLimits.y - (targetScale.y * container.localSize.y / 2); 
            float maxstepY = -minstepY;
            relativePosition.y = Mathf.Clamp(relativePosition.y, minstepY, maxstepY);
            return relativePosition;
        }
        //Translates the container
        public void Pan(Vector3 delta)
        {
            targetPosition += delta;
        }
        //Increases the container size
        public void ZoomIn(float delta)
        {
            // The position divided by the scale is kept so that the position grows in step with
            // the scale. Example: x 200 at scale 2 gives 100; delta 100 adds a step of 0.1, so the
            // scale becomes 2.1 and x becomes 210, which is 100 × 2.1.
            float xtrs = targetPosition.x / targetScale.x;
            float ytrs = targetPosition.y / targetScale.y;
            var step = Vector3.one * PINCH_FACTOR * delta;
            targetScale += step;
            // Only x is checked. Past the limit all three axes are set to maxScale and the
            // position is left unchanged.
            if (targetScale.x > maxScale)
            {
                targetScale = Vector3.one * maxScale;
            }
            else
            {        
                targetPosition += new Vector3(step.x * xtrs, step.y * ytrs, 0);
            }             
        }
        //Decreases the container size
        public void ZoomOut(float delta)
        {
            float xtrs = targetPosition.x / targetScale.x;
            float ytrs = targetPosition.y / targetScale.y;
            var step = Vector3.one * PINCH_FACTOR * delta;
            targetScale -= step;
            // Mirrors ZoomIn: below minScale all axes snap to minScale and the position is left
            // unchanged; otherwise the position shrinks in proportion to the scale.
            if (targetScale.x < minScale)
            {               
                targetScale = Vector3.one * minScale;               
            }            
            else
            {
                targetPosition -= new Vector3(step.x * xtrs, step.y * ytrs, 0);
            }
        }
        //Places instantaneously the targeted child at the center of the parent container.
        public void AbruptCentralizeOnChild (Transform child)
        {
            // Only direct children are centred; any other transform is ignored.
            if (child.transform.parent == this.transform)
            {
                // The child's offset is scaled by the container's current x scale. Example: a
                // child at (50, 0) with scale 2 needs the container at (−100, 0).
                Vector3 relativePosition = -child.localPosition * container.transform.localScale.x;
                relativePosition = this.RestrictBounds(relativePosition);
                this.targetPosition = relativePosition;
                // Setting the real position as well as the target skips the easing in Update.
                container.transform.localPosition = relativePosition;
            }
        }
    }
}
