using UnityEngine;
using Ui;

/// <summary>
/// The icon shown over the player while blocking is possible. The HUD window switches it on and
/// off; it follows its target's pivot on screen.
/// </summary>
public class UIBlockIcon : MonoBehaviour
{
    private Transform targetToFollow;

    public void SetTargetToFollow(Transform target)
    {
        targetToFollow = target;
        UpdatePosition();
    }

    private void LateUpdate()
    {
        UpdatePosition();
    }

    /// <summary>
    /// Through the main camera's viewport and back out through the UI camera, on the UI plane.
    /// </summary>
    private void UpdatePosition()
    {
        if (targetToFollow != null && Camera.main != null && UIManager.Instance != null && UIManager.Instance.UiCamera != null)
        {
            Vector3 viewportPosition = Camera.main.WorldToViewportPoint(targetToFollow.position);
            viewportPosition.z = 0;
            transform.position = UIManager.Instance.UiCamera.ViewportToWorldPoint(viewportPosition);
        }
    }
}
