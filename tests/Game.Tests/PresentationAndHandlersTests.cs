/*
 * Plays the castle level through its cinematic composer, the monk and the handlers that react to
 * saved events, checking timing, dialogue and object state. LoadWith can first write state.json
 * with active events and then loads the level. WalkIntoShrine drives the virtual stick so that the
 * composer's steps begin. Several cases instead run Program.Run with a short script of taps and
 * waits, then inspect the resulting scene.
 */
using System.IO;
using System.Linq;
using Host;
using SmartObjects;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The castle level's shrine composer and monk, and the handlers of the saved events, as the
    /// scene joins them.</summary>
    public class PresentationAndHandlersTests : EngineTest
    {
        private PlayerComponent player;

        public PresentationAndHandlersTests()
        {
            // Set before any scene loads.
            PauseManager.virtualStickActivationStatus = true;
            Engine.SceneBuilder = Scenes.Build;
        }

        /// <summary>Loads the level from a save whose active events are the given ones.</summary>
        private void LoadWith(params string[] events)
        {
            // With no events, no save is written and whatever state.json already holds is kept.
            // ("A", "B") writes {"ActiveEvents":["A","B"]}.
            if (events.Length > 0)
            {
                File.WriteAllText(Path.Combine(dataPath, "state.json"), "{\"ActiveEvents\":[\"" + string.Join("\",\"", events) + "\"]}");
            }
            SceneManager.LoadScene("Level_A_AkoCastle");
            Engine.RunFrames(2);
            player = PlayerComponent.Instance;
        }

        /// <summary>Walks the player into the shrine's composer; its first steps start about then.</summary>
        private void WalkIntoShrine()
        {
            LoadWith();
            var stick = GameObject.Find("LeftStick").GetComponent<ETCJoystick>();
            // Pushes the stick diagonally for 2 s, then releases it so the player stops.
            stick.Drive(new Vector2(1f, -1f));
            Engine.RunSeconds(2f);
            stick.Drive(Vector2.zero);
        }

        [Fact]
        public void ShrineComposerSlidesTheCinematicBarsInAndTheMonkSaysHisLineForItsTime()
        {
            WalkIntoShrine();
            // Half a second after the walk, the bars are in, the state is CINEMATIC and the monk's
            // bubble shows. It is gone 1.5 s later.
            Engine.RunSeconds(0.5f);
            Assert.Equal(GameManager.GameplayState.CINEMATIC, GameManager.GetGameplayState());
            Assert.Equal("Leave your offering, samurai.", Find<UILabel>("BubbleText").text);
            Assert.Equal(new Vector3(0f, 320f, 0f), Find<Transform>("TopBar").localPosition);

            Engine.RunSeconds(1.5f);
            Assert.False(Shown("Bubble"));
        }

        [Fact]
        public void PlayersAnswerShowsInTheBoxUntilTappedThenTheTimedRewardButtonShows()
        {
            WalkIntoShrine();
            Engine.RunSeconds(2f);
            // Only the left speaker shows, and the timed-reward button stays hidden until the box
            // is tapped.
            Assert.Equal("For my lord, I pray.", Find<UILabel>("ExtendedDialogueText").text);
            Assert.True(Shown("LeftSpeaker") && !Shown("RightSpeaker"));
            Assert.False(Shown("TimedRewardButton"));

            Tap("ExtendedDialogue");
            Engine.RunFrame();
            Assert.False(Shown("ExtendedDialogue"));
            Assert.True(Shown("TimedRewardButton"));
        }

        [Fact]
        public void MonksLineAndPlayersAnswerPlayForTheirTimeAgainAfterTimingOut()
        {
            WalkIntoShrine();
            // By now both lines have timed out, which is why they are reactivated below.
            Engine.RunSeconds(4.5f);
            Assert.False(Shown("ExtendedDialogue"));
            GameAction line = Find<GameAction>("MonkLineStep");
            GameAction answer = Find<GameAction>("PlayerAnswerStep");

            line.Activate();
            answer.Activate();
            Engine.RunSeconds(0.5f);
            Assert.True(line.IsActivated() && answer.IsActivated());
            Assert.Equal("Leave your offering, samurai.", Find<UILabel>("BubbleText").text);
            Assert.Equal("For my lord, I pray.", Find<UILabel>("ExtendedDialogueText").text);
        }

        [Fact]
        public void PlayerWalksToTheShrineAndPraysAndLeavingThePrayerRaisesItsEnd()
        {
            WalkIntoShrine();
            int prayerEnds = 0;
            // Counts callbacks so the check can prove the end is raised once, after the prayer.
            player.GetComponent<PlayerController>().OnPrayingAnimationEnd = () => prayerEnds++;
            Animator animator = player.GetComponent<Animator>();
            // At 5.5 s the player prays within 0.3 of ShrinePoint. By 7.5 s the prayer is over and
            // its end has been raised once.
            Engine.RunSeconds(5.5f);
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Praying"));
            Assert.True(Vector3.Distance(Find<Transform>("ShrinePoint").position, player.transform.position) <= 0.3f);
            Assert.Equal(0, prayerEnds);

            Engine.RunSeconds(2f);
            Assert.False(animator.GetCurrentAnimatorStateInfo(0).IsName("Praying"));
            Assert.Equal(1, prayerEnds);
        }

        [Fact]
        public void OfferingLeavesTheBackpackAfterThePrayerAndTheUnlockedChestsCharmsGoIntoItAndCountForCollectItems()
        {
            WalkIntoShrine();
            Backpack backpack = player.GetComponent<Backpack>();
            // During the prayer the incense is still packed. Afterwards it is gone and two
            // resurrect charms are in.
            Engine.RunSeconds(6f);
            Assert.NotNull(backpack.GetQuestItemById("Q_Incense"));
            Assert.Null(backpack.GetQuestItemById("C_Charm_Ressurect"));

            Engine.RunSeconds(2f);
            Assert.Null(backpack.GetQuestItemById("Q_Incense"));
            Assert.Equal(2, backpack.GetQuestItemById("C_Charm_Ressurect").ItemData.Quantity);
            Assert.True(Find<Animator>("Chest").GetBool("Open"));
            Assert.Equal("2", Find<UILabel>("CharmLabel").text);
            // Entry 1 of the new-try statistics counts the collected charms.
            Assert.Equal(1, StatisticsManager.Instance.GetNewTryStatistics(GameState.STATE.Level_A_AkoCastle)[1].Count);
        }

        [Fact]
        public void StoneRollsAlongItsPathOverItsTimeAndItsArrivalEndsTheComposer()
        {
            WalkIntoShrine();
            Transform stone = Find<Transform>("ShrineStone");
            // At 7.5 s the stone is still rolling with z between 0 and -2. By 10 s it sits on
            // StonePath1, the composer is hidden and play is RUNNING again.
            Engine.RunSeconds(7.5f);
            Assert.Equal(GameManager.GameplayState.CINEMATIC, GameManager.GetGameplayState());
            Assert.True(stone.position.z < 0f && stone.position.z > -2f);

            Engine.RunSeconds(2.5f);
            Assert.Equal(Find<Transform>("StonePath1").position, stone.position);
            Assert.False(Shown("ShrineComposer"));
            Assert.Equal(GameManager.GameplayState.RUNNING, GameManager.GetGameplayState());
        }

        [Fact]
        public void ForcedStopLeavesTheStoneWhereItIsAndTheStepWaitingForItsArrival()
        {
            WalkIntoShrine();
            var stone = Find<ObjectDisplacer>("ShrineStone");
            Engine.RunSeconds(8f);
            // Stopped mid-roll at 8 s. Three more seconds leave it in place, and the composer
            // stays shown.
            stone.ForceStop();
            Vector3 stoppedAt = stone.transform.position;

            Engine.RunSeconds(3f);
            Assert.Equal(stoppedAt, stone.transform.position);
            Assert.True(Shown("ShrineComposer"));
        }

        /// <summary>The player stands by the monk, whose icon shows, and taps it.</summary>
        private ChattyNpc TalkToTheMonk()
        {
            // Standing here makes the monk's icon appear. The icon is a clone, hence the "(Clone)"
            // name.
            player.transform.position = new Vector3(-7.5f, 0f, -2.5f);
            Engine.RunFrame();
            Tap("SmartObjectIcon(Clone)");
            Engine.RunFrame();
            return Find<ChattyNpc>("Monk");
        }

        [Fact]
        public void MonkSaysHisLineTurnedToThePlayerAndTalksAgainOnlyOnceTheInteractionIsFree()
        {
            LoadWith();
            ChattyNpc monk = TalkToTheMonk();
            Assert.Equal("The shrine is yours to pray at.", Find<UILabel>("BubbleText").text);
            // The monk turns within 1 degree of the direction towards this spot.
            Assert.True(Vector3.Angle(monk.transform.forward, new Vector3(-1.5f, 0f, 0.5f)) < 1f);

            Engine.RunSeconds(2.5f);
            Assert.False(Shown("Bubble"));
            // A tap right after the bubble closes is ignored. Only after a further 2.5 s does the
            // monk talk again.
            Tap("SmartObjectIcon(Clone)");
            Engine.RunSeconds(0.1f);
            Assert.False(Shown("Bubble"));

            Engine.RunSeconds(2.5f);
            Tap("SmartObjectIcon(Clone)");
            Engine.RunSeconds(0.1f);
            Assert.True(Shown("Bubble"));
        }

        [Fact]
        public void GateOpenedSaveMovesThePlayerToTheGateAndTheServantLeadsTheWayWaitingForThePlayer()
        {
            LoadWith("CastleGateOpened");
            Assert.Equal(Find<Transform>("CastleGateCheckpoint").position, player.transform.position);
            Transform servant = Find<Transform>("Servant");
            Engine.RunSeconds(3f);
            // Precision 0 makes this a check of about 5 units ahead.
            Assert.Equal(5f, Vector3.Distance(servant.position, player.transform.position), 0);
            Assert.True(servant.GetComponent<CharacterComponent>().IsGuiding);

            // Once the player reaches z = 13, the servant moves on to ServantRoute1 and stops
            // guiding.
            player.transform.position = new Vector3(0f, 0f, 13f);
            Engine.RunSeconds(2f);
            Assert.True(Vector3.Distance(Find<Transform>("ServantRoute1").position, servant.position) < 0.2f);
            Assert.False(servant.GetComponent<CharacterComponent>().IsGuiding);
        }

        [Fact]
        public void PuzzleSolvedSaveUnlocksTheChestAndSlidesTheBridgeIntoPlace()
        {
            LoadWith("NightmarePuzzleSolved");
            Assert.Contains("[LootHolder] Chest is unlocked.", Engine.Logs);
            Assert.True(Find<Animator>("Chest").GetBool("Open"));
            Transform bridge = Find<Transform>("PuzzleBridge");
            Engine.RunSeconds(1.5f);
            // Halfway, the bridge is near z = 2. About 3.1 s after load it is in place.
            Assert.Equal(2f, bridge.position.z, 1);

            Engine.RunSeconds(1.6f);
            Assert.Equal(Find<Transform>("BridgePlace").position, bridge.position);
        }

        [Fact]
        public void PuzzleSolvedSaveGivesTheMonkNewWordsSaidInTheBoxEachForItsTime()
        {
            LoadWith("NightmarePuzzleSolved");
            TalkToTheMonk();
            Assert.Equal("The nightmare is over.", Find<UILabel>("ExtendedDialogueText").text);
            Assert.False(Shown("LeftStick"));

            Engine.RunSeconds(2f);
            Assert.Equal("Then the castle sleeps in peace.", Find<UILabel>("ExtendedDialogueText").text);
            Engine.RunSeconds(2f);
            Assert.False(Shown("ExtendedDialogue"));
            Assert.True(Shown("LeftStick"));
        }

        [Fact]
        public void StartButtonMakesThePuzzleSolvedHappenLiveAndTheStartWithItsSaveReplaysIt()
        {
            // The script taps, waits 3 s, then holds StartButton for 1.2 s.
            Program.Run("Level_A_AkoCastle", new StringReader("tap StartButton\nwait 3\nhold StartButton 1.2\n"));
            Assert.True(Find<Animator>("Chest").GetBool("Open"));
            Assert.Equal(Find<Transform>("BridgePlace").position, Find<Transform>("PuzzleBridge").position);
            Assert.Equal("The nightmare is over.", Find<ChattyNpc>("Monk").Lines[0].text);

            // Loading without events keeps the save the run just wrote, so the chest is already
            // open.
            LoadWith();
            Assert.True(Find<Animator>("Chest").GetBool("Open"));
        }

        [Fact]
        public void DojoSaveChangesThePlayersFlaggedTechniqueOnly()
        {
            LoadWith("DojoTrainingFinished");
            // The save changes attack power, attack speed and defence. BaseAttack stays 0.
            Assert.Equal(1.5f, player.AttackPower);
            Assert.Equal(1.25f, player.GetComponent<PlayerController>().AttackSpeed);
            Assert.Equal(5, player.BaseDefense);
            Assert.Equal(5f, player.GetDefencePower());
            Assert.Equal(0, player.BaseAttack);
        }

        [Fact]
        public void DojoSaveSetsThePlayersHealthAndLocksItAtItsMinimum()
        {
            LoadWith("DojoTrainingFinished");
            Assert.Equal(80f, player.GetHealth());
            // Damage of 100 stops at the floor of 20, and the player is not dead.
            player.Healthable.TakeDamage(100f);
            Assert.Equal(20f, player.GetHealth());
            Assert.False(player.IsDead());
        }

        [Fact]
        public void DojoSaveShowsTheExitCombatButtonAsTheFightStartsAndItsTapEndsTheFightAndHidesIt()
        {
            // The same script runs twice. Without the save the exit tap leaves combat on, and with
            // it combat ends and the button hides.
            const string input = "wait 1\nclick AttackButton\nclick ExitCombatButton\n";
            Program.Run("Level_A_AkoCastle", new StringReader(input));
            Assert.True(PlayerComponent.Instance.InCombatMode);

            File.WriteAllText(Path.Combine(dataPath, "state.json"), "{\"ActiveEvents\":[\"DojoTrainingFinished\"]}");
            Program.Run("Level_A_AkoCastle", new StringReader(input));
            Assert.False(PlayerComponent.Instance.InCombatMode);
            Assert.False(Shown("ExitCombatButton"));
        }

        [Fact]
        public void DojoSavePlaysTheGateComposerAtTheStartWithNoCinematic()
        {
            LoadWith("DojoTrainingFinished");
            var composer = Find<GameActionsComposer>("GateComposer");
            // The composer is active at load, play stays RUNNING, and it is done and hidden after
            // 2 s.
            Assert.True(composer.IsActivated());
            Assert.Equal(GameManager.GameplayState.RUNNING, GameManager.GetGameplayState());

            Engine.RunSeconds(2f);
            Assert.True(composer.IsDone());
            Assert.False(Shown("GateComposer"));
        }
    }
}
