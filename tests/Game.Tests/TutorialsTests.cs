/*
 * Runs the castle level's tutorial steps end to end and checks what each one shows. Each test
 * loads the level, starts a step by moving the player or activating a named GameAction, then
 * advances simulated time and checks the tap gesture, the side tutorial panel, the HUD side flags
 * and the notification labels. The times passed to RunSeconds add up across a test, so each check
 * falls inside a window where a widget must still show or must already be gone.
 */
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The castle level's tutorial composer: its gesture, its side tutorial and its notifications.</summary>
    public class TutorialsTests : EngineTest
    {
        public TutorialsTests()
        {
            // The scene builder must be set before LoadScene, so that loading the level by name
            // builds its objects.
            Engine.SceneBuilder = Scenes.Build;
            SceneManager.LoadScene("Level_A_AkoCastle");
            // Two frames let the loaded objects run their start-up before any test reads or
            // triggers them.
            Engine.RunFrames(2);
        }

        private static void Activate(string step)
        {
            // Each tutorial step is a scene object named after the step, and its GameAction
            // component is what starts it.
            GameObject.Find(step).GetComponent<GameAction>().Activate();
        }

        [Fact]
        public void WalkingIntoTheComposerTapsTheGestureOnTheAttackButtonAndGoesOnOnlyOnceItHasFadedOut()
        {
            // Moving the player onto the composer's position is what triggers the composer, so no
            // step is activated by hand here.
            GameObject.Find("Player").transform.position = GameObject.Find("TutorialComposer").transform.position;
            Engine.RunFrames(2);

            var gesture = Find<TutorialTapGesture>("TapGesture(Clone)");
            var hand = gesture.GetComponentInChildren<UISprite>();
            Assert.True(gesture.transform.position == GameObject.Find("AttackButton").transform.position);
            Assert.True(gesture.IsOnScreen);
            // The timings add up: by 0.5 s the hand is fully opaque and pressing, by 1.2 s it is
            // fading out, and by 1.6 s it is gone.
            Engine.RunSeconds(0.5f);
            Assert.Equal(1f, hand.alpha);
            Assert.True(hand.width < 64, "the hand presses");
            // The side tutorial must wait for the gesture, so it is still hidden both while the
            // hand presses and while it fades.
            Assert.False(Shown("SideTutorial"));
            Engine.RunSeconds(0.7f);
            Assert.True(gesture.IsOnFadeOut);
            Assert.False(Shown("SideTutorial"));
            Engine.RunSeconds(0.4f);

            Assert.False(Shown("TapGesture(Clone)"));
            Assert.True(Shown("SideTutorial"));
        }

        [Fact]
        public void AGestureFinishingLaterDoesNotFinishTheStepAgain()
        {
            int done = 0;
            // OnDone is counted so the test can prove that the step reports it is done only once.
            GameObject.Find("ShowTapGesture").GetComponent<GameAction>().OnDone += step => done++;
            Activate("ShowTapGesture");
            Engine.RunSeconds(2f);
            // A second gesture shown by the manager after the step has already finished must not
            // raise the step's OnDone again.
            TutorialManager.Instance.ShowGesture(TutorialManager.GesturesEnum.Tap, GameObject.Find("Ronin").transform);
            Engine.RunSeconds(2f);

            Assert.Equal(1, done);
            // The later gesture still runs its course and is gone after its own 2 s.
            Assert.False(Shown("TapGesture(Clone)"));
        }

        [Fact]
        public void SideTutorialCoversTheRightOfTheHudAndItsNextButtonStepsThroughItToTheEnd()
        {
            Activate("ShowCombatTutorial");
            Engine.RunFrame();

            var text = Find<UILabel>("SideTutorialText");
            Assert.Equal("Swipe to strike from that side.", text.text);
            Assert.Equal("GUI_tutorial_swipe", Find<UISprite>("SideTutorialImage").spriteName);
            // Showing this tutorial sets the HUD's right-side flag and leaves the left one clear.
            Assert.True(HudManager.Instance.OnSideTutorialRight);
            Assert.False(HudManager.Instance.OnSideTutorialLeft);
            Tap("SideTutorialNextButton");
            Assert.Equal("Tap the parry icon when it shows to parry.", text.text);
            // The second page is the last, so Next here closes the panel and clears the HUD flag.
            Tap("SideTutorialNextButton");

            Assert.False(Shown("SideTutorial"));
            Assert.False(HudManager.Instance.OnSideTutorialRight);
            // A Next click while the panel is already closed must not open it again.
            TutorialManager.Instance.OnSideTutorialNextButtonClick();
            Assert.False(Shown("SideTutorial"));
        }

        [Fact]
        public void OnlyASkippableSideTutorialShowsItsSkipButtonWhichClosesIt()
        {
            // canSkip is cleared on the step before it runs, so the panel opens without its skip
            // button.
            Engine.SetField(GameObject.Find("ShowCombatTutorial").GetComponent<ShowSideTutorialGameAction>(), "canSkip", false);
            Activate("ShowCombatTutorial");
            Engine.RunFrame();
            Assert.True(Shown("SideTutorial"));
            Assert.False(Shown("SideTutorialSkipButton"));

            // Called directly while the panel is open, this replaces its content with the Combat
            // tutorial's first page and makes it skippable.
            TutorialManager.Instance.ShowSideTutorial(TutorialManager.TutorialID.Combat, true);
            Assert.Equal("Tap the attack button to strike the enemy you face.", Find<UILabel>("SideTutorialText").text);
            Tap("SideTutorialSkipButton");

            Assert.False(Shown("SideTutorial"));
            Assert.False(HudManager.Instance.OnSideTutorialRight);
        }

        [Fact]
        public void EachNotificationShowsItsTextTitleAndImageForItsTime()
        {
            Activate("ShowPushNotification");
            Engine.RunFrame();

            Transform push = Find<Transform>("PushNotification");
            Assert.True(push.localPosition.x > 100f, "the push notification comes in from the right");
            Assert.Equal("The castle gate is shut.", push.GetComponent<UILabel>().text);
            Assert.Equal("Defeat the ronin.", Find<UILabel>("TopNotificationText").text);
            Assert.Equal("Ako Castle", Find<UILabel>("CenterNotificationTitle").text);
            Assert.Equal("Find a way into the castle.", Find<UILabel>("CenterNotificationText").text);
            Assert.Equal("Map", Find<UILabel>("CustomNotificationTitle").text);
            Assert.Equal("CastleMap", Find<UITexture>("CustomNotificationImage").mainTexture.name);
            // At 0.4 s the push notification has finished sliding to its resting place and the
            // centre one is fully opaque.
            Engine.RunSeconds(0.4f);
            Assert.True(push.localPosition == new Vector3(0f, 200f, 0f));
            Assert.Equal(1f, Find<UISprite>("CenterNotification").alpha);
            // By 2.7 s the push, centre and custom notifications are gone, but the top one lasts
            // about a second longer.
            Engine.RunSeconds(2.3f);
            Assert.False(Shown("PushNotification") || Shown("CenterNotification") || Shown("CustomNotification"));
            Assert.True(Shown("TopNotification"));
            Engine.RunSeconds(1f);

            Assert.False(Shown("TopNotification"));
        }

        [Fact]
        public void ANotificationShownAgainStaysTheWholeTimeOfTheNewOneAndHidesATitleItHasNot()
        {
            NotifyManager.Instance.ShowCenterNotification("The gate is shut.", true, "Ako Castle");
            Engine.RunSeconds(2f);
            // The second call comes 2 s after the first, with the title flag off and an empty
            // title.
            NotifyManager.Instance.ShowCenterNotification("The gate is open.", false, "");
            // At 4 s the first call's time would be over, so the panel still showing proves the
            // timer restarted with the second call.
            Engine.RunSeconds(2f);

            Assert.Equal("The gate is open.", Find<UILabel>("CenterNotificationText").text);
            Assert.False(Shown("CenterNotificationTitle"));
            Engine.RunSeconds(0.7f);
            // It ends 2.7 s after the second call, the same length seen for the centre
            // notification in the test above.
            Assert.False(Shown("CenterNotification"));
        }
    }
}
