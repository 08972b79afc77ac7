/*
 * Draws one shop catalog slot and reports taps to the shop window with the slot's index, which
 * SetSlot sets. UpdateSlot defers the redraw to the end of the frame through a coroutine, which
 * needs this GameObject to be active. An item shows its icon, its quality frame and, if stackable,
 * its quantity, while a null item shows the placeholder sprite with no quantity.
 */
using System.Collections;
using Ui;
using UnityEngine;

public class UIShopDragAndDropItem : MonoBehaviour
{
    #region Serialized Fields
    [SerializeField] private int slot;
    [SerializeField] private UIShopWindow window;
    
    [SerializeField] private UISprite sprite;
    [SerializeField] private UISprite frameSprite;
    [SerializeField] private UILabel quantityLabel;

    [SerializeField] private GameObject currentItemSprite;
    #endregion Serialized Fields

    public void SetSlot(int indexSlot)
    {
        slot = indexSlot;
    }

    public void OnTap()
    {
        window.OnCatalogItemTaped(slot);
    }

    #region Update Shop Slets Methods
    public void UpdateSlot(Item item, bool isCurrentItem)
    {
        StartCoroutine(CoroutineUpdateSlot(item, isCurrentItem));
    }

    private IEnumerator CoroutineUpdateSlot(Item item, bool isCurrentItem)
    {
        yield return new WaitForEndOfFrame();

        currentItemSprite.SetActive(isCurrentItem);

        if (item != null)
        {
            var spriteAtlas = NguiUtils.FindAtlasThatContainsSprite(item.ItemData.SpriteIconName, UIManager.Instance.ItemAtlas);
            // The atlas is assigned before the sprite name, so the name resolves inside the atlas
            // found to contain it.
            sprite.atlas = spriteAtlas;
            sprite.spriteName = item.ItemData.SpriteIconName;

            frameSprite.spriteName = PlayerSheetManager.GetItemQualityFrameSpriteName(item.ItemData.Quality);

            // Hidden for non-stackable items, so a quantity left from an earlier item does not
            // show.
            quantityLabel.gameObject.SetActive(item.ItemData.Stackable);

            if (item.ItemData.Stackable)
            {
                quantityLabel.text = item.ItemData.Quantity.ToString();
            }
        }
        else
        {
            var spriteAtlas = NguiUtils.FindAtlasThatContainsSprite("GUI_inventory_none", UIManager.Instance.ItemAtlas);
            sprite.atlas = spriteAtlas;
            sprite.spriteName = "GUI_inventory_none";

            quantityLabel.gameObject.SetActive(false);
        }
    }
    #endregion Update Shop Slets Methods
}
