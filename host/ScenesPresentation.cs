// The castle level's presentation: the shrine composer's dialogue, HUD and smart object steps, the
// monk who talks, the displacers, and the handlers that the saved state's active events switch.
using System.Linq;
using EventsSystem;
using SmartObjects;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        private static ChattyNpc.ChattyNpcLineStruct Line(string text, float time, byte side)
        {
            return new ChattyNpc.ChattyNpcLineStruct { text = text, time = time, side = side };
        }

        /// <summary>
        /// The shrine beside the start: a composer the player walks into (the cinematic bars, the monk's
        /// line over his head, the player's answer in the dialogue box, the timed reward button, the
        /// prayer at the shrine, the offering left there, the chest unlocked and its loot (charms, and the
        /// koku and scrolls the smith asks) counted toward CollectItems, the stone rolled away), and the monk, who talks when the
        /// player interacts with him. Then the handlers of the three saved events: the gate opened (the
        /// player stands at the gate, a servant leads the way), the puzzle solved (the chest unlocked,
        /// the puzzle's bridge slides in, the monk's new words), the dojo training finished (the
        /// player's technique and health, the exit combat button, the gate's composer plays).
        /// </summary>
        private static void BuildPresentation()
        {
            GameObject player = Root("Player");
            var playerComponent = player.GetComponent<PlayerComponent>();
            var playerAnimator = player.GetComponent<Animator>();
            playerAnimator.DefineState(InteractionType.Praying.ToString(), null, 2f);
            playerAnimator.AddStateBehaviour(InteractionType.Praying.ToString(), new PrayingAnimatorState());
            Item offering = Make("Incense", Vector3.zero, player.transform).AddComponent<Item>();
            Engine.SetField(offering.ItemData, "id", "Q_Incense");
            Engine.SetField(offering.ItemData, "name", "Incense");
            Engine.SetField(player.GetComponent<Backpack>(), "startingItems", new[] { offering });

            GameObject shrine = Make("Shrine", new Vector3(-10f, 0f, 0f));
            var shrineObject = Add<SmartObject>(shrine, "interactionPoint", Make("ShrinePoint", new Vector3(2f, 0f, 0f), shrine.transform).transform,
                "interactionDistance", 0.3f, "interactionType", InteractionType.Praying, "interactionTime", 2f, "showIcon", false);
            GameObject chest = Make("Chest", new Vector3(-8f, 0f, 1.5f));
            Box(chest, new Vector3(2f, 2f, 4f), true);
            var lootHolder = Add<LootHolder>(chest, "loot", new[] { MakeReadyItem("Charms", chest.transform, "C_Charm_Ressurect", "GUI_item_charm", 2),
                MakeReadyItem("Koku", chest.transform, "C_Koku", "GUI_item_koku", 3), MakeReadyItem("SmithScrolls", chest.transform, "C_Smith_Scroll", "GUI_item_scroll", 2) },
                "animator", chest.AddComponent<Animator>());
            GameObject stone = Make("ShrineStone", new Vector3(-11f, 0f, 0f));
            var stoneDisplacer = Add<ObjectDisplacer>(stone, "objectToMove", stone.transform, "time", 2f, "path", new[]
            {
                Make("StonePath0", new Vector3(-1f, 0f, -2f), shrine.transform).transform, Make("StonePath1", new Vector3(-3f, 0f, -2f), shrine.transform).transform
            });

            GameObject monk = Make("Monk", new Vector3(-6f, 0f, -3f));
            var monkCharacter = Add<CharacterComponent>(monk, "headPivot", Make("MonkHead", new Vector3(0f, 1.8f, 0f), monk.transform).transform);
            Add<SmartObject>(monk, "interactionPoint", Make("MonkPoint", new Vector3(0f, 0f, 1.5f), monk.transform).transform,
                "interactionDistance", 2.5f, "interactionType", InteractionType.Talking, "interactionTime", 2f);
            var chattyNpc = Add<ChattyNpc>(monk, "lines", new[] { Line("The shrine is yours to pray at.", 2f, 0) }, "timeToFreeTheInteraction", 3f, "rotateToTalk", true);

            GameObject composer = Make("ShrineComposer", new Vector3(-5f, 0f, 0f));
            Box(composer, new Vector3(2f, 2f, 2f), true);
            Add<GameActionsComposer>(composer, "activateOnTriggerEnter", true);
            Chain(composer,
                Step<ShowCinematicBarsGameAction>("ShowBarsStep"),
                Step<PlaySimpleDialogGameAction>("MonkLineStep", "targetCharacter", monkCharacter, "text", "Leave your offering, samurai.", "time", 2f, "canSkip", true),
                Step<PlayExtendedDialogGameAction>("PlayerAnswerStep", "targetCharacter", playerComponent, "text", "For my lord, I pray.", "time", 2f, "side", (byte)1),
                Step<ShowTimedRewardGameAction>("TimedRewardStep", "showTimedRewardButton", true),
                Step<SmartObjectInteractGameAction>("PrayStep", "smartObjectsInteractor", player.GetComponent<SmartObjectsInteractor>(), "targetSmartObject", shrineObject),
                Step<RemoveQuestItemGameAction>("OfferingStep", "questItemId", "Q_Incense", "targetBackpack", player.GetComponent<Backpack>()),
                Step<LootholderGameAction>("UnlockChestStep", "lootHolderTarget", lootHolder),
                Step<TriggerStatisticsGameAction>("CollectItemsStep", "statisticToTrigger", StatisticsManager.StatisticTriggerType.CollectItems),
                Step<ObjectDisplacerGameAction>("RollStoneStep", "objectDisplacer", stoneDisplacer));

            GameObject gateEvents = Make("GateOpenedEvents");
            GameObject servant = MakeCharacter("Servant", "Untagged", new Vector3(1.5f, 0f, 6f));
            Add<AbstractCharacterController>(servant);
            GameObject route = Make("ServantRoute");
            PatrolPoint[] points = new[] { new Vector3(1.5f, 0f, 11f), new Vector3(0f, 0f, 15f) }
                .Select((p, i) => Make("ServantRoute" + i, p, route.transform).AddComponent<PatrolPoint>()).ToArray();
            Add<MoveObjectEventHandler>(gateEvents, "eventId", EventIdEnum.CastleGateOpened, "objectToMove", player.transform,
                "targetTransform", Make("CastleGateCheckpoint", new Vector3(0f, 0f, 7f)).transform);
            Add<ActiveRouteGuideEventHandler>(gateEvents, "eventId", EventIdEnum.CastleGateOpened, "characterComponent", servant.GetComponent<CharacterComponent>(),
                "characterWillBeGuided", playerComponent, "routeToGuide", Add<PatrolRoute>(route, "points", points), "maxDistanceToGuide", 5f);

            GameObject puzzleEvents = Make("PuzzleSolvedEvents");
            GameObject bridge = Make("PuzzleBridge", new Vector3(24f, 0f, 0f));
            Add<LootHolderEventHandler>(puzzleEvents, "eventId", EventIdEnum.NightmarePuzzleSolved, "lootHolderTarget", lootHolder);
            Add<ObjectDisplacerEventHandler>(puzzleEvents, "eventId", EventIdEnum.NightmarePuzzleSolved, "targetObjectDisplacer",
                Add<ObjectDisplacer>(bridge, "objectToMove", bridge.transform, "time", 3f, "path", new[] { Make("BridgePlace", new Vector3(24f, 0f, 4f)).transform }));
            Add<ChangeChattyNpcEventHandler>(puzzleEvents, "eventId", EventIdEnum.NightmarePuzzleSolved, "chattyNpc", chattyNpc, "isExtended", true,
                "lines", new[] { Line("The nightmare is over.", 2f, 0), Line("Then the castle sleeps in peace.", 2f, 1) }, "timeToFreeTheInteraction", 5f, "rotateToTalk", true);

            GameObject dojoEvents = Make("DojoTrainingEvents");
            Add<ChangeCharacterTechniqueEventHandler>(dojoEvents, "eventId", EventIdEnum.DojoTrainingFinished, "character", playerComponent,
                "changeAttackPower", true, "attackPower", 1.5f, "changeAttackSpeed", true, "attackSpeed", 1.25f, "changeBaseDefense", true, "baseDefense", 5);
            Add<ChangeHealthableEventHandler>(dojoEvents, "eventId", EventIdEnum.DojoTrainingFinished, "targetHealthable", player.GetComponent<Healthable>(),
                "ki", 80f, "lockKiAtMinValue", true, "kiLockMinValue", 20f);
            Add<CombatHudEventHandler>(dojoEvents, "eventId", EventIdEnum.DojoTrainingFinished, "canShowExitCombatButton", true);
            Add<ActivateComposerEventHandler>(dojoEvents, "eventId", EventIdEnum.DojoTrainingFinished,
                "composerToActivate", Root("GateComposer").GetComponent<GameActionsComposer>(), "composerIsCinematic", false);
        }
    }
}
