using System;
using System.Collections.Generic;
using Store;
using UnityEngine;

namespace Ui
{
    /// <summary>
    /// A vendor's shop. The catalog lists the vendor's items to buy, or the player's packed items the
    /// vendor takes back at half their price, in the category of the filter chosen; a tap on a slot
    /// shows its item in the showcase, and a tap on the showcase buys or sells it for mon (a stack
    /// through the quantity pop-up). The in-app part shows a bundle sold through the store: a tap on
    /// the bundle or one of its items shows it on the in-app card, and a tap on the card asks the
    /// store for the bundle.
    /// </summary>
    public class UIShopWindow : UIBaseWindow
    {
        /// <summary>
        /// An item the vendor sells, with its price in mon and its category.
        /// </summary>
        [Serializable]
        public class ShopItemData
        {
            public Item item;
            public int price;
            public ItemsManager.ItemCategorieEnum categorie;
        }

        /// <summary>
        /// The bundle sold through the store, its price as the store shows it.
        /// </summary>
        [Serializable]
        public class InAppBundleData
        {
            public string productId;
            public string productName;
            public string textureName;
            public string description;
            public string price;
            public Item[] items;
        }

        [Header("Catalog")]
        [SerializeField]
        private ShopItemData[] vendorItems;
        [SerializeField]
        private UIShopFilterCategorie[] filters;
        [SerializeField]
        private UIShopDragAndDropItem[] catalogSlots;
        [SerializeField]
        private UIShopShowcaseItem showcaseItem;
        [SerializeField]
        private UIShopQuantityPopUp quantityPopUp;
        [SerializeField]
        private UILabel monLabel;

        [Header("InApp")]
        [SerializeField]
        private InAppBundleData inAppBundle;
        [SerializeField]
        private UIShopInAppItem inAppItem;
        [SerializeField]
        private UIShopInAppCatalogBundle inAppCatalogBundle;
        [SerializeField]
        private UIShopInAppCatalogItem[] inAppCatalogItemSlots;

        private const string FILTER_SPRITE_PREFIX = "GUI_shop_filter_";
        private const int SELL_PRICE_DIVIDER = 2;

        private bool isSelling;
        private ItemsManager.ItemCategorieEnum currentCategorie = ItemsManager.ItemCategorieEnum.All;
        private readonly List<Item> catalogItems = new List<Item>();
        private int currentCatalogIndex;
        /// <summary>
        /// The bundle's item shown on the in-app card, or -1 for the bundle itself.
        /// </summary>
        private int currentInAppCatalogItemIndex = -1;

        /// <summary>
        /// The filters take the categories in order, and the slots their indexes.
        /// </summary>
        public override void Initialize()
        {
            for (int i = 0; i < filters.Length; i++)
            {
                var categorie = (ItemsManager.ItemCategorieEnum)i;
                filters[i].UpdateFilterCategorie(FILTER_SPRITE_PREFIX + categorie, categorie);
            }
            for (int i = 0; i < catalogSlots.Length; i++)
            {
                catalogSlots[i].SetSlot(i);
            }
            for (int i = 0; i < inAppCatalogItemSlots.Length; i++)
            {
                inAppCatalogItemSlots[i].SetSlot(i);
            }

            DisableInteraction();
            Panel.alpha = 0;
            Deactivate();
        }

        public override void Show()
        {
            Activate();
            Panel.alpha = 1;
            EnableInteraction();

            quantityPopUp.gameObject.SetActive(false);
            UpdateCatalog();
            UpdateInApp();
        }

        public override void Close()
        {
            DisableInteraction();
            Panel.alpha = 0;
            Deactivate();
        }

        public void OnBuyTabClick()
        {
            SwitchCatalog(false);
        }

        public void OnSellTabClick()
        {
            SwitchCatalog(true);
        }

        public void OnFilterClick(ItemsManager.ItemCategorieEnum categorie)
        {
            currentCategorie = categorie;
            currentCatalogIndex = 0;
            UpdateCatalog();
        }

        public void OnCatalogItemTaped(int slot)
        {
            currentCatalogIndex = slot;
            UpdateCatalog();
        }

        /// <summary>
        /// A stack asks how many first; anything else is traded one at a time.
        /// </summary>
        public void OnShowcaseItemTaped(int slot)
        {
            Item item = CurrentItem;
            if (item == null)
            {
                return;
            }

            if (item.ItemData.Stackable)
            {
                int buyerMoney = isSelling ? int.MaxValue : PlayerComponent.Instance.GetMon();
                quantityPopUp.gameObject.SetActive(true);
                quantityPopUp.SetShopQuantitySetup(item.ItemData.Quantity, GetPrice(item), buyerMoney, !isSelling);
            }
            else
            {
                Trade(item, 1);
            }
        }

        public void OnQuantityPopUpBuyButtonClicked(int quantity)
        {
            quantityPopUp.gameObject.SetActive(false);
            Trade(CurrentItem, quantity);
        }

        public void OnQuantityPopUpCancelClicked()
        {
            quantityPopUp.gameObject.SetActive(false);
        }

        public void OnInAppCatalogBundleClick()
        {
            currentInAppCatalogItemIndex = -1;
            UpdateInApp();
        }

        public void OnInAppCatalogItemClick(int index)
        {
            currentInAppCatalogItemIndex = index;
            UpdateInApp();
        }

        /// <summary>
        /// Only a purchase the store answers paid gives the bundle's items.
        /// </summary>
        public void OnInAppItemTaped(string productId)
        {
            if (StoreBilling.Purchase(productId))
            {
                foreach (Item item in inAppBundle.items)
                {
                    PlayerComponent.Instance.Backpack.Pack(Instantiate(item));
                }
                Debug.Log("[UIShopWindow] " + inAppBundle.productName + " purchased.");
            }
            else
            {
                Debug.Log("[UIShopWindow] The store did not confirm the purchase of " + inAppBundle.productName + ".");
            }
        }

        private Item CurrentItem
        {
            get { return currentCatalogIndex < catalogItems.Count ? catalogItems[currentCatalogIndex] : null; }
        }

        private ShopItemData FindVendorItem(string id)
        {
            return Array.Find(vendorItems, data => data.item.ItemData.Id == id);
        }

        private int GetPrice(Item item)
        {
            int price = FindVendorItem(item.ItemData.Id).price;
            return isSelling ? price / SELL_PRICE_DIVIDER : price;
        }

        private void SwitchCatalog(bool selling)
        {
            isSelling = selling;
            currentCatalogIndex = 0;
            quantityPopUp.gameObject.SetActive(false);
            UpdateCatalog();
        }

        /// <summary>
        /// Selling takes the money whatever the amount; buying needs the whole price in mon, and
        /// the bought item is a copy of the vendor's, as many as asked for.
        /// </summary>
        private void Trade(Item item, int quantity)
        {
            PlayerComponent player = PlayerComponent.Instance;
            int total = GetPrice(item) * quantity;

            if (isSelling)
            {
                if (item.ItemData.Stackable && quantity < item.ItemData.Quantity)
                {
                    item.ItemData.Quantity = item.ItemData.Quantity - quantity;
                }
                else
                {
                    player.Backpack.Unpack(item);
                    Destroy(item.gameObject);
                }
                player.AddMon(total);
                Debug.Log("[UIShopWindow] Sold " + quantity + " " + item.ItemData.Name + " for " + total + " mon.");
            }
            else if (total > player.GetMon())
            {
                Debug.Log("[UIShopWindow] Not enough mon to buy " + quantity + " " + item.ItemData.Name + " for " + total + " mon.");
                return;
            }
            else
            {
                Item bought = Instantiate(item);
                bought.ItemData.Quantity = quantity;
                player.AddMon(-total);
                player.Backpack.Pack(bought);
                Debug.Log("[UIShopWindow] Bought " + quantity + " " + item.ItemData.Name + " for " + total + " mon.");
            }

            UpdateCatalog();
        }

        /// <summary>
        /// Lists the items of the chosen category, the vendor's or the player's that the vendor
        /// takes, in the slots there are; the other slots are hidden.
        /// </summary>
        private void UpdateCatalog()
        {
            catalogItems.Clear();
            List<Item> source = isSelling ? PlayerComponent.Instance.Backpack.Items : new List<Item>(Array.ConvertAll(vendorItems, data => data.item));
            foreach (Item item in source)
            {
                ShopItemData data = FindVendorItem(item.ItemData.Id);
                if (data != null && (currentCategorie == ItemsManager.ItemCategorieEnum.All || data.categorie == currentCategorie))
                {
                    catalogItems.Add(item);
                }
            }

            for (int i = 0; i < catalogSlots.Length; i++)
            {
                catalogSlots[i].gameObject.SetActive(i < catalogItems.Count);
                if (i < catalogItems.Count)
                {
                    catalogSlots[i].UpdateSlot(catalogItems[i], i == currentCatalogIndex);
                }
            }

            Item current = CurrentItem;
            showcaseItem.UpdateSlot(current, current != null ? GetPrice(current) : 0);
            monLabel.text = PlayerComponent.Instance.GetMon().ToString(UIManager.MONEY_FORMAT);
        }

        private void UpdateInApp()
        {
            inAppCatalogBundle.UpdateBundleSlot(inAppBundle.textureName, currentInAppCatalogItemIndex < 0);
            for (int i = 0; i < inAppCatalogItemSlots.Length; i++)
            {
                inAppCatalogItemSlots[i].gameObject.SetActive(i < inAppBundle.items.Length);
                if (i < inAppBundle.items.Length)
                {
                    inAppCatalogItemSlots[i].UpdateItemSlot(inAppBundle.items[i], i == currentInAppCatalogItemIndex);
                }
            }

            inAppItem.SetSlot(inAppBundle.productId);
            if (currentInAppCatalogItemIndex < 0)
            {
                inAppItem.UpdatePackSlot(inAppBundle.productName, inAppBundle.textureName, inAppBundle.description, inAppBundle.price, false, false, false, false, false, 0);
            }
            else
            {
                inAppItem.UpdateSlot(inAppBundle.items[currentInAppCatalogItemIndex], inAppBundle.price);
            }
        }
    }
}
