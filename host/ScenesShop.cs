// The level's shop, offer, daily rewards and player storage: their windows, registered on the HUD's UI
// root, the managers that fill them, and the items they deal in, as item assets.
using System;
using System.Linq;
using System.Reflection;
using Ui;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The vendors behind the HUD's vendor buttons, with the smith's two levels, the offer of the moment,
        /// the week's daily rewards, and the UIManager's test-window entry, which opens the player storage
        /// from a button.
        /// </summary>
        private static void BuildShop()
        {
            Add<VendorsManager>(Make("VendorsManager"), "smithSpriteName", "GUI_vendor_smith", "smithUpgradeItem", ItemAsset("C_Smith_Scroll", "Smith scroll", ItemData.TypeEnum.Weapon, 0, true, 1),
                "smithLevels", new[] { SmithLevel("Iron", "Village smith", 500, 2), SmithLevel("Steel", "Castle smith", 1000, 1) });
            Item arrows = ItemAsset("C_Arrows", "Arrows", ItemData.TypeEnum.Weapon, 0, true, 20);
            Item elixir = ItemAsset("C_Elixir", "Elixir", ItemData.TypeEnum.Weapon, 2, true, 3);
            Set(Made<OfferManager>(), "productId", "com.example.game.ronin_offer", "productName", "Ronin Offer", "textureName", "RoninOffer",
                "flavor", "For a limited time", "description", "Twenty arrows and three elixirs.", "price", "$1.99", "items", new[] { arrows, elixir });
            Set(Made<TimedRewardManager>(), "weekItems", Enumerable.Range(1, 7).Select(day => ItemAsset("I_RiceBall", "Rice ball", ItemData.TypeEnum.Weapon, 0, true, day)).ToArray());
            UIManager manager = Made<UIManager>();
            Engine.SetField(manager, "testWindowToOpen", UIEnumIdentifier.UIPlayerStorageWindow);
            Button("StorageButton", manager.transform, manager, "OpenTestWindowUnintegrated");
        }

        /// <summary>The component of a root made for the scene being built.</summary>
        private static T Made<T>() where T : Component
        {
            return roots.Select(root => root.GetComponent<T>()).First(component => component != null);
        }

        /// <summary>Fills serialized fields of a component made before: name, value...</summary>
        private static T Set<T>(T target, params object[] fields) where T : Component
        {
            for (int i = 0; i < fields.Length; i += 2) Engine.SetField(target, (string)fields[i], fields[i + 1]);
            return target;
        }

        /// <summary>An item asset: its id, name, icon, kind and quality, and a stack's quantity.</summary>
        private static Item ItemAsset(string id, string name, ItemData.TypeEnum type, int quality, bool stackable, int quantity)
        {
            var item = Engine.CreatePrefab(name).AddComponent<Item>();
            Engine.SetField(item.ItemData, "id", id);
            Engine.SetField(item.ItemData, "name", name);
            Engine.SetField(item.ItemData, "spriteIconName", "GUI_item_" + name);
            Engine.SetField(item.ItemData, "type", type);
            Engine.SetField(item.ItemData, "quality", quality);
            Engine.SetField(item.ItemData, "stackable", stackable);
            item.ItemData.Quantity = quantity;
            return item;
        }

        /// <summary>A sword asset with its stats and wear.</summary>
        private static Item SwordAsset(string id, string name, float damage)
        {
            Item item = ItemAsset(id, name, ItemData.TypeEnum.Weapon, 1, false, 1);
            Engine.SetField(item.ItemData, "hasAttrition", true);
            Engine.SetField(item.WeaponData, "damage", damage);
            Engine.SetField(item.WeaponData, "range", 16f);
            Engine.SetField(item.WeaponData, "speed", 1.2f);
            Engine.SetField(item.AttritionData, "durability", 30f);
            return item;
        }

        /// <summary>A helm asset whose armour effect gives protection, encumbrance and deflection.</summary>
        private static Item HelmAsset(string id, string name)
        {
            Item item = ItemAsset(id, name, ItemData.TypeEnum.Helm, 2, false, 1);
            Engine.SetField(item.ItemData, "hasAttrition", true);
            Engine.SetField(item.ItemData, "hasEffect", true);
            foreach (string[] field in new[] { new[] { "effectId", "Armor" }, new[] { "arg0", "1.25" }, new[] { "arg1", "0.9" }, new[] { "arg2", "7" } }) Engine.SetField(item.EffectData, field[0], field[1]);
            Engine.SetField(item.AttritionData, "durability", 50f);
            return item;
        }

        /// <summary>A script on its own object that a tap sends to the method, as the item prefabs wire it.</summary>
        private static T Tapped<T>(string name, Transform parent, string method) where T : MonoBehaviour
        {
            GameObject go = Make(name, Vector3.zero, parent);
            var script = go.AddComponent<T>();
            go.AddComponent<UIButton>().onClick.Add(new EventDelegate(script, method));
            return script;
        }

        /// <summary>An item slot's parts that its script has: the icon, its quality frame, its stack size and its
        /// highlight (hidden).</summary>
        private static T Slot<T>(T slot) where T : Component
        {
            Transform t = slot.transform;
            GameObject current = Make("Current", Vector3.zero, t);
            current.SetActive(false);
            object[] parts = { "sprite", Widget<UISprite>("Icon", t), "frameSprite", Widget<UISprite>("Frame", t), "quantityLabel", Widget<UILabel>("Quantity", t), "currentItemSprite", current };
            for (int i = 0; i < parts.Length; i += 2)
            {
                for (Type type = typeof(T); type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    FieldInfo field = type.GetField((string)parts[i], BindingFlags.Instance | BindingFlags.NonPublic);
                    if (field != null && field.FieldType.IsInstanceOfType(parts[i + 1])) field.SetValue(slot, parts[i + 1]);
                }
            }
            return slot;
        }

        /// <summary>An item card's name, picture and stats: a weapon's, a helm's or armour's, another item's effect.</summary>
        private static T Card<T>(T card) where T : Component
        {
            Transform t = card.transform;
            Set(card, "nameLabel", Widget<UILabel>("Name", t), "texture", Widget<UITexture>("Picture", t));
            GameObject weapon = Make("Weapon", Vector3.zero, t);
            Engine.SetField(card, "weaponContainer", weapon);
            foreach (string stat in new[] { "Range", "Damage", "Speed", "Defense", "Critical", "Durability" }) Engine.SetField(card, "weapon" + stat + "Label", Widget<UILabel>(stat, weapon.transform));
            GameObject armor = Make("HelmAndArmor", Vector3.zero, t);
            Engine.SetField(card, "helmAndArmorContainer", armor);
            foreach (string stat in new[] { "Protection", "Encumbrance", "Deflection", "Durability" }) Engine.SetField(card, "helmAndArmor" + stat + "Label", Widget<UILabel>(stat, armor.transform));
            GameObject general = Make("General", Vector3.zero, t);
            return Set(card, "generalContainer", general, "generalEffectDescriptionLabel", Widget<UILabel>("Effect", general.transform));
        }

        /// <summary>
        /// The shop: the vendor's items (a sword, a helm too dear for the player's mon, a stack of arrows and
        /// one of elixirs), its category filters, catalog slots, showcase and quantity pop-up, the buy and
        /// sell tabs, and the in-app bundle.
        /// </summary>
        private static GameObject ShopWindow(Transform parent)
        {
            GameObject go = Make("UIShopWindow", Vector3.zero, parent);
            var window = go.AddComponent<UIShopWindow>();
            Transform t = go.transform;
            Item kabuto = HelmAsset("H_Kabuto", "Kabuto");
            object[] vendorItems =
            {
                ShopItem(SwordAsset("W_Wakizashi", "Wakizashi", 1.4f), 900, ItemsManager.ItemCategorieEnum.Weapons), ShopItem(kabuto, 2000, ItemsManager.ItemCategorieEnum.Armors),
                ShopItem(ItemAsset("C_Arrows", "Arrows", ItemData.TypeEnum.Weapon, 0, true, 20), 25, ItemsManager.ItemCategorieEnum.Consumables),
                ShopItem(ItemAsset("C_Elixir", "Elixir", ItemData.TypeEnum.Weapon, 2, true, 3), 1500, ItemsManager.ItemCategorieEnum.Consumables),
            };
            var filters = Enumerable.Range(0, 4).Select(i => Set(Tapped<UIShopFilterCategorie>("Filter" + (ItemsManager.ItemCategorieEnum)i, t, "OnFilterClick"),
                "window", window)).ToArray();
            foreach (var filter in filters) Engine.SetField(filter, "sprite", filter.gameObject.AddComponent<UISprite>());
            var slots = Enumerable.Range(0, 6).Select(i => Slot(Set(Tapped<UIShopDragAndDropItem>("ShopSlot" + i, t, "OnTap"), "window", window))).ToArray();
            var showcase = Card(Set(Tapped<UIShopShowcaseItem>("Showcase", t, "OnTap"), "window", window, "frameSprite", Widget<UISprite>("ShowcaseFrame", t), "priceLabel", Widget<UILabel>("ShowcasePrice", t)));
            Button("BuyTab", t, window, "OnBuyTabClick");
            Button("SellTab", t, window, "OnSellTabClick");
            Button("CloseShop", t, window, "Close");

            var inAppItem = Card(Set(Tapped<UIShopInAppItem>("InAppItem", t, "OnTap"), "window", window, "inAppDescription", Widget<UILabel>("InAppDescription", t),
                "priceLabel", Widget<UILabel>("InAppPrice", t), "percentLabel", Widget<UILabel>("InAppPercent", t)));
            foreach (string tag in new[] { "bestDealContainer", "topSellerConatiner", "takeALookContainer", "percentConatiner" }) Engine.SetField(inAppItem, tag, Make(tag, Vector3.zero, t));
            var bundle = Slot(Set(Tapped<UIShopInAppCatalogBundle>("InAppBundle", t, "OnTap"), "window", window));
            Engine.SetField(bundle, "sprite", bundle.gameObject.AddComponent<UITexture>());
            var bundleSlots = Enumerable.Range(0, 3).Select(i => Slot(Set(Tapped<UIShopInAppCatalogItem>("InAppBundleItem" + i, t, "OnTap"), "window", window))).ToArray();
            object bundleData = Data(typeof(UIShopWindow), "InAppBundleData", "productId", "com.example.game.samurai_bundle", "productName", "Samurai Bundle",
                "textureName", "SamuraiBundle", "description", "A katana of gold and a kabuto.", "price", "$4.99", "items", new[] { SwordAsset("W_GoldenKatana", "Golden katana", 2.2f), kabuto });

            Set(window, "vendorItems", vendorItems, "filters", filters, "catalogSlots", slots, "showcaseItem", showcase, "quantityPopUp", QuantityPopUp(window),
                "monLabel", Widget<UILabel>("ShopMon", t), "inAppBundle", bundleData, "inAppItem", inAppItem, "inAppCatalogBundle", bundle, "inAppCatalogItemSlots", bundleSlots);
            return go;
        }

        private static object ShopItem(Item item, int price, ItemsManager.ItemCategorieEnum categorie)
        {
            return Data(typeof(UIShopWindow), "ShopItemData", "item", item, "price", price, "categorie", categorie);
        }

        /// <summary>The pop-up that asks how many of a stack: its slider, total, and buy and cancel buttons.</summary>
        private static UIShopQuantityPopUp QuantityPopUp(UIShopWindow window)
        {
            GameObject go = Make("QuantityPopUp", Vector3.zero, window.transform);
            var popUp = go.AddComponent<UIShopQuantityPopUp>();
            Transform t = go.transform;
            var slider = Widget<UISlider>("QuantitySlider", t);
            slider.onChange.Add(new EventDelegate(popUp, "UpdateCurrentQuantity"));
            UIButton buy = Button("QuantityBuyButton", t, popUp, "OnBuyButtonClick");
            Button("QuantityCancelButton", t, popUp, "OnCancelButtonClick");
            return Set(popUp, "uiShopWindow", window, "quantitySlider", slider, "buyButton", buy, "buyButtonLabel", Widget<UILabel>("QuantityBuyLabel", buy.transform),
                "currentQuantityLabel", Widget<UILabel>("CurrentQuantity", t), "totalQuantityLabel", Widget<UILabel>("TotalQuantity", t),
                "totalPriceMonLabel", Widget<UILabel>("TotalPrice", t), "buyButtonStartColor", Color.white);
        }

        /// <summary>A level of the smith: what it asks (mon, koku, one smith scroll) and the seven pieces of armour
        /// the window shows for it.</summary>
        private static object SmithLevel(string metal, string title, int price, int koku)
        {
            return Data(typeof(VendorsManager), "VendorLevelData", "title", title, "dialog", "Bring me what it takes, and I forge in " + metal.ToLower() + ".",
                "price", price, "koku", koku, "item", 1, "items", new[] { "Kabuto", "Sode", "Sode", "Do", "Haidate", "Kote", "Suneate" }
                    .Select(piece => ItemAsset("A_" + metal + piece, metal + " " + piece, ItemData.TypeEnum.Armor, 1, false, 1)).ToArray());
        }

        /// <summary>The vendor's upgrade window: the vendor's title, words, picture and level, the seven items of the
        /// level, what it asks with a check for each, its yes button, which greys out, and its close button.</summary>
        private static GameObject ShopUpgradeWindow(Transform parent)
        {
            GameObject go = Make("UIShopUpgradeWindow", Vector3.zero, parent);
            var window = go.AddComponent<UIShopUpgradeWindow>();
            Transform t = go.transform;
            UIButton yes = Button("UpgradeYes", t, window, "OnYesButtonClick");
            yes.gameObject.AddComponent<UISprite>();
            Button("CloseUpgrade", t, window, "Close");
            Set(window, "yesButton", yes, "yesButtonLabel", Widget<UILabel>("UpgradeYesLabel", yes.transform), "yesButtonDisableColor", Color.grey,
                "items", Enumerable.Range(0, 7).Select(i => Widget<UISprite>("UpgradeItem" + i, t)).ToArray(), "vendorTitle", Widget<UILabel>("UpgradeTitle", t),
                "upgradeDialog", Widget<UILabel>("UpgradeDialog", t), "vendorButton", Widget<UISprite>("UpgradeVendor", t), "vendorLevelLabel", Widget<UILabel>("UpgradeLevel", t),
                "scrollName", Widget<UILabel>("UpgradeScrollName", t));
            foreach (string cost in new[] { "Mon", "Koku", "Scroll" })
            {
                Set(window, cost.ToLower() + "Quantity", Widget<UILabel>("Upgrade" + cost, t), cost.ToLower() + "Check", Widget<UISprite>("Upgrade" + cost + "Check", t).gameObject);
            }
            return go;
        }

        /// <summary>The offer window: the offer's header, its card (tapped to accept), its bundle entry and items,
        /// and its close button.</summary>
        private static GameObject OfferWindow(Transform parent)
        {
            GameObject go = Make("UIOfferWindow", Vector3.zero, parent);
            var window = go.AddComponent<UIOfferWindow>();
            Transform t = go.transform;
            var card = Card(Set(Tapped<UIOfferItem>("OfferCard", t, "OnTap"), "window", window, "offerDescription", Widget<UILabel>("OfferCardDescription", t),
                "newPriceLabel", Widget<UILabel>("OfferCardPrice", t)));
            var bundle = Slot(Set(Tapped<UIOfferInAppCatalogBundle>("OfferBundle", t, "OnTap"), "offerWindow", window));
            Engine.SetField(bundle, "sprite", bundle.gameObject.AddComponent<UITexture>());
            var items = Enumerable.Range(0, 3).Select(i => Slot(Widget<UIShopInAppCatalogItem>("OfferBundleItem" + i, t))).ToArray();
            Set(window, "currentOfferTexture", Widget<UITexture>("OfferPicture", t), "currentOfferItemNameLabel", Widget<UILabel>("OfferName", t),
                "currentOfferItemDescriptionLabel", Widget<UILabel>("OfferDescription", t), "currentOfferNewPriceLabel", Widget<UILabel>("OfferPrice", t),
                "offerItemSlot", new[] { card }, "inAppCatalogBundle", bundle, "inAppCatalogItemSlots", items,
                "buttonAcceptOffer", card.GetComponent<UIButton>(), "buttonCloseOffer", Button("CloseOffer", t, window, "Close"));
            return go;
        }

        /// <summary>The daily rewards: a slot for each day of the week (a direct child of the window), the
        /// collect button and the close button.</summary>
        private static GameObject DailyRewardsWindow(Transform parent)
        {
            GameObject go = Make("UIDailyRewardsWindow", Vector3.zero, parent);
            var window = go.AddComponent<UIDailyRewardsWindow>();
            Transform t = go.transform;
            var days = Enumerable.Range(0, 7).Select(i => Widget<UIDailyRewardsDay>("Day" + (i + 1), t)).ToArray();
            for (int i = 0; i < days.Length; i++)
            {
                Transform day = days[i].transform;
                GameObject check = Widget<UISprite>("Check", day).gameObject;
                GameObject today = Make("Today", Vector3.zero, day);
                GameObject tomorrow = Make("Tomorrow", Vector3.zero, day);
                foreach (GameObject hidden in new[] { check, today, tomorrow }) hidden.SetActive(false);
                Set(days[i], "dayId", i, "labelDay", Widget<UILabel>("DayLabel", day), "spriteItemIlustration", Widget<UISprite>("Icon", day), "labelItemQuantity", Widget<UILabel>("Quantity", day),
                    "spriteCheck", check.GetComponent<UISprite>(), "containerTodayBanner", today, "containerTomorrowBanner", tomorrow, "containerDay", Make("DayNumber", Vector3.zero, day),
                    "spriteSlotBackground", Widget<UISprite>("Background", day), "spriteFrame", Widget<UISprite>("Frame", day));
            }
            Set(window, "days", days, "buttonCollect", Button("CollectButton", t, window, "OnCollectButtonClick"), "lastDayBg", Widget<UISprite>("LastDayBackground", t),
                "lastDayShine", Widget<UISprite>("LastDayShine", t));
            Button("CloseDailyRewards", t, window, "Close");
            return go;
        }

        /// <summary>
        /// The player storage: the pack's and the storage's lists, each a scroll view with its drag area and
        /// grid, the slot prefab they are filled with, the store and carry areas (hidden), and the close
        /// button; the storage itself, a chest with a bow in it, is kept by the window's controller.
        /// </summary>
        private static GameObject PlayerStorageWindow(Transform parent)
        {
            GameObject go = Make("UIPlayerStorageWindow", Vector3.zero, parent);
            var window = go.AddComponent<UIPlayerStorageWindow>();
            Transform t = go.transform;
            foreach (string list in new[] { "interactor", "storage" })
            {
                string name = list == "interactor" ? "Pack" : "Storage";
                var scrollView = Widget<UIScrollView>(name + "List", t);
                var drag = Widget<UIDragScrollView>(name + "DragArea", t);
                drag.scrollView = scrollView;
                Set(window, list + "ScrollView", scrollView, list + "DragScrollView", drag, list + "ItemsGrid", Widget<UIGrid>(name + "Grid", scrollView.transform));
            }
            foreach (var area in new[] { UIPlayerStorageWindow.PlayerStorageSlotTypeEnum.Store, UIPlayerStorageWindow.PlayerStorageSlotTypeEnum.Carry })
            {
                GameObject areaObject = Set(Tapped<UIPlayerStorageDragAndDropItem>(area + "Area", t, "OnTap"), "type", area).gameObject;
                areaObject.SetActive(false);
                Engine.SetField(window, area == UIPlayerStorageWindow.PlayerStorageSlotTypeEnum.Store ? "storeArea" : "carryArea", areaObject);
            }
            GameObject slotPrefab = UiPrefab("StorageItemSlot");
            var slot = Slot(Tapped<UIPlayerStorageDragAndDropItem>("StorageItem", slotPrefab.transform, "OnTap"));
            slot.gameObject.AddComponent<UIDragScrollView>();
            Button("CloseStorage", t, window, "OnCloseButtonClick");
            Set(window, "itemSlotPrefab", slotPrefab, "playerLevelLabel", Widget<UILabel>("PlayerLevel", t));

            GameObject chest = Make("PlayerStorage");
            Item bow = Make("Yumi", Vector3.zero, chest.transform).AddComponent<Item>();
            Engine.SetField(bow.ItemData, "id", "W_Yumi");
            Engine.SetField(bow.ItemData, "name", "Yumi");
            Add<PlayerStorageController>(go, "storage", Add<Backpack>(chest, "startingItems", new[] { bow }));
            return go;
        }
    }
}
