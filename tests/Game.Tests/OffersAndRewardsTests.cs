/*
 * Drives the shop scene's offer popup, player storage and daily rewards through taps, then checks
 * labels, shown parts and what ends up packed. Tap, Find, Part, Shown, Packed and dataPath come
 * from the ShopSceneTest base. The daily reward cases write dailyrewards.json under dataPath to
 * set the last collection day and streak, then reopen the window so it reads that state.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Host;
using Ui;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The offer window from the HUD's offer popup, the player storage from the UIManager's test-window entry,
    /// and the daily rewards from the HUD's timed-reward button.</summary>
    public class OffersAndRewardsTests : ShopSceneTest
    {
        [Fact]
        public void OfferPopupShowsTheOfferWhosePurchaseTheStoreAnswersUnpaid()
        {
            Tap("OfferPopupButton");
            Assert.Equal("Ronin Offer", Find<UILabel>("OfferName").text);
            Assert.Equal("$1.99", Find<UILabel>("OfferPrice").text);
            Assert.Equal("Twenty arrows and three elixirs.", Find<UILabel>("OfferCardDescription").text);
            // Of the bundle items, item 1 is shown and item 2 is hidden.
            Assert.True(Shown("OfferBundleItem1") && !Shown("OfferBundleItem2"));
            Assert.Equal("20", Part<UILabel>("OfferBundleItem0", "Quantity").text);
            Assert.True(Part<Transform>("OfferBundle", "Current").gameObject.activeSelf);

            Tap("OfferCard");
            // Tapping the card logs an unpaid purchase, and nothing is packed.
            Assert.Contains("[StoreBilling] purchase of com.example.game.ronin_offer not paid", Engine.Logs);
            Assert.Empty(Packed());
        }

        [Fact]
        public void OfferCardShowsOnlyThePanelsAndDurabilityOfItsItem()
        {
            Tap("OfferPopupButton");
            var card = Find<UIOfferItem>("OfferCard");
            // A bare item with no data set, used to check that type-specific panels hide.
            Item plain = Scenes.Make("Plain").AddComponent<Item>();
            card.UpdateSlot(Find<Item>("Katana"), "");
            Engine.RunFrame();
            Transform durability = Part<Transform>("OfferCard", "Weapon/Durability");
            Assert.True(durability.gameObject.activeSelf);

            card.UpdateSlot(plain, "");
            Engine.RunFrame();
            Assert.False(durability.gameObject.activeSelf);

            // Once the item is a helm, the whole Weapon panel hides, not only its durability.
            Engine.SetField(plain.ItemData, "type", ItemData.TypeEnum.Helm);
            card.UpdateSlot(plain, "");
            Engine.RunFrame();
            Assert.False(Part<Transform>("OfferCard", "Weapon").gameObject.activeSelf);
        }

        [Fact]
        public void ArmourStatsReadTheirDotDecimalsUnderACommaDecimalCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma. The finally restores the culture so later cases
            // are unaffected.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Tap takes the names in order: open the vendor, pick bundle item 1, then shop
                // slot 1.
                Tap("IAPVendorButton", "InAppBundleItem1", "ShopSlot1");
                Assert.Equal("25", Part<UILabel>("InAppItem", "HelmAndArmor/Protection").text);
                Assert.Equal("25", Part<UILabel>("Showcase", "HelmAndArmor/Protection").text);
                // The kabuto is item 1 of the shop window's private inAppBundle.
                Item kabuto = ((UIShopWindow.InAppBundleData)Engine.GetField(Find<UIShopWindow>("UIShopWindow"), "inAppBundle")).items[1];

                Tap("CloseShop", "OfferPopupButton");
                var card = Find<UIOfferItem>("OfferCard");
                UILabel protection = Part<UILabel>("OfferCard", "HelmAndArmor/Protection");
                card.UpdateSlot(kabuto, "");
                Engine.RunFrame();
                Assert.Equal("25", protection.text);

                // The offer's showcase card on the same parts.
                var showcase = card.gameObject.AddComponent<UIOfferShowcaseItem>();
                // Copies each non-public instance field of the showcase whose name and type match
                // one on the card. The showcase then drives the card's own labels, and fields
                // without a match stay unset.
                foreach (FieldInfo field in typeof(UIOfferShowcaseItem).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                {
                    FieldInfo part = typeof(UIOfferItem).GetField(field.Name, BindingFlags.Instance | BindingFlags.NonPublic);
                    if (part != null && part.FieldType == field.FieldType) field.SetValue(showcase, part.GetValue(card));
                }
                // frameSprite has no matching field on the card, so it is set separately.
                Engine.SetField(showcase, "frameSprite", card.gameObject.AddComponent<UISprite>());
                // Clearing the label first proves the showcase itself writes the 25.
                protection.text = "";
                showcase.UpdateSlot(kabuto, 2000);
                Engine.RunFrame();
                Assert.Equal("25", protection.text);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>The item slot of the given list (Pack or Storage), by its place in the list.</summary>
        private static GameObject Slot(string list, int index)
        {
            // The slot path is <list>Grid, then the child at index, then its StorageItem.
            return Find<Transform>(list + "Grid").GetChild(index).Find("StorageItem").gameObject;
        }

        [Fact]
        public void StorageShowsThePlayersLevelAndMovesAnItemToThePackAndBack()
        {
            Backpack storage = GameObject.Find("PlayerStorage").GetComponent<Backpack>();
            Tap("StorageButton");
            Assert.Equal("1", Find<UILabel>("PlayerLevel").text);
            Assert.False(Shown("CarryArea"));

            // Picking a stored item shows only the area that moves it into the pack.
            UICamera.Tap(Slot("Storage", 0));
            Engine.RunFrame();
            Assert.True(Shown("CarryArea") && !Shown("StoreArea"));
            Tap("CarryArea");
            Assert.Equal(new[] { "Yumi x0" }, Packed());
            Assert.Empty(storage.Items);
            Assert.False(Shown("CarryArea"));

            // In the pack list, Yumi is the slot at index 1.
            UICamera.Tap(Slot("Pack", 1));
            Engine.RunFrame();
            Tap("StoreArea");
            Assert.Empty(Packed());
            Assert.Equal("Yumi", storage.Items[0].ItemData.Name);
        }

        private static int Today
        {
            // Whole local days since 1 Jan 1970: 2 Jan 1970 gives 1.
            get { return (int)(DateTime.Now.Date - new DateTime(1970, 1, 1)).TotalDays; }
        }

        /// <summary>Saves the daily rewards as collected on that day, after that many days in a row.</summary>
        private void SaveCollected(int day, int daysInARow)
        {
            var data = new TimedRewardManager.DailyRewardsData { lastCollectedDay = day, daysInARow = daysInARow };
            // Overwrites the saved state. Each caller reopens the window afterwards so the new
            // values are read.
            File.WriteAllText(Path.Combine(dataPath, "dailyrewards.json"), JsonUtility.ToJson(data));
        }

        /// <summary>The timed-reward button is hidden in a level until a step shows it, as ShowTimedRewardGameAction does.</summary>
        private static void OpenDailyRewards()
        {
            HudManager.Instance.SetTimedRewardButtonActive(true);
            Tap("TimedRewardButton");
        }

        [Fact]
        public void DailyRewardIsCollectedOnceADayOnDaysInARow()
        {
            OpenDailyRewards();
            Assert.True(Part<Transform>("Day1", "Today").gameObject.activeSelf);
            Tap("CollectButton");
            Assert.Equal(new[] { "Rice ball x1" }, Packed());
            Assert.False(Shown("CollectButton"));
            Assert.True(Part<Transform>("Day1", "Check").gameObject.activeSelf);

            Tap("CloseDailyRewards");
            OpenDailyRewards();
            // Reopening on the same day offers nothing more to collect.
            Assert.False(Shown("CollectButton"));

            // Collected yesterday with a streak of 1, so today counts as Day 2.
            SaveCollected(Today - 1, 1);
            Tap("CloseDailyRewards");
            OpenDailyRewards();
            Assert.True(Part<Transform>("Day2", "Today").gameObject.activeSelf);
            Tap("CollectButton");
            Assert.Equal(new[] { "Rice ball x3" }, Packed());
        }

        [Fact]
        public void TimedRewardWarningShowsWhileTodaysRewardWaits()
        {
            OpenDailyRewards();
            Assert.True(Shown("TimedRewardWarning"));
            Tap("CollectButton");
            Assert.False(Shown("TimedRewardWarning"));

            // Reloading the level keeps today's collection, so the warning stays hidden.
            SceneManager.LoadScene("Level_A_AkoCastle");
            Engine.RunFrames(2);
            HudManager.Instance.SetTimedRewardButtonActive(true);
            Assert.False(Shown("TimedRewardWarning"));
        }

        [Fact]
        public void AMissedDayOrAFullWeekStartsTheWeekOver()
        {
            // The last collection was two days ago, so a day was missed and the streak restarts at
            // Day 1.
            SaveCollected(Today - 2, 3);
            OpenDailyRewards();
            Assert.False(Part<Transform>("Day1", "Check").gameObject.activeSelf);
            Tap("CollectButton");
            Assert.Equal(new[] { "Rice ball x1" }, Packed());

            // Yesterday closed a full seven-day streak, so the week starts over.
            SaveCollected(Today - 1, 7);
            Tap("CloseDailyRewards");
            OpenDailyRewards();
            Tap("CollectButton");
            Assert.Equal(new[] { "Rice ball x2" }, Packed());
        }
    }
}
