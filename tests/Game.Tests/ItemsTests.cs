/*
 * Builds small scenes from code and checks how equipping, wear, attack directions, the backpack,
 * ranged shots and the parry icon behave. MakeItem, MakeSword and MakeHero create GameObjects
 * through Scenes and set private data fields with Engine.SetField. Each case builds all its
 * objects first, then calls the inherited Load(), and only then starts asserting or subscribing to
 * events. Item, equipment and weapon state changes only through the calls each case makes, so
 * every assert reflects the steps that come before it.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ItemsTests : EngineTest
    {
        /// <summary>
        /// Sets the id first and then reads dataFields as name/value pairs, so a pair that also
        /// names "id" overwrites it. An odd count makes the last name read past the end of the
        /// array.
        /// </summary>
        private static Item MakeItem(string name, Transform parent, string id, params object[] dataFields)
        {
            GameObject go = Scenes.Make(name, Vector3.zero, parent);
            var item = go.AddComponent<Item>();
            Engine.SetField(item.ItemData, "id", id);
            // Steps by two, so ("type", Weapon, "hasAttrition", true) sets exactly two fields on
            // ItemData.
            for (int i = 0; i < dataFields.Length; i += 2) Engine.SetField(item.ItemData, (string)dataFields[i], dataFields[i + 1]);
            return item;
        }

        /// <summary>
        /// Gives the katana 10 durability, 10 left and a breakPoint of 0.2. With these numbers the
        /// wear case sees it weakened at 2 left and broken at 0. Its single graphic controller is
        /// the weapon's only graphic object.
        /// </summary>
        private static MeleeWeapon MakeSword(Transform parent)
        {
            Item item = MakeItem("Katana", parent, "W_Katana", "type", ItemData.TypeEnum.Weapon, "hasAttrition", true);
            Engine.SetField(item.WeaponData, "weaponClass", WeaponData.ClassEnum.OneHandedSwift);
            Engine.SetField(item.AttritionData, "durability", 10f);
            Engine.SetField(item.AttritionData, "currentDurability", 10f);
            Engine.SetField(item.AttritionData, "breakPoint", 0.2f);
            GameObject graphic = Scenes.Make("KatanaGraphic", Vector3.zero, item.transform);
            var graphicController = graphic.AddComponent<WeaponGraphicController>();
            return Scenes.Add<MeleeWeapon>(item.gameObject, "graphicObjects", new[] { graphicController });
        }

        /// <summary>
        /// The hand is a child of the hero, one unit up. Weapons parented to it are expected to
        /// stay there once equipped.
        /// </summary>
        private static GameObject MakeHero(out Transform hand)
        {
            GameObject hero = Scenes.Make("Hero");
            hero.AddComponent<CharacterComponent>();
            hand = Scenes.Make("RightHand", Vector3.up, hero.transform).transform;
            return hero;
        }

        [Fact]
        public void StartingWeaponIsEquippedInHandAtStart()
        {
            Transform hand;
            GameObject hero = MakeHero(out hand);
            MeleeWeapon sword = MakeSword(hand);
            Scenes.Add<EquipmentManager>(hero, "startingItems", new[] { sword.GetComponent<Item>() });
            // Load runs only after every component and its startingItems are in place, so the
            // EquipmentManager starts with the sword already listed.
            Load();

            var equipment = hero.GetComponent<EquipmentManager>();
            // The first starting item lands in slot 0. It also becomes the character's primary
            // weapon, and the CharacterComponent becomes its wielder.
            Assert.Same(sword.Item, equipment.Slots[0]);
            Assert.Same(sword, hero.GetComponent<Character>().PrimaryWeapon);
            Assert.Same(hero.GetComponent<CharacterComponent>(), sword.GetWielder());
            Assert.Same(hand, sword.transform.parent);
            Item found;
            Assert.True(equipment.TryGetItemById("W_Katana", out found));
            Assert.Same(sword.Item, found);
            // A failed lookup returns false and leaves the out value null, not the item found
            // earlier.
            Assert.False(equipment.TryGetItemById("W_Nothing", out found));
            Assert.Null(found);
            // OnInstantiated ran: the directions are built and the graphic is hidden.
            Assert.True(sword.IsAvailableAttackDirection(MeleeWeapon.AttackDirection.UpLeft));
            Assert.False(sword.GetGraphicController().gameObject.activeSelf);

            // Unequip clears both the slot and the character's PrimaryWeapon.
            equipment.Unequip(sword.Item);
            Assert.Null(equipment.Slots[0]);
            Assert.Null(hero.GetComponent<Character>().PrimaryWeapon);
        }

        [Fact]
        public void WeaponWearsWeakensOnceAndBreaks()
        {
            Transform hand;
            GameObject hero = MakeHero(out hand);
            MeleeWeapon sword = MakeSword(hand);
            Scenes.Add<EquipmentManager>(hero, "startingItems", new[] { sword.GetComponent<Item>() });
            Load();
            int weakened = 0;
            int broken = 0;
            // Each handler counts how many times its event is raised, so the later checks can
            // prove it happens only once.
            sword.Item.OnWeakened += item => weakened++;
            sword.Item.OnBroken += item => broken++;

            // 10 - 5 = 5 left, which is above the weak point, so nothing is raised.
            sword.DealDurabilityDamage(5);
            Assert.Equal(5f, sword.Item.AttritionData.CurrentDurability);
            Assert.Equal(0, weakened);
            Assert.False(sword.IsBroken());

            // 5 - 3 = 2 left, which reaches the weak point and raises OnWeakened once.
            sword.DealDurabilityDamage(3);
            Assert.Equal(1, weakened);
            Assert.True(sword.Item.AttritionData.IsWeakened);

            // 2 - 2 = 0 left, so the sword breaks. OnWeakened is not raised a second time.
            sword.DealDurabilityDamage(2);
            Assert.Equal(1, weakened);
            Assert.True(sword.IsBroken());
            Assert.Equal(1, broken);

            // Damage to a sword that is already broken does not raise OnBroken again.
            sword.DealDurabilityDamage(1);
            Assert.Equal(1, broken);
        }

        [Fact]
        public void WeaponOnARackWithoutCharacterUnequips()
        {
            // The rack has no CharacterComponent, so unequipping has no wielder or primary weapon
            // to clear, yet the slot must still empty.
            GameObject rack = Scenes.Make("Rack");
            MeleeWeapon sword = MakeSword(rack.transform);
            var equipment = Scenes.Add<EquipmentManager>(rack, "startingItems", new[] { sword.GetComponent<Item>() });
            Load();

            equipment.Unequip(sword.Item);
            Assert.Null(equipment.Slots[0]);
        }

        [Fact]
        public void PickRandomAvailableAttackDirectionFindsTheOnlyEnabledOne()
        {
            Transform hand;
            GameObject hero = MakeHero(out hand);
            MeleeWeapon sword = MakeSword(hand);
            Scenes.Add<EquipmentManager>(hero, "startingItems", new[] { sword.GetComponent<Item>() });
            Load();
            // Reads the private array by reflection and edits it in place, leaving Right as its
            // only true entry.
            var directions = (bool[])Engine.GetField(sword, "availableAttackDirections");
            for (int i = 0; i < directions.Length; i++) directions[i] = i == (int)MeleeWeapon.AttackDirection.Right;

            // Forty draws in a row must all return Right, which rules out picking a disabled
            // direction.
            for (int i = 0; i < 40; i++)
            {
                Assert.Equal(MeleeWeapon.AttackDirection.Right, sword.PickRandomAvailableAttackDirection());
            }
        }

        [Fact]
        public void BackpackPacksStacksAndGivesQuestItemsBack()
        {
            Transform hand;
            GameObject hero = MakeHero(out hand);
            var backpack = Scenes.Add<Backpack>(hero);
            GameObject ground = Scenes.Make("Ground");
            Item key = MakeItem("Key", ground.transform, "Q_Key");
            // Both charms share the id C_Charm and are stackable, holding 2 and 3.
            Item charm = MakeItem("Charm", ground.transform, "C_Charm", "stackable", true, "quantity", 2);
            Item charm2 = MakeItem("Charm2", ground.transform, "C_Charm", "stackable", true, "quantity", 3);
            Load();
            Item lastPacked = null;
            int packs = 0;
            backpack.OnItemPacked += item => { lastPacked = item; packs++; };

            backpack.Pack(key);
            Assert.Same(key, lastPacked);
            Assert.True(key.IsInsideBackpack());
            // Packing moves the item under the object that holds the Backpack, here the hero.
            Assert.Same(hero.transform, key.transform.parent);
            backpack.Pack(charm);
            // charm2 merges into charm: 2 + 3 = 5. OnItemPacked still fires, but it reports the
            // stack that stays, so there are three packs in total.
            backpack.Pack(charm2);
            Assert.Same(charm, lastPacked);
            Assert.Equal(5, charm.ItemData.Quantity);
            Assert.Equal(3, packs);

            Assert.Same(key, backpack.GetQuestItemById("Q_Key"));
            // After the quest item is unpacked, its id lookup returns null and it no longer counts
            // as inside.
            backpack.UnpackQuestItem(key);
            Assert.Null(backpack.GetQuestItemById("Q_Key"));
            Assert.False(key.IsInsideBackpack());
            // With the key out, the charm stack is expected at slot index 0.
            Assert.Equal(0, charm.SlotIndex);
        }

        [Fact]
        public void LongRangeShotConsumesItsQuantityAndTheAmmunition()
        {
            Transform hand;
            GameObject hero = MakeHero(out hand);
            // The bow uses a quantity of 5 and depends on items with the id A_Arrow.
            Item bowItem = MakeItem("Bow", hand, "W_Bow", "type", ItemData.TypeEnum.Weapon, "useQuantity", true, "quantity", 5);
            Engine.SetField(bowItem.WeaponData, "weaponClass", WeaponData.ClassEnum.LongBow);
            Engine.SetField(Engine.GetField(bowItem, "dependenceData"), "dependenceItemId", "A_Arrow");
            var bowGraphic = Scenes.Make("BowGraphic", Vector3.zero, bowItem.transform).AddComponent<WeaponGraphicController>();
            var bow = Scenes.Add<LongRangeWeapon>(bowItem.gameObject, "graphicObjects", new[] { bowGraphic });
            Item arrows = MakeItem("Arrows", hero.transform, "A_Arrow", "useQuantity", true, "quantity", 1);
            // startingItems is indexed by slot, so the bow goes into slot 1 and the single arrow
            // into slot 7.
            var equipment = Scenes.Add<EquipmentManager>(hero, "startingItems", new[] { null, bowItem, null, null, null, null, null, arrows });
            Load();

            Assert.True(bow.HasAmmunition());
            // One shot costs one bow use and one arrow: 5 → 4 and 1 → 0. The empty arrow item then
            // leaves slot 7.
            bow.Shoot(hand.position, Vector3.forward);
            Assert.Equal(4, bowItem.ItemData.Quantity);
            Assert.Equal(0, arrows.ItemData.Quantity);
            Assert.Null(equipment.Slots[7]);
            Assert.False(bow.HasAmmunition());

            // With no ammunition left, the shot changes nothing and the bow's quantity stays at 4.
            bow.Shoot(hand.position, Vector3.forward);
            Assert.Equal(4, bowItem.ItemData.Quantity);
        }

        [Fact]
        public void ParryIconFollowsItsTargetOnScreenAndGoesAfterConfirmation()
        {
            Scenes.UiRoot();
            GameObject mainCamera = Scenes.Make("MainCamera", new Vector3(0f, 0f, -10f));
            // The tag lets Camera.main find this camera for the projection in expected().
            mainCamera.tag = "MainCamera";
            mainCamera.AddComponent<Camera>();
            GameObject target = Scenes.Make("Target", new Vector3(1f, 2f, 0f));
            GameObject iconObject = Scenes.Make("ParryIcon");
            Scenes.Box(iconObject, Vector3.one, false);
            var sprite = iconObject.AddComponent<UISprite>();
            var icon = Scenes.Add<UIParryIcon>(iconObject, "iconSprite", sprite, "perfectSpriteName", "perfect", "confirmedSpriteName", "confirmed");
            Load();
            // Projects the target into the main camera's viewport, drops the depth and maps the
            // point into the UI camera's world space.
            System.Func<Vector3> expected = () =>
            {
                Vector3 viewport = Camera.main.WorldToViewportPoint(target.transform.position);
                viewport.z = 0f;
                return Ui.UIManager.Instance.UiCamera.ViewportToWorldPoint(viewport);
            };

            icon.SetTargetToFollow(target.transform);
            Assert.True(Vector3.Distance(expected(), iconObject.transform.position) < 0.0001f);
            target.transform.position = new Vector3(-2f, 0f, 3f);
            // After the target moves, one frame is enough for the icon to follow it.
            Engine.RunFrame();
            Assert.True(Vector3.Distance(expected(), iconObject.transform.position) < 0.0001f);

            icon.SetupPerfectState();
            Assert.Equal("perfect", sprite.spriteName);
            // Confirming swaps the sprite and disables the collider at once. The icon object is
            // destroyed between 0.3 s and 0.6 s later.
            icon.ConfirmAndDestroyInADelayedTime();
            Assert.Equal("confirmed", sprite.spriteName);
            Assert.False(iconObject.GetComponent<Collider>().enabled);
            Engine.RunSeconds(0.3f);
            Assert.NotNull(GameObject.Find("ParryIcon"));
            Engine.RunSeconds(0.3f);
            Assert.Null(GameObject.Find("ParryIcon"));
        }
    }
}
