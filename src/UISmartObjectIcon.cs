using System;
using UnityEngine;
using Ui;

/// <summary>
/// The icon over an object the player can interact with, created in the HUD window's interaction
/// icons container. It follows the object's pivot on screen, and tapping it tells the listener.
/// </summary>
public class UISmartObjectIcon : MonoBehaviour
{
    private Transform targetToFollow;

    public Action OnIconClick;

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

    /// <summary>
    /// NGUI sends OnClick to the tapped object.
    /// </summary>
    private void OnClick()
    {
        if (OnIconClick != null)
        {
            OnIconClick();
        }
    }
}
