/*
 * Tests the shop windows opened from the castle HUD. ShopSceneTest loads the castle level in its
 * constructor, so every test starts with a fresh scene and player. Part reads a component under a
 * shown object, and Packed lists the pack as "Name xQuantity". ShopTests taps through the windows
 * with Tap, reads labels with Find and Shown, and checks mon, pack contents and button states. The
 * numbers trace buying at the listed price, selling at half, and quantity pricing at the unit
 * price times the amount.
 */
using System.Linq;
using Host;
using SmartObjects;
using Store;
using Ui;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The castle level, whose HUD opens the shop, offer, daily rewards and storage windows.</summary>
    public abstract class ShopSceneTest : EngineTest
    {
        /// <summary>
        /// Read after the constructor's two frames, once the level scene is running.
        /// </summary>
        protected PlayerComponent player;

        protected ShopSceneTest()
        {
            Engine.SceneBuilder = Scenes.Build;
            SceneManager.LoadScene("Level_A_AkoCastle");
            Engine.RunFrames(2);
            player = PlayerComponent.Instance;
        }

        /// <summary>A part of a shown object, by its path under it.</summary>
        protected static T Part<T>(string name, string path)
        {
            return Find<Transform>(name).Find(path).GetComponent<T>();
        }

        /// <summary>The items in the player's pack, quest items ("Q_...") aside.</summary>
        protected string[] Packed()
        {
            // Each entry reads like "Arrows x4". Only Ids starting with Q_ are left out; other
            // items, whatever their Id, are listed.
            return player.Backpack.Items.Where(item => !item.ItemData.Id.StartsWith("Q_")).Select(item => item.ItemData.Name + " x" + item.ItemData.Quantity).ToArray();
        }
    }

    /// <summary>The shop opened from the HUD's vendor buttons: buying and selling for mon, the filters, the quantity
    /// pop-up, the in-app bundle; and the smith's upgrade window.</summary>
    public class ShopTests : ShopSceneTest
    {
        [Fact]
        public void MerchantSellsTheShowcasedItemForMonAndRefusesItBeyondThePlayersMon()
        {
            Tap("MerchantButton");
            // The player starts with 1,250 mon and the showcased item costs 900.
            Assert.Equal("1,250", Find<UILabel>("ShopMon").text);
            Assert.Equal("900", Find<UILabel>("ShowcasePrice").text);

            Tap("Showcase");
            // 1250 - 900 = 350 left, and the Wakizashi is in the pack.
            Assert.Equal(350, player.GetMon());
            Assert.Equal(new[] { "Wakizashi x1" }, Packed());
            Assert.Equal("350", Find<UILabel>("ShopMon").text);

            // The Kabuto is shown and tapped, but with 350 mon the purchase is refused: mon and
            // pack stay unchanged.
            Tap("ShopSlot1", "Showcase");
            Assert.Equal("Kabuto", Part<UILabel>("Showcase", "Name").text);
            Assert.Equal("25", Part<UILabel>("Showcase", "HelmAndArmor/Protection").text);
            Assert.Equal(350, player.GetMon());
            Assert.Equal(new[] { "Wakizashi x1" }, Packed());
        }

        [Fact]
        public void SellingGivesHalfThePriceForTheItemOrForPartOfTheStack()
        {
            // Buys the Wakizashi (leaving 350), then opens the quantity pop-up for the arrows in
            // slot 2.
            Tap("MerchantButton", "Showcase", "ShopSlot2", "Showcase");
            // With 20 arrows at most, a slider value of 0.2 picks 4. At 25 each that is 100 mon:
            // 350 - 100 = 250.
            Find<UISlider>("QuantitySlider").value = 0.2f;
            Tap("QuantityBuyButton");
            Assert.Equal(new[] { "Wakizashi x1", "Arrows x4" }, Packed());
            Assert.Equal(250, player.GetMon());

            Tap("SellTab");
            // Selling offers half the 900 price, 450, which brings mon to 700.
            Assert.Equal("450", Find<UILabel>("ShowcasePrice").text);
            Tap("Showcase");
            Assert.Equal(700, player.GetMon());
            Assert.Equal(new[] { "Arrows x4" }, Packed());

            Tap("Showcase");
            Assert.Equal("Sell", Find<UILabel>("QuantityBuyLabel").text);
            // Selling one arrow at the default quantity of 1 gives half of 25, rounded down to 12:
            // 700 + 12 = 712.
            Tap("QuantityBuyButton");
            Assert.Equal(712, player.GetMon());
            Assert.Equal(new[] { "Arrows x3" }, Packed());
        }

        [Fact]
        public void FilterListsOnlyItsCategory()
        {
            Tap("MerchantButton", "FilterConsumables");
            // Consumables fill only slots 0 and 1, and the showcase moves to their first item.
            Assert.True(Shown("ShopSlot0") && Shown("ShopSlot1") && !Shown("ShopSlot2"));
            Assert.Equal("Arrows", Part<UILabel>("Showcase", "Name").text);

            Tap("FilterWeapons");
            Assert.True(Shown("ShopSlot0") && !Shown("ShopSlot1"));
            Tap("FilterAll");
            Assert.True(Shown("ShopSlot3") && !Shown("ShopSlot4"));
        }

        [Fact]
        public void QuantityPopUpPricesTheQuantityAndDisablesBuyWhenTooDear()
        {
            Tap("MerchantButton", "ShopSlot2", "Showcase");
            var buy = Find<UIButton>("QuantityBuyButton");
            // Arrows: 1 of at most 20, at 25 each.
            Assert.Equal("1", Find<UILabel>("CurrentQuantity").text);
            Assert.Equal("20", Find<UILabel>("TotalQuantity").text);
            Assert.Equal("25", Find<UILabel>("TotalPrice").text);

            // At slider 1 all 20 are chosen: 20 × 25 = 500, within the 1,250 mon, so Buy stays
            // enabled.
            Find<UISlider>("QuantitySlider").value = 1f;
            Assert.Equal("20", Find<UILabel>("CurrentQuantity").text);
            Assert.Equal("500", Find<UILabel>("TotalPrice").text);
            Assert.True(buy.isEnabled);

            Tap("QuantityCancelButton", "ShopSlot3", "Showcase");
            // The item in slot 3 costs 1,500, more than the 1,250 mon, so the price turns red and
            // Buy is disabled. Tapping it anyway buys nothing.
            Assert.Equal("1500", Find<UILabel>("TotalPrice").text);
            Assert.Equal(Color.red, Find<UILabel>("TotalPrice").color);
            Assert.False(buy.isEnabled);
            Tap("QuantityBuyButton");
            Assert.Empty(Packed());
            Assert.Equal(1250, player.GetMon());
        }

        [Fact]
        public void InAppBundleIsShownOnTheCardAndTheStoreAnswersItsPurchaseUnpaid()
        {
            Tap("IAPVendorButton");
            Assert.Equal("Samurai Bundle", Part<UILabel>("InAppItem", "Name").text);
            // Tapping a bundle entry shows that item on the card; entry 1 is a Kabuto with
            // protection 25.
            Tap("InAppBundleItem1");
            Assert.Equal("25", Part<UILabel>("InAppItem", "HelmAndArmor/Protection").text);
            Tap("InAppBundleItem0");
            Assert.Equal("Golden katana", Part<UILabel>("InAppItem", "Name").text);
            Assert.Equal("$4.99", Find<UILabel>("InAppPrice").text);

            // An unpaid purchase only logs that it was not paid and adds nothing to the pack.
            Tap("InAppItem");
            Assert.Contains("[StoreBilling] purchase of com.example.game.samurai_bundle not paid", Engine.Logs);
            Assert.Empty(Packed());

            // AnswerPaidForTests changes static store state, so the finally block resets it even
            // if the tap throws; otherwise it would leak into other tests.
            StoreBilling.AnswerPaidForTests(true);
            try
            {
                Tap("InAppItem");
            }
            finally
            {
                StoreBilling.AnswerPaidForTests(false);
            }
            // A paid bundle puts both of its items into the pack.
            Assert.Equal(new[] { "Golden katana x1", "Kabuto x1" }, Packed());
        }

        [Fact]
        public void SmithsUpgradeWindowShowsHisNextLevelWhoseYesPaysItOnlyWhenThePlayerHasAllItAsks()
        {
            Tap("SmithButton");
            // Level 1 asks for 500 mon, 2 koku and 1 Smith scroll.
            Assert.Equal(("1", "500", "2", "1", "Smith scroll"), (Find<UILabel>("UpgradeLevel").text, Find<UILabel>("UpgradeMon").text,
                Find<UILabel>("UpgradeKoku").text, Find<UILabel>("UpgradeScroll").text, Find<UILabel>("UpgradeScrollName").text));
            Assert.Equal("GUI_item_Iron Suneate", Find<UISprite>("UpgradeItem6").spriteName);
            // Only the mon check shows, since the player has mon but neither koku nor scroll. Yes
            // then takes nothing.
            Assert.True(Shown("UpgradeMonCheck") && !Shown("UpgradeKokuCheck") && !Shown("UpgradeScrollCheck"));
            Tap("UpgradeYes");
            Assert.Equal(1250, player.GetMon());

            GameObject chest = GameObject.Find("Chest");
            // Unlocking the chest and standing on it for two frames gathers its loot before the
            // window is reopened.
            chest.GetComponent<LootHolder>().Unlock();
            player.transform.position = chest.transform.position;
            Engine.RunFrames(2);
            Tap("CloseUpgrade", "SmithButton", "UpgradeYes");
            // This time Yes pays: 1250 - 500 = 750, and koku drops to a quantity of 1.
            Assert.Equal(750, player.GetMon());
            Assert.Equal(1, player.Backpack.GetQuestItemById("C_Koku").ItemData.Quantity);
            // The window now shows level 2 at 1,000 mon. With only 750, Yes is disabled.
            Assert.Equal(("2", "1000"), (Find<UILabel>("UpgradeLevel").text, Find<UILabel>("UpgradeMon").text));
            Assert.False(Find<UIButton>("UpgradeYes").enabled);

            // 250 more makes 1,000, so Yes pays level 2: the scroll is gone from the pack and the
            // window closes.
            player.AddMon(250);
            Tap("CloseUpgrade", "SmithButton", "UpgradeYes");
            Assert.Null(player.Backpack.GetQuestItemById("C_Smith_Scroll"));
            Assert.False(Shown("UIShopUpgradeWindow"));
        }
    }
}
