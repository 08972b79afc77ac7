/*
 * Loads the castle level through Scenes.Build and checks the HUD that HudManager puts over it.
 * Cases cover money, stars and resources on opening, damage popups and the strike counter in a
 * fight, and parry and block icons. They also cover ready items, ki powers, simple and extended
 * dialogues, and the cinematic bars. LoadLevel caches the player and the Ronin enemy, so those
 * fields are valid only after it runs, and each call replaces them. Widgets anchored to the world
 * are compared against OnScreen's projection with AssertNear's tolerance.
 */
using System.IO;
using System.Linq;
using Host;
using Ui;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The HUD of the castle level, as HudManager opens it and the fight and the dialogues drive it.</summary>
    public class HudTests : EngineTest
    {
        /// <summary>
        /// Set by LoadLevel, and in the ready-item test directly from PlayerComponent.Instance
        /// after Program.Run.
        /// </summary>
        private PlayerComponent player;
        private EnemyComponent ronin;

        public HudTests()
        {
            // Also reset by EngineTest; SceneBuilder is set here so that SceneManager.LoadScene
            // builds the level.
            PauseManager.virtualStickActivationStatus = true;
            Engine.SceneBuilder = Scenes.Build;
        }

        private void LoadLevel()
        {
            SceneManager.LoadScene("Level_A_AkoCastle");
            // Two frames pass before the instances are read and the HUD is checked.
            Engine.RunFrames(2);
            player = PlayerComponent.Instance;
            ronin = GameObject.Find("Ronin").GetComponent<EnemyComponent>();
        }

        /// <summary>Where the HUD puts a widget over a point of the world: through the main camera's viewport into the UI camera's.</summary>
        private static Vector3 OnScreen(Transform target)
        {
            Vector3 viewport = Camera.main.WorldToViewportPoint(target.position);
            // The depth from the main camera is dropped, so only the viewport's x and y fractions
            // carry over to the UI camera.
            viewport.z = 0f;
            return UIManager.Instance.UiCamera.ViewportToWorldPoint(viewport);
        }

        private static void AssertNear(Vector3 expected, Vector3 actual)
        {
            // Positions count as equal within 0.01 units; the message shows both vectors on
            // failure.
            Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", got " + actual);
        }

        [Fact]
        public void HudOpensWithTheMoneyAndTheStarsOfThePointThenSlidesTheResourcesInWhileIdle()
        {
            LoadLevel();
            // The level is completed with the flags true, false, true and then loaded again. The
            // HUD then shows Star1 and Star3 but not Star2.
            WorldMapManager.Instance.CompleteLevel(GameState.STATE.Level_A_AkoCastle, true, false, true);
            LoadLevel();

            UIHudWindow hud = Find<UIHudWindow>("UIHudWindow");
            Assert.Equal(1f, hud.Panel.alpha);
            Assert.True(hud.InteractionEnabled);
            Assert.Equal("1,250", Find<UILabel>("MoneyLabel").text);
            Assert.True(Shown("Star1") && !Shown("Star2") && Shown("Star3"));
            Assert.False(Shown("TimedRewardButton"));
            // Resources start 120 units up. After 3.5 idle seconds they have slid down to their
            // rest position.
            Assert.Equal(new Vector3(0f, 120f, 0f), GameObject.Find("Resources").transform.localPosition);

            Engine.RunSeconds(3.5f);
            Assert.Equal(Vector3.zero, GameObject.Find("Resources").transform.localPosition);
        }

        [Fact]
        public void MonsOfAKilledEnemyShowAsAPopupAndOnTheLabelAfterAWhile()
        {
            LoadLevel();
            // Health is lowered to 5 so that a single attack kills the Ronin.
            ronin.Healthable.SetHealth(5f);
            Tap("AttackButton");
            Engine.RunSeconds(0.8f);
            Assert.True(ronin.IsDead());
            // Right after the kill the label still shows the old sum; the new money reaches it
            // only later.
            Assert.Equal("1,250", Find<UILabel>("MoneyLabel").text);

            // Waits at most 100 frames for the label to change. If it never changes, the next
            // assertion fails instead of the loop hanging.
            for (int i = 0; i < 100 && Find<UILabel>("MoneyLabel").text == "1,250"; i++) Engine.RunFrame();
            Assert.Equal("1,275", Find<UILabel>("MoneyLabel").text);
            // Exactly one popup, showing the gain of 25, the difference between 1,275 and 1,250.
            Assert.Equal("+25", Find<Transform>("MoneyEarnedContainer").GetComponentsInChildren<UILabel>().Single().text);
        }

        [Fact]
        public void KillingTheRoninRaisesThePlayersLevelWithTheEffectAndNoticeForAWhile()
        {
            LoadLevel();
            ronin.Healthable.SetHealth(5f);
            Tap("AttackButton");
            Engine.RunSeconds(0.8f);
            Assert.Equal(2, player.GetLevel());
            Assert.Equal("2", Find<UILabel>("LevelLabel").text);
            // The level-up effect is spawned as a child of the player, so it moves with them.
            Assert.Same(player.transform, Find<Transform>("LevelUpFX(Clone)").parent);

            Engine.RunSeconds(1.5f);
            // After 1.5 more seconds both the notice and the effect are gone.
            Assert.False(Shown("LevelUp") || Shown("LevelUpFX(Clone)"));
        }

        [Fact]
        public void ChangeWeaponButtonShowsInCombatAndEachTapSwapsTheWeaponInUse()
        {
            LoadLevel();
            Assert.False(Shown("ChangeWeaponButton"));
            // The attack puts the player in combat, which shows the button. Tap runs a frame
            // before the second name, so the button is found.
            Tap("AttackButton", "ChangeWeaponButton");
            Engine.RunSeconds(0.8f);
            Assert.True(Shown("WakizashiGraphic") && !Shown("KatanaGraphic"));
            // The Katana's durability stays at 40 while the Wakizashi's drops below 30, showing
            // the swing used the swapped weapon.
            Assert.Equal((40f, true), (Find<Item>("Katana").AttritionData.CurrentDurability, Find<Item>("Wakizashi").AttritionData.CurrentDurability < 30f));

            Tap("ChangeWeaponButton");
            Assert.True(Shown("KatanaGraphic") && !Shown("WakizashiGraphic"));
        }

        [Fact]
        public void HitsShowTheDamageOverTheEnemyAndCountStrikesUntilThePlayerStops()
        {
            LoadLevel();
            Tap("AttackButton");
            Engine.RunSeconds(0.8f);
            UIHudFloatingText text = Object.FindObjectsOfType<UIHudFloatingText>().Single();
            // The popup shows the damage dealt, 100 minus the remaining health, rounded to a whole
            // number.
            Assert.Equal(Mathf.RoundToInt(100f - ronin.GetHealth()).ToString(), text.GetComponent<UILabel>().text);
            // The popup sits at or above the enemy's head as projected to the UI, with 0.01 of
            // slack.
            Assert.True(text.transform.position.y > OnScreen(ronin.HeadPivot).y - 0.01f);
            // The strike count is drawn with digit sprites; one strike uses only the first
            // character.
            Assert.Equal("GUI_number_1", Find<UISprite>("FirstCharacter").spriteName);
            Assert.False(Shown("SecondCharacter"));
            Assert.Equal(1f, Find<UIWidget>("StrikeCharacters").alpha);

            Tap("AttackButton");
            Engine.RunSeconds(0.8f);
            Assert.Equal("GUI_number_2", Find<UISprite>("FirstCharacter").spriteName);

            // After four seconds without hits the popups are gone and both strike widgets have
            // faded to zero.
            Engine.RunSeconds(4f);
            Assert.Empty(Object.FindObjectsOfType<UIHudFloatingText>());
            Assert.Equal(0f, Find<UIWidget>("StrikeCharacters").alpha);
            Assert.Equal(0f, Find<UIWidget>("StrikeBackground").alpha);
        }

        [Fact]
        public void StrikeWordShowsAtItsCount()
        {
            LoadLevel();
            // Five attacks with 0.8 s between them. The word must not show before any of them, and
            // it appears only after the fifth.
            for (int strikes = 1; strikes <= 5; strikes++)
            {
                Assert.NotEqual("Good", Find<UILabel>("StrikeText").text);
                Tap("AttackButton");
                Engine.RunSeconds(0.8f);
            }
            Assert.Equal("Good", Find<UILabel>("StrikeText").text);
            Assert.Equal("GUI_number_5", Find<UISprite>("FirstCharacter").spriteName);
        }

        private void EnemyWindsUp()
        {
            // The wind-up is forced directly: lock onto the player, play a downward attack,
            // announce the plan, then give 0.1 s for the icon to appear.
            var controller = ronin.GetComponent<AbstractCharacterController>();
            ronin.SetLockTarget(player);
            controller.AttackAnimation(MeleeWeapon.AttackDirection.Down);
            controller.OnPlanToAttack();
            Engine.RunSeconds(0.1f);
        }

        [Fact]
        public void ParryIconFollowsTheEnemyInItsWindUpAndATapOnItParries()
        {
            LoadLevel();
            EnemyWindsUp();
            UIParryIcon icon = Find<UIParryIcon>("ParryIcon(Clone)");
            Assert.Same(Find<Transform>("CombatContainer"), icon.transform.parent);
            // After the enemy moves one unit, the icon must follow it to its projected pivot on
            // the next frame.
            ronin.transform.position += new Vector3(1f, 0f, 0f);
            Engine.RunFrame();
            AssertNear(OnScreen(ronin.UiParryIconPivot), icon.transform.position);

            // The tap parries the attack, confirms the icon, locks the player onto the Ronin and
            // adds a popup ending in "Parry".
            Tap("ParryIcon(Clone)");
            Assert.Equal(CharacterComponent.AttackState.Parried, ronin.CurrentAttackState);
            Assert.True(icon.IsConfirmed);
            Assert.Same(ronin, player.LockTarget);
            Assert.Contains(Object.FindObjectsOfType<UIHudFloatingText>(), t => t.GetComponent<UILabel>().text.EndsWith("Parry"));
            Engine.RunSeconds(0.6f);
            Assert.False(Shown("ParryIcon(Clone)"));
        }

        [Fact]
        public void ParryIconGoesWhenTheWindUpEndsUnparried()
        {
            LoadLevel();
            EnemyWindsUp();
            Assert.True(Shown("ParryIcon(Clone)"));
            // Without a tap, one second is enough for the wind-up to end and the icon to go.
            Engine.RunSeconds(1f);
            Assert.False(Shown("ParryIcon(Clone)"));
        }

        [Fact]
        public void BlockIconGivesWayToTheGuardAndComesBackOverThePlayerWhenItDrops()
        {
            LoadLevel();
            // The first long tap comes before CanShowBlockIcon is set, so no icon shows.
            EasyTouch.RaiseLongTapStart(new Gesture());
            EasyTouch.RaiseLongTapEnd(new Gesture());
            Engine.RunFrame();
            Assert.False(Shown("BlockIcon"));

            HudManager.Instance.CanShowBlockIcon = true;
            EasyTouch.RaiseLongTapStart(new Gesture());
            Engine.RunFrame();
            // While the guard is up the player defends and the icon stays hidden.
            Assert.True(PlayerController.Instance.IsDefending());
            Assert.False(Shown("BlockIcon"));
            // Once the guard drops, the icon returns over the player's pivot, following the 0.5
            // unit move.
            EasyTouch.RaiseLongTapEnd(new Gesture());
            player.transform.position += new Vector3(0.5f, 0f, 0f);
            Engine.RunFrame();
            AssertNear(OnScreen(player.UiParryIconPivot), Find<Transform>("BlockIcon").position);
        }

        [Fact]
        public void ReadyItemClickedIsUsedOnceInItsCooldownAndTheLastOneEmptiesTheSelector()
        {
            // The script clicks the first fixed item twice in a row. The quantity checked below
            // shows that only one of the two clicks used an item, since the second came during the
            // cooldown.
            Program.Run("Level_A_AkoCastle", new StringReader("wait 0.5\nclick FixedReadyItem0\nclick FixedReadyItem0\n"));
            player = PlayerComponent.Instance;
            Item riceBalls = player.Equipment.Slots[3];
            // With the virtual stick on, the fixed container is used and the slidable one stays
            // hidden.
            Assert.False(Shown("ReadyItemsContainer"));
            Assert.Equal("GUI_item_riceball", Find<UISprite>("FixedReadyItem0").spriteName);
            Assert.Equal(1, riceBalls.ItemData.Quantity);
            Assert.Equal("1", Find<UILabel>("FixedReadyItem0Quantity").text);
            // With one kind of ready item there is no second fixed slot.
            Assert.False(Shown("FixedReadyItem1"));

            // This later tap uses the last rice ball. The slot is emptied, the item is destroyed
            // (Unity's == null) and the fixed container is hidden.
            Tap("FixedReadyItem0");
            Assert.Null(player.Equipment.Slots[3]);
            Assert.True(riceBalls == null);
            Assert.False(Shown("FixedReadyItemsContainer"));
        }

        [Fact]
        public void KiPowerOptionSlidesOutAndInvokesThePowerForItsKiWithItsEffectShown()
        {
            LoadLevel();
            var controller = PlayerController.Instance;
            float ki = player.Healthable.Health;
            float attackSpeed = controller.AttackSpeed;
            Assert.Equal("GUI_kipower_fallingleafs_on", Find<UISprite>("KiPower0").spriteName);

            // While the options are collapsed, tapping the power costs no ki.
            Tap("KiPower0");
            Assert.Equal(ki, player.Healthable.Health);
            Tap("KiPowersButton");
            Engine.RunSeconds(0.3f);
            // After 0.3 s the options have slid out to 100 units up.
            Assert.Equal(new Vector3(0f, 100f, 0f), GameObject.Find("KiPowerOptions").transform.localPosition);
            Tap("KiPower0");

            // Invoking the power costs 20 ki and multiplies the attack speed by 1.5. It adds one
            // active effect with the power's sprite and a label of 6.
            Assert.Equal(ki - 20f, player.Healthable.Health);
            Assert.Equal(attackSpeed * 1.5f, controller.AttackSpeed, 3);
            UIActiveEffect effect = Find<UIGrid>("ActiveEffects").GetComponentsInChildren<UIActiveEffect>().Single();
            Assert.Equal("GUI_kipower_fallingleafs_on", effect.GetComponent<UISprite>().spriteName);
            Assert.Equal("6", effect.GetComponentInChildren<UILabel>().text);
            Assert.True(Shown("KiPower0Cooldown"));
            Tap("KiPowersButton");
            // A second invoke while the cooldown shows costs nothing more.
            Tap("KiPower0");
            Assert.Equal(ki - 20f, player.Healthable.Health);

            Engine.RunSeconds(6.1f);
            // After 6.1 s the attack speed is back and the effect icon is gone.
            Assert.Equal(attackSpeed, controller.AttackSpeed, 3);
            Assert.Empty(Find<UIGrid>("ActiveEffects").GetComponentsInChildren<UIActiveEffect>());
        }

        private HudManager.DialogLineStruct Line(CharacterComponent owner, string text, float time, byte side)
        {
            // side is a byte; the extended dialogue uses the LEFT_SIDE and RIGHT_SIDE constants
            // for it.
            return new HudManager.DialogLineStruct { owner = owner, text = text, time = time, side = side };
        }

        [Fact]
        public void SimpleDialogueFollowsEachSpeakerAndATapSkipsItsLastLine()
        {
            LoadLevel();
            // Two one-second lines from different speakers; the bubble is expected to move to
            // whoever is speaking.
            UIHudSimpleDialogueComponent bubble = HudManager.Instance.PlaySimpleDialog(new[] { Line(ronin, "Halt!", 1f, 0), Line(player, "Stand aside.", 1f, 0) }, true);
            ronin.transform.position += new Vector3(-1f, 0f, 0f);
            Engine.RunFrame();
            Assert.Equal("Halt!", Find<UILabel>("BubbleText").text);
            AssertNear(OnScreen(ronin.HeadPivot), bubble.transform.position);

            // After 1.1 s the second line shows and the bubble sits over the player's head.
            Engine.RunSeconds(1.1f);
            Assert.Equal("Stand aside.", Find<UILabel>("BubbleText").text);
            AssertNear(OnScreen(player.HeadPivot), bubble.transform.position);

            // Tapping during the last line completes the dialogue, empties the text and hides the
            // bubble sprite.
            Tap("Bubble");
            Assert.True(bubble.DialoguesCompleted);
            Assert.Equal("", Find<UILabel>("BubbleText").text);
            Assert.False(Find<UISprite>("Bubble").enabled);

            // Configuring new lines clears DialoguesCompleted, so the bubble can be reused.
            bubble.ConfigureSimpleDialogue(new[] { Line(ronin, "Halt!", 1f, 0) }, true);
            Assert.False(bubble.DialoguesCompleted);
        }

        [Fact]
        public void ExtendedDialogueAdvancesByTapAndFromOutsideThenCloses()
        {
            LoadLevel();
            // The first line is on the left side and the second on the right; the speaker shown
            // switches with each line.
            HudManager.Instance.PlayExtendedDialog(new[] { Line(ronin, "Who goes there?", 2f, HudManager.DialogLineStruct.LEFT_SIDE), Line(player, "A ronin.", 2f, HudManager.DialogLineStruct.RIGHT_SIDE) });
            Assert.True(HudManager.Instance.IsPlayingExtendedDialogue());
            Assert.Equal("Who goes there?", Find<UILabel>("ExtendedDialogueText").text);
            Assert.True(Shown("LeftSpeaker") && !Shown("RightSpeaker") && Shown("TapToContinue"));
            // Both sticks are hidden while the extended dialogue plays.
            Assert.False(Shown("LeftStick") || Shown("RightStick"));

            Tap("ExtendedDialogue");
            Assert.Equal("A ronin.", Find<UILabel>("ExtendedDialogueText").text);
            Assert.True(!Shown("LeftSpeaker") && Shown("RightSpeaker"));

            // Advancing from code on the last line closes the dialogue just as a tap would.
            HudManager.Instance.AdvanceExtendedDialog();
            Assert.False(HudManager.Instance.IsPlayingExtendedDialogue());
            Assert.False(Shown("ExtendedDialogue"));
        }

        [Fact]
        public void CinematicBarsSlideInOverAHudWithoutItsButtonsAndOutAgain()
        {
            LoadLevel();
            // The bars rest 400 units off each edge. In 0.5 s they slide to ±320, and the HUD
            // buttons hide while they are in.
            Assert.Equal(new Vector3(0f, 400f, 0f), GameObject.Find("TopBar").transform.localPosition);

            HudManager.Instance.ShowCinematicBars();
            Engine.RunSeconds(0.5f);
            Assert.Equal(new Vector3(0f, 320f, 0f), GameObject.Find("TopBar").transform.localPosition);
            Assert.Equal(new Vector3(0f, -320f, 0f), GameObject.Find("BottomBar").transform.localPosition);
            Assert.False(Shown("HudPauseButton") || Shown("PlayerBustButton") || Shown("KiPowers") || Shown("FixedReadyItems"));

            HudManager.Instance.CloseCinematicBars();
            Engine.RunSeconds(0.5f);
            Assert.Equal(new Vector3(0f, 400f, 0f), GameObject.Find("TopBar").transform.localPosition);
            Assert.Equal(new Vector3(0f, -400f, 0f), GameObject.Find("BottomBar").transform.localPosition);
            Assert.True(Shown("HudPauseButton") && Shown("PlayerBustButton") && Shown("KiPowers") && Shown("FixedReadyItems"));
        }
    }
}
