using UnityEngine;
using Ui;

/// <summary>
/// The icon the player taps to parry an attack. It sits over the attacker on screen, following
/// its pivot or placed once, turns to its perfect look when the parry can be perfect, and once
/// confirmed it shows its confirmed look for a moment before it goes away.
/// </summary>
public class UIParryIcon : MonoBehaviour
{
    [SerializeField]
    private UISprite iconSprite;
    [SerializeField]
    private string perfectSpriteName;
    [SerializeField]
    private string confirmedSpriteName;
    [SerializeField]
    private float confirmedDestroyDelay = 0.5f;

    private Transform targetToFollow;
    private bool isPerfect = false;
    private bool isConfirmed = false;

    public bool IsPerfect
    {
        get { return isPerfect; }
    }

    public bool IsConfirmed
    {
        get { return isConfirmed; }
    }

    /// <summary>
    /// Followed in LateUpdate, after the characters moved in the frame.
    /// </summary>
    public void SetTargetToFollow(Transform target)
    {
        targetToFollow = target;
        UpdatePositionBasedOnTarget(target);
    }

    /// <summary>
    /// Projects the target through the main camera into the viewport, then back out through the UI
    /// camera; z is zeroed so the icon lands on the UI plane.
    /// </summary>
    public void UpdatePositionBasedOnTarget(Transform target)
    {
        if (target != null && Camera.main != null && UIManager.Instance != null && UIManager.Instance.UiCamera != null)
        {
            Vector3 viewportPosition = Camera.main.WorldToViewportPoint(target.position);
            viewportPosition.z = 0;
            transform.position = UIManager.Instance.UiCamera.ViewportToWorldPoint(viewportPosition);
        }
    }

    public void SetupPerfectState()
    {
        isPerfect = true;
        if (iconSprite != null && !string.IsNullOrEmpty(perfectSpriteName))
        {
            iconSprite.spriteName = perfectSpriteName;
        }
    }

    /// <summary>
    /// The icon can not be tapped again, shows its confirmed look and is destroyed after the delay.
    /// </summary>
    public void ConfirmAndDestroyInADelayedTime()
    {
        isConfirmed = true;
        DisableTap();
        if (iconSprite != null && !string.IsNullOrEmpty(confirmedSpriteName))
        {
            iconSprite.spriteName = confirmedSpriteName;
        }
        Destroy(gameObject, confirmedDestroyDelay);
    }

    public void DestroyParryIcon()
    {
        DisableTap();
        targetToFollow = null;
        Destroy(gameObject);
    }

    private void LateUpdate()
    {
        if (targetToFollow != null)
        {
            UpdatePositionBasedOnTarget(targetToFollow);
        }
    }

    /// <summary>
    /// NGUI sends OnClick to the tapped object; the HUD window that holds the icon finds the
    /// attacker it belongs to. The window switches the collider off on the first tap, so later
    /// taps are ignored.
    /// </summary>
    private void OnClick()
    {
        Collider iconCollider = GetComponent<Collider>();
        UIHudWindow hudWindow = GetComponentInParent<UIHudWindow>();
        if (hudWindow != null && !isConfirmed && (iconCollider == null || iconCollider.enabled))
        {
            hudWindow.ParryIconOnClick(gameObject);
        }
    }

    private void DisableTap()
    {
        Collider iconCollider = GetComponent<Collider>();
        if (iconCollider != null)
        {
            iconCollider.enabled = false;
        }
    }
}
