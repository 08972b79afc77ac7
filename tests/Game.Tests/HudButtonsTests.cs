/*
 * Taps the castle level's HUD buttons through the UI camera and checks what each one opens. It
 * also checks that the touch controls move the player again afterwards. The class builds on
 * ShopSceneTest and uses its player field. WalkedSouth is the shared check that the left stick
 * works. It releases the stick before returning, so later steps start from rest.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The castle level's HUD buttons: the player sheet, the pause menu, the cook's, priest's and world
    /// map's buttons; and the touch controls given back after a dialogue and the sheet.</summary>
    public class HudButtonsTests : ShopSceneTest
    {
        /// <summary>Where the player stands after the left stick is held forward (south) for a second.</summary>
        private float WalkedSouth()
        {
            // Forward on the stick moves toward -z, so before minus after is positive when the
            // player walked south.
            float before = player.transform.position.z;
            Find<ETCJoystick>("LeftStick").Drive(new Vector2(0f, 1f));
            Engine.RunSeconds(1f);
            // Released so the stick does not keep driving the player through the following steps.
            Find<ETCJoystick>("LeftStick").Drive(Vector2.zero);
            return before - player.transform.position.z;
        }

        [Fact]
        public void ShrineComposersAnswerInTheDialogueBoxGivesTheLeftStickBack()
        {
            // The player walks diagonally for two seconds and waits two more. The test expects
            // this to start a dialogue that hides the left stick.
            Find<ETCJoystick>("LeftStick").Drive(new Vector2(1f, -1f));
            Engine.RunSeconds(2f);
            Find<ETCJoystick>("LeftStick").Drive(Vector2.zero);
            Engine.RunSeconds(2f);
            Assert.False(Shown("LeftStick"));

            // Tapping the dialogue and waiting ten seconds should end it and hand the stick back.
            Tap("ExtendedDialogue");
            Engine.RunSeconds(10f);
            Assert.True(WalkedSouth() > 1f);
        }

        [Fact]
        public void BustOpensTheSheetWithTheLevelMonKiAndEquipmentReadAgainEachTimeAndASecondTapClosesIt()
        {
            Tap("PlayerBustButton");
            Assert.Equal("1", Find<UILabel>("SheetLevel").text);
            Assert.Equal("1,250", Find<UILabel>("SheetMon").text);
            Assert.Equal("100", Find<UILabel>("SheetKi").text);
            // The sheet lists one equipment name per line, joined with "\n".
            Assert.Equal("Katana\nWakizashi\nRiceBalls", Find<UILabel>("SheetEquipment").text);

            Tap("PlayerBustButton");
            Assert.False(Shown("UIPlayerSheetWindow"));
            // The money and ki are changed while the sheet is closed. The values shown on
            // reopening prove the sheet reads them again rather than caching them: 1,250 − 250
            // gives 1,000, and health 60 shows as Ki 60.
            player.AddMon(-250);
            player.Healthable.SetHealth(60f);
            Tap("PlayerBustButton");
            Assert.Equal("1,000", Find<UILabel>("SheetMon").text);
            Assert.Equal("60", Find<UILabel>("SheetKi").text);
        }

        [Fact]
        public void ClosingTheSheetGivesTheTouchControlsBack()
        {
            Tap("PlayerBustButton");
            Assert.False(Shown("LeftStick"));

            Tap("PlayerBustButton");
            Assert.True(WalkedSouth() > 1f);
        }

        [Fact]
        public void PauseStopsTimeInThePauseStateAndResumeRestoresBothAndTheControls()
        {
            Tap("HudPauseButton");
            float time = Time.time;
            Engine.RunSeconds(1f);
            Assert.Equal(GameManager.GameplayState.PAUSE, GameManager.GetGameplayState());
            // Time.time stays the same across a full second of frames while paused.
            Assert.Equal(time, Time.time);
            Assert.False(Shown("VirtualControls"));

            Tap("ResumeButton");
            Assert.False(Shown("PausePanel"));
            Assert.Equal(GameManager.GameplayState.RUNNING, GameManager.GetGameplayState());
            // Resume must restore the time scale to 1 as well as the RUNNING state.
            Assert.Equal(1f, Time.timeScale);
            Assert.True(WalkedSouth() > 1f);
        }

        [Fact]
        public void VirtualStickButtonSwitchesToTouchInputWithTheSlidableReadyItemsAndBack()
        {
            // Each name is tapped with a frame after it: open pause, switch the stick off, resume.
            Tap("HudPauseButton", "VirtualStickButton", "ResumeButton");
            // EngineTest resets this static for each test, so the flag starts true and this tap
            // turns it false.
            Assert.False(PauseManager.virtualStickActivationStatus);
            Assert.False(Shown("LeftStick") || Shown("VirtualButtons") || Shown("FixedReadyItemsContainer"));
            // GameObject.Find only returns active objects and the pause panel is closed by now, so
            // the label is reached through Transform.Find from UI Root.
            Assert.Equal("Enable Virtual Stick", GameObject.Find("UI Root").transform.Find("PausePanel/VirtualStickButton/VirtualStickStatus").GetComponent<UILabel>().text);

            // Opens the slidable selector and uses its first item; the rice balls in slot 3 are
            // left at one.
            Tap("ReadyItemsButton", "ReadyItem0");
            Assert.Equal(1, player.Equipment.Slots[3].ItemData.Quantity);

            Tap("HudPauseButton", "VirtualStickButton", "ResumeButton");
            // Switching back shows the stick, the buttons and the fixed ready items, and hides the
            // slidable container.
            Assert.True(Shown("LeftStick") && Shown("VirtualButtons") && Shown("FixedReadyItemsContainer"));
            Assert.False(Shown("ReadyItemsContainer"));
        }

        [Fact]
        public void CookAndPriestOpenTheShopAndTheWorldMapButtonLoadsTheWorldMap()
        {
            Tap("CookButton");
            Assert.True(Shown("UIShopWindow"));
            Tap("CloseShop", "PriestButton");
            Assert.True(Shown("UIShopWindow"));

            Tap("WorldMapButton");
            // One more frame for the requested scene load to take effect.
            Engine.RunFrame();
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        }
    }
}
