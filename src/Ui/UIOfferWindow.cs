/*
 * Drives the in-app offer window: a header showing one product's name, texture, price and
 * description, a bundle tile, and a row of catalog slots for the bundle's items. PopulateOfferItem
 * fills the header through a deferred coroutine. For a bundle it also stores the bundle's data and
 * items, marks the bundle selected and refreshes the tile and slots. The click handlers change the
 * shared selection fields and rerun the same two refreshes, so the highlight is redrawn from those
 * fields. Taps and notification confirms go to controller actions and are skipped when no listener
 * is attached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ui
{
    public class UIOfferWindow : UIBaseWindow
    {
        /// <summary>
        /// Fixed copy of the bundle's product fields, kept so OnInAppCatalogBundleClick can restore
        /// the header after an item has been shown.
        /// </summary>
        public class InAppBundleData
        {
            public readonly string productName;
            public readonly string textureName;
            public readonly string flavor;
            public readonly string description;
            public readonly string price;

            public InAppBundleData(
                string productName,
                string textureName,
                string flavor,
                string description,
                string price)
            {
                this.productName = productName;
                this.textureName = textureName;
                this.flavor = flavor;
                this.description = description;
                this.price = price;
            }
        }

        [Header("Offer Popup")]
        [SerializeField]
        private UIButton buttonAcceptOffer;
        [SerializeField]
        private UIButton buttonCloseOffer;

        [Header("Offer Properties")]
        [SerializeField]
        private UITexture currentOfferTexture;
        [SerializeField]
        private UILabel currentOfferItemNameLabel;
        [SerializeField]
        private UILabel currentOfferItemDescriptionLabel;
        [SerializeField]
        private UITexture offerTitleSprite;
        [SerializeField]
        private UILabel currentOfferTextLabel;
        [SerializeField]
        private UILabel currentOfferTimeLeftLabel;
        [SerializeField]
        private UILabel currentOfferOriginalPriceLabel;
        [SerializeField]
        private UILabel currentOfferNewPriceLabel;

        [SerializeField]
        [Header("InApp")]
        private GameObject inAppContainer;
        [SerializeField]
        private UIScrollView inAppScrollViewPanel;
        [SerializeField]
        private UIOfferItem[] offerItemSlot;

        [SerializeField]
        private GameObject inAppCatalogBundleItemsContainer;
        [SerializeField]
        private UIOfferInAppCatalogBundle inAppCatalogBundle;
        [SerializeField]
        private UIGrid inAppCatalogItemsGrid;
        [SerializeField]
        private UIShopInAppCatalogItem[] inAppCatalogItemSlots;

        [SerializeField]
        [Header("Catalog")]
        private GameObject catalogContainer;
        [SerializeField]
        private UILabel itemName;
        [SerializeField]
        private UITexture itemTexture;
        [SerializeField]
        private UISprite frameSprite;
        [SerializeField]
        private UILabel itemDescription;
        [SerializeField]
        private UILabel itemInAppDescription;
        [SerializeField]
        private UILabel itemPrice;
        [SerializeField]
        private GameObject itemPriceMon;
        [SerializeField]
        private UIProgressBar itemDurabilityBar;
        [SerializeField]
        private UISprite itemDurabilityBarForeground;
        [SerializeField]
        private UILabel itemDurabilityOrQuantityLabel;

        [SerializeField]
        private UIButton actionButton;
        [SerializeField]
        private UISprite actionButtonSprite;
        [SerializeField]
        private UILabel actionButtonLabel;

        [SerializeField]
        [Header("Catalog - Weapon")]
        private GameObject weaponContainer;
        [SerializeField]
        private UILabel weaponRangeLabel;
        [SerializeField]
        private UILabel weaponDamageLabel;
        [SerializeField]
        private UILabel weaponSpeedLabel;
        [SerializeField]
        private UILabel weaponDefenseLabel;
        [SerializeField]
        private UILabel weaponCriticalLabel;
        [SerializeField]
        private UILabel weaponDurabilityLabel;

        [SerializeField]
        [Header("Catalog - Helm and Armor")]
        private GameObject helmAndArmorContainer;
        [SerializeField]
        private UILabel helmAndArmorProtectionLabel;
        [SerializeField]
        private UILabel helmAndArmorEncumbranceLabel;
        [SerializeField]
        private UILabel helmAndArmorDeflectionLabel;
        [SerializeField]
        private UILabel helmAndArmorDurabilityLabel;

        [SerializeField]
        [Header("Catalog - General")]
        private GameObject generalContainer;
        [SerializeField]
        private UILabel generalEffectDescriptionLabel;

        [Header("Input blocker")]
        [SerializeField]
        private GameObject inputBlocker;

        [SerializeField]
        [Header("Iap Storage Notification")]
        private GameObject offerStorageNotification;

        [SerializeField]
        [Header("Shop Sound FX")]
        private AudioSource upgradeSound;
        [SerializeField]
        private AudioSource purchaseSound;
        [SerializeField]
        private AudioSource closeButtonSound;
        [SerializeField]
        private AudioSource itemSelectSound;
        [SerializeField]
        private AudioSource repairSound;

        [SerializeField]
        [Header("ScrollView")]
        private GameObject scrollViewContainer;
        [SerializeField]
        private UIShopDragAndDropItem[] itemSlots;

        [SerializeField]
        [Header("Purchase Certificate")]
        private GameObject purchaseCertificate;

        /// <summary>
        /// True while the bundle tile, not an item slot, is selected; no slot is highlighted then.
        /// </summary>
        private bool isInAppCatalogBundleSelected;
        /// <summary>
        /// Slot position of the chosen item; it keeps its value while the bundle is selected.
        /// </summary>
        private int currentInAppCatalogItemIndex;
        /// <summary>
        /// Maps each slot position to the index in inAppBundleItems where that id first occurs;
        /// rebuilt on every slot refresh.
        /// </summary>
        private List<int> inAppBundleItemsIndex;
        private InAppBundleData inAppBundleData;
        /// <summary>
        /// Items of the current bundle; PopulateOfferItem destroys the previous array's game
        /// objects before replacing it.
        /// </summary>
        private Item[] inAppBundleItems;

        //Controller Properties
        public Action<string> OnOutsideOfferItemClick;
        public Action OnAcceptOfferButtonClick;
        public Action OnCloseOfferButtonClick;
        public Action OnOfferNotificationConfirm;
        public UIOfferItem[] OfferItemSlot
        {
            get { return offerItemSlot; }
            set { offerItemSlot = value; }
        }

        /// <summary>
        /// Leaves the window hidden in the same way Close does.
        /// </summary>
        public override void Initialize()
        {
            DisableInteraction();
            Panel.alpha = 0;

            Deactivate();
        }

        /// <summary>
        /// Reverses Close: the window is activated, then made visible, and accepts input last.
        /// </summary>
        public override void Show()
        {
            Activate();

            Panel.alpha = 1;

            EnableInteraction();
        }

        public override void Close()
        {
            DisableInteraction();
            Panel.alpha = 0;
            Deactivate();
        }

        /// <summary>
        /// Passes a card's id to the controller; nothing happens when no listener is attached.
        /// </summary>
        public void OnOfferItemTapped(string itemId)
        {
            if (OnOutsideOfferItemClick != null)
            {
                OnOutsideOfferItemClick(itemId);
            }
        }

        public void OnCatalogItemTaped(int slot)
        {
        }

        public void OnShowcaseItemTaped(int slot)
        {
        }

        /// <summary>
        /// The header is always refreshed, but only a bundle replaces the stored bundle data and
        /// items, so a product that is not a bundle leaves the previous bundle's tile and slots in
        /// place.
        /// </summary>
        public void PopulateOfferItem(
            string productName,
            string textureName,
            string flavor,
            string description,
            string price,
            bool isBundle,
            Item[] items)
        {
            // The header changes at the next frame end, after the bundle refresh below has already
            // run.
            StartCoroutine(CoroutineSetInAppCatalogProduct(productName, textureName, flavor, description, price));
            if (isBundle)
            {
                inAppBundleData = new InAppBundleData(
                    productName,
                    textureName,
                    flavor,
                    description,
                    price);

                if (inAppBundleItems != null)
                {
                    // On the first bundle the array is still null and this step is skipped.
                    foreach (var item in inAppBundleItems)
                    {
                        Destroy(item.gameObject);
                    }
                }

                inAppBundleItems = items;
                isInAppCatalogBundleSelected = true;

                PopulateInAppCatalogBundle();
                PopulateInAppCatalogItems(inAppBundleItems);
            }
        }

        private IEnumerator CoroutineSetInAppCatalogProduct(
            string productName,
            string textureName,
            string flavor,
            string description,
            string price)
        {
            yield return new WaitForEndOfFrame();

            currentOfferItemNameLabel.text = productName;
            // The old texture is unloaded only if the lookup returned a different one; unloading
            // the same texture would blank the header that is about to show it.
            var unloadTexture = currentOfferTexture.mainTexture;
            currentOfferTexture.mainTexture = ItemsManager.GetInAppTexture(textureName);
            if (unloadTexture != null && unloadTexture != currentOfferTexture.mainTexture)
            {
                Resources.UnloadAsset(unloadTexture);
            }

            currentOfferNewPriceLabel.text = price;
            currentOfferItemDescriptionLabel.text = description;
        }

        private IEnumerator CoroutineSetInAppCatalogItem(Item item, string price, bool showDurability)
        {
            yield return new WaitForEndOfFrame();
        }

        private void PopulateInAppCatalogBundle()
        {
            // The tile's highlight follows isInAppCatalogBundleSelected.
            inAppCatalogBundle.UpdateBundleSlot(inAppBundleData.textureName, isInAppCatalogBundleSelected);
        }

        /// <summary>
        /// Precondition: items must be non-null, and inAppCatalogItemSlots must be at least as long
        /// as the number of distinct ids, or the loop indexes past its end.
        /// </summary>
        private void PopulateInAppCatalogItems(Item[] items)
        {
            var itemsDict = new Dictionary<string, Item>();
            inAppBundleItemsIndex = new List<int>();

            // Keeps the first item for each ItemData.Id. For ids A, B, A the dictionary holds A
            // and B, and inAppBundleItemsIndex becomes [0, 1].
            for (int i = 0; i < items.Length; i++)
            {
                if (!itemsDict.ContainsKey(items[i].ItemData.Id))
                {
                    itemsDict.Add(items[i].ItemData.Id, items[i]);
                    inAppBundleItemsIndex.Add(i);
                }
            }

            int index = 0;
            // Slot n shows the n-th dictionary entry and is highlighted only when an item, not the
            // bundle, is selected and n is the chosen slot.
            foreach (KeyValuePair<string, Item> item in itemsDict)
            {
                inAppCatalogItemSlots[index].gameObject.SetActive(true);
                inAppCatalogItemSlots[index].UpdateItemSlot(
                    item.Value,
                    !isInAppCatalogBundleSelected && currentInAppCatalogItemIndex == index);

                index++;
            }

            // Slots beyond the distinct-item count are hidden; with two distinct ids and five
            // slots, slots 2 to 4 go inactive.
            for (int i = itemsDict.Count; i < inAppCatalogItemSlots.Length; i++)
            {
                inAppCatalogItemSlots[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Reads inAppBundleData and inAppBundleItems, so PopulateOfferItem must have stored a
        /// bundle first.
        /// </summary>
        public void OnInAppCatalogBundleClick()
        {
            isInAppCatalogBundleSelected = true;
            StartCoroutine(CoroutineSetInAppCatalogProduct(
                inAppBundleData.productName,
                inAppBundleData.textureName,
                inAppBundleData.flavor,
                inAppBundleData.description,
                inAppBundleData.price));

            PopulateInAppCatalogBundle();
            PopulateInAppCatalogItems(inAppBundleItems);
        }

        /// <summary>
        /// index is a slot position, which inAppBundleItemsIndex translates to the original item;
        /// with ids A, B, A, slot 1 maps to position 1, B. The item is paired with the bundle's
        /// price.
        /// </summary>
        public void OnInAppCatalogItemClick(int index)
        {
            currentInAppCatalogItemIndex = index;
            isInAppCatalogBundleSelected = false;
            StartCoroutine(CoroutineSetInAppCatalogItem(
                inAppBundleItems[inAppBundleItemsIndex[currentInAppCatalogItemIndex]],
                inAppBundleData.price,
                false));

            PopulateInAppCatalogBundle();
            PopulateInAppCatalogItems(inAppBundleItems);
        }

        /// <summary>
        /// Shows or hides the storage notice; it does not touch the selection state.
        /// </summary>
        public void SetOfferStorageNotificationActive(bool value)
        {
            offerStorageNotification.SetActive(value);
        }

        /// <summary>
        /// Passes the notice's confirm to the controller; nothing happens when no listener is
        /// attached.
        /// </summary>
        public void OnInAppStorageNotificationOkClick()
        {
            if (OnOfferNotificationConfirm != null)
            {
                OnOfferNotificationConfirm();
            }
        }

        /// <summary>
        /// Redraws only the slots; inAppBundleItems must already be set, because
        /// PopulateInAppCatalogItems reads its Length.
        /// </summary>
        public void OnOfferPopupShow()
        {
            PopulateInAppCatalogItems(inAppBundleItems);
        }
    }
}
