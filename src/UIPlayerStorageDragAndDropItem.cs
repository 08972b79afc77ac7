using Ui;
using UnityEngine;

/// <summary>
/// One item slot of the player storage window, in the pack's list (Interactor) or the storage's
/// (Storage), showing the item's icon, quality frame and stack size. A tap picks the item up, and
/// the window shows the area of the other side; the areas carry this script too, with the Store or
/// Carry type, and a tap on one puts the item down there.
/// </summary>
public class UIPlayerStorageDragAndDropItem : MonoBehaviour
{
    [SerializeField] private UIPlayerStorageWindow.PlayerStorageSlotTypeEnum type;
    [SerializeField] private UISprite sprite;
    [SerializeField] private UISprite frameSprite;
    [SerializeField] private UILabel quantityLabel;

    /// <summary>
    /// The slot held since its tap, until an area takes it.
    /// </summary>
    private static UIPlayerStorageDragAndDropItem pickedItem;

    public UIPlayerStorageWindow.PlayerStorageSlotTypeEnum Type
    {
        get { return type; }
        set { type = value; }
    }

    public int SlotIndex { get; set; }

    /// <summary>
    /// The list's own drag area, which stops scrolling the list while this slot's item is held.
    /// </summary>
    public UIDragScrollView DragCustomScrollview { get; set; }

    /// <summary>
    /// Passes drags on the slot to the list's scroll view.
    /// </summary>
    public UIDragScrollView DragScrollView
    {
        get { return GetComponent<UIDragScrollView>(); }
    }

    /// <summary>
    /// The slot's object in the list's grid, which the window shows and hides.
    /// </summary>
    public GameObject ParentGameObject
    {
        get { return transform.parent.gameObject; }
    }

    public void OnTap()
    {
        UIPlayerStorageWindow window = GetComponentInParent<UIPlayerStorageWindow>();
        bool isArea = type == UIPlayerStorageWindow.PlayerStorageSlotTypeEnum.Store ||
                      type == UIPlayerStorageWindow.PlayerStorageSlotTypeEnum.Carry;

        if (pickedItem != null)
        {
            pickedItem.DragCustomScrollview.enabled = true;
            window.OnDragReleaseItem(pickedItem.Type);
            if (isArea)
            {
                window.OnItemMove(pickedItem.Type, pickedItem.SlotIndex, type);
            }
            pickedItem = null;
        }

        if (!isArea)
        {
            pickedItem = this;
            DragCustomScrollview.enabled = false;
            window.OnStartDragItem(SlotIndex, type);
        }
    }

    public void UpdateSlot(Item item)
    {
        sprite.atlas = NguiUtils.FindAtlasThatContainsSprite(item.ItemData.SpriteIconName, UIManager.Instance.ItemAtlas);
        sprite.spriteName = item.ItemData.SpriteIconName;
        frameSprite.spriteName = PlayerSheetManager.GetItemQualityFrameSpriteName(item.ItemData.Quality);

        quantityLabel.gameObject.SetActive(item.ItemData.Stackable);
        quantityLabel.text = item.ItemData.Quantity.ToString();
    }
}
