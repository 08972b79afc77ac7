using UnityEngine;
using Ui;

/// <summary>
/// The icon of an item lying in the world, created in the HUD window's 3d item icons container:
/// it shows the item's sprite and follows the item on screen.
/// </summary>
public class UI3dItemIcon : MonoBehaviour
{
    [SerializeField]
    private UISprite itemSprite;

    private Transform targetToFollow;

    /// <summary>
    /// Shows the item's icon sprite, from the item atlas that holds it; with none the sprite is
    /// left as it is.
    /// </summary>
    public void Setup(Item item)
    {
        if (itemSprite != null && item != null)
        {
            UIAtlas atlas = NguiUtils.FindAtlasThatContainsSprite(item.ItemData.SpriteIconName, UIManager.Instance.ItemAtlas);
            if (atlas != null)
            {
                itemSprite.atlas = atlas;
                itemSprite.spriteName = item.ItemData.SpriteIconName;
            }
        }
        SetTargetToFollow(item != null ? item.transform : null);
    }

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
