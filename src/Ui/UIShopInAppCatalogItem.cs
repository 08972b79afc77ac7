/*
 * An in-app catalog item tile that reports taps to the shop window with its SetSlot index and
 * redraws at the end of the frame. A non-null item shows its icon from the atlas that holds it
 * and, if stackable, its quantity; a null item shows the placeholder sprite and hides the
 * quantity. Unlike the catalog bundle tile, it loads no texture and unloads no assets.
 */
using System.Collections;
using UnityEngine;

namespace Ui
{
    public class UIShopInAppCatalogItem : MonoBehaviour
    {
        #region Serialized Fields

        [SerializeField] private int slot;
        [SerializeField] private UIShopWindow window;

        [SerializeField] private UISprite sprite;
        [SerializeField] private UILabel quantityLabel;

        [SerializeField] private GameObject currentItemSprite;

        #endregion Serialized Fields

        public void SetSlot(int indexSlot)
        {
            slot = indexSlot;
        }

        public void OnTap()
        {
            window.OnInAppCatalogItemClick(slot);
        }

        #region Update Shop Slets Methods

        public void UpdateItemSlot(Item item, bool isCurrentItem)
        {
            StartCoroutine(CoroutineItemUpdateSlot(item, isCurrentItem));
        }

        private IEnumerator CoroutineItemUpdateSlot(Item item, bool isCurrentItem)
        {
            yield return new WaitForEndOfFrame();

            // The current-item marker is set even for a null item.
            currentItemSprite.SetActive(isCurrentItem);

            if (item != null)
            {
                var spriteAtlas = NguiUtils.FindAtlasThatContainsSprite(item.ItemData.SpriteIconName, UIManager.Instance.ItemAtlas);
                sprite.atlas = spriteAtlas;
                sprite.spriteName = item.ItemData.SpriteIconName;

                // Hidden for non-stackable items, so a count from a previous item does not linger.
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
}
