// The castle level's sequence steps and scene scripts on characters, combat and the camera.
using System.Linq;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The managers the steps call (combat tactic, time scale, sound effects, the guide arrow over the
        /// player), a cinematic at the castle's side gate the player walks into, the gate, opened by its
        /// pressure plate and the ronin's death, the ronin's mon drop, a camera zone behind the gate, the
        /// level-reached banner shown when the cinematic ends, and the T key's custom update.
        /// </summary>
        private static void BuildSteps()
        {
            GameObject player = Root("Player");
            GameObject ronin = Root("Ronin");
            var playerCharacter = player.GetComponent<PlayerComponent>();
            var roninCharacter = ronin.GetComponent<EnemyComponent>();
            Add<AIManager>(Make("AIManager"));
            Add<TimeScaleManager>(Make("TimeScaleManager"));
            Add<IndependentSFXPlayers>(Make("IndependentSFXPlayers"));
            Add<ArrowController>(Make("GuideArrow", new Vector3(0f, 2.2f, 0f), player.transform));
            Add<loop>(Make("Loop"));

            // The gate: it opens a second after the plate is pressed with the ronin dead.
            GameObject gate = Make("SideGate", new Vector3(-6f, 0f, -14f));
            Box(gate, new Vector3(4f, 4f, 1f), false);
            gate.AddComponent<Animator>();
            Add<GateComponent>(gate);
            GameObject plate = Make("GatePlate", new Vector3(-6f, 0f, -10f));
            Box(plate, new Vector3(2f, 0.5f, 2f), true);
            Add<TriggeredGateController>(gate, "delay", 1f, "pressurePlates", new[] { Add<PressurePlateComponent>(plate) }, "enemies", new[] { roninCharacter });
            roninCharacter.OnDeathAction += Add<SpawnObjects>(ronin, "minMonDropAmount", 2, "maxMonDropAmount", 5).SpawnMon;
            Engine.SetField(Root("GameManager").GetComponent<GameManager>(), "monPrefab", Engine.CreatePrefab("Mon"));
            GameObject checkpoint = Make("GateCheckpoint", gate.transform.position);
            Add<ArrowCheckpoint>(checkpoint);

            // Behind the gate, a zone that takes the camera to a view back on it while the player stands in it.
            GameObject zone = Make("GateViewZone", new Vector3(-6f, 0f, -17f));
            Box(zone, new Vector3(3f, 4f, 3f), true);
            zone.AddComponent<GameAction>();
            GameObject gateView = Make("GateView", new Vector3(-6f, 4f, -22f));
            gateView.transform.rotation = Quaternion.Euler(20f, 0f, 0f);
            Add<MoveCameraOnCollision>(zone, "target", gateView.transform, "smoothFactor", 5f);

            // The cinematic: the camera shows the gate, the ronin steps out, the player takes the plate and
            // waits for a swipe to strike in slow motion, then for a tap on the ronin to lock it again.
            GameObject shot = Make("GateShot", new Vector3(-10f, 3f, -8f));
            GameObject closeShot = Make("GateCloseShot", new Vector3(-9f, 2.5f, -8f));
            closeShot.transform.rotation = Quaternion.LookRotation(plate.transform.position - closeShot.transform.position);
            GameObject roninMark = Make("RoninMark", new Vector3(-6f, 0f, -11.5f));
            GameObject playerMark = Make("PlayerMark", plate.transform.position);
            // The horn, a blank placeholder: art and sound are not shipped.
            var horn = new AudioClip { name = "gate_horn" };
            GameAction attack = Step<AttackCharacterGameAction>("AttackStep", "characterController", player.GetComponent<PlayerController>());
            GameObject composer = Make("SideGateComposer", new Vector3(-6f, 0f, -6f));
            Box(composer, new Vector3(2f, 2f, 2f), true);
            Chain(composer,
                Step<SetCameraAnimationModeGameAction>("CameraModeOnStep", "to", true),
                Step<TeleportCameraGameAction>("TeleportCameraStep", "transformToTeleport", shot.transform),
                Step<MoveCameraGameAction>("MoveCameraStep", "target", closeShot.transform, "smoothFactor", 5f),
                Step<SetCombatTacticGameAction>("PassiveTacticStep", "combatTactic", AIManager.TacticEnum.Passive),
                Step<TriggerArrowCheckpointGameAction>("ArrowStep", "arrowCheckpointToTrigger", checkpoint.GetComponent<ArrowCheckpoint>()),
                Step<PlaySoundEffectGameAction>("HornStep", "audioClipToPlay", horn, "soundPositionReference", gate.transform, "delayTime", 0.5f),
                Step<MoveCharacterGameAction>("MoveRoninStep", "abstractCharacterController", ronin.GetComponent<AbstractCharacterController>(), "target", roninMark.transform),
                Step<MoveObjectGameAction>("MovePlayerStep", "objectToMove", player.transform, "targetTransform", playerMark.transform),
                Step<RotateToTransformGameAction>("TurnStep", "characterToPerformRotation", player.GetComponent<PlayerController>(), "transformToLook", ronin.transform),
                Step<SetLockTargetGameAction>("LockStep", "character", playerCharacter, "target", roninCharacter),
                Step<UseParryIconGameAction>("ParryIconStep", "useUiParryIcon", true, "characterComponent", playerCharacter),
                Step<ParryAllAttacksGameAction>("ParryAllStep", "characterComponent", playerCharacter, "parryAllAttacks", true),
                Step<InputListenerGameAction>("SwipeStep", "inputs", "SwipeAttackInput", "attackCharacterGameAction", attack.GetComponent<AttackCharacterGameAction>()),
                Step<SlowMotionGameAction>("SlowMotionStep", "duration", 1f, "alternateTimeScale", 0.3f, "immediate", true),
                attack,
                Step<TimerGameAction>("StrikeTimerStep", "seconds", 1f),
                Step<RemoveTargetGameAction>("RemoveTargetStep", "character", playerCharacter),
                Step<WaitLockEnemyGameAction>("WaitLockStep", "characterComponent", roninCharacter),
                Step<ParryAllAttacksGameAction>("ParryAllOffStep", "characterComponent", playerCharacter, "parryAllAttacks", false),
                Step<SetCombatTacticGameAction>("AggressiveTacticStep", "combatTactic", AIManager.TacticEnum.Aggressive),
                Step<MoveCameraGameAction>("MoveCameraBackStep", "useCameraPrevious", true, "smoothFactor", 5f),
                Step<SetCameraAnimationModeGameAction>("CameraModeOffStep", "to", false));
            var sideGateComposer = Add<GameActionsComposer>(composer, "activateOnTriggerEnter", true, "manualCameraAnimationModeChange", true);
            sideGateComposer.OnActivate += zone.GetComponent<GameAction>().Activate;

            // The banner of the level reached, over the HUD.
            GameObject banner = Make("ReachedLevel", Vector3.zero, Root("UI Root").transform);
            var fade = banner.AddComponent<TweenAlpha>();
            fade.from = 0f;
            fade.to = 1f;
            fade.enabled = false;
            var reachedLevel = Add<UIReachedLevelController>(banner);
            reachedLevel.title = Widget<UILabel>("ReachedLevelTitle", banner.transform);
            reachedLevel.description = Widget<UILabel>("ReachedLevelDescription", banner.transform);
            sideGateComposer.OnDone += () => reachedLevel.show("Ako Castle", new[] { "Defeat the ronin", "Hold the plate" });
        }
    }
}
