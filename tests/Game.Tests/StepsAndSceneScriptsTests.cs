/*
 * Tests the castle's side-gate sequence on the loaded level. LoadLevel must run first in every
 * test: it loads the scene and keeps the player, the ronin and the camera transform that the
 * helpers and assertions use. WalkIntoTheCinematic puts the player on SideGateComposer and gives
 * the cinematic's steps two seconds. Swipe raises a swipe and its end through EasyTouch and runs a
 * frame. AssertNear compares positions within a distance, 0.01 by default. Some tests hook OnDone
 * on a named step to catch the camera at the moment that step finishes, because the camera keeps
 * moving afterwards.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The castle level's side gate: its cinematic of steps on the player, the ronin and the camera, the
    /// gate with its plate, the mon drop, the camera zone, the level-reached banner and the T key.</summary>
    public class StepsAndSceneScriptsTests : EngineTest
    {
        /// <summary>
        /// These stay null until LoadLevel assigns them.
        /// </summary>
        private PlayerComponent player;
        private EnemyComponent ronin;
        private Transform gameCamera;

        private void LoadLevel()
        {
            Engine.SceneBuilder = Scenes.Build;
            SceneManager.LoadScene("Level_A_AkoCastle");
            Engine.RunFrames(2);
            player = PlayerComponent.Instance;
            ronin = GameObject.Find("Ronin").GetComponent<EnemyComponent>();
            gameCamera = CameraController.Instance.transform;
        }

        private static Vector3 At(string name)
        {
            return GameObject.Find(name).transform.position;
        }

        private void WalkIntoTheCinematic()
        {
            player.transform.position = At("SideGateComposer");
            Engine.RunSeconds(2f);
        }

        private static void Swipe(Vector2 vector)
        {
            EasyTouch.RaiseSwipe(new Gesture { swipeVector = vector });
            EasyTouch.RaiseSwipeEnd(new Gesture { swipeVector = vector });
            Engine.RunFrame();
        }

        private static void AssertNear(Vector3 expected, Vector3 actual, float distance = 0.01f)
        {
            // The message carries both vectors, so a failure shows how far off the position was.
            Assert.True(Vector3.Distance(expected, actual) < distance, "expected " + expected + ", got " + actual);
        }

        [Fact]
        public void CinematicShowsTheGateAndSetsThePlayerOnThePlateAgainstTheRonin()
        {
            LoadLevel();
            Vector3 teleported = Vector3.zero;
            // Captured when TeleportCameraStep finishes. At that moment the camera sits at
            // GateShot; by the end of the two seconds it has moved on to near GateCloseShot.
            GameObject.Find("TeleportCameraStep").GetComponent<GameAction>().OnDone += a => teleported = gameCamera.position;

            WalkIntoTheCinematic();

            Assert.Equal(GameManager.GameplayState.CINEMATIC, GameManager.GetGameplayState());
            // GetField reads the controller's private field by name.
            Assert.Equal(true, Engine.GetField(CameraController.Instance, "isPlayingAnimationMode"));
            AssertNear(At("GateShot"), teleported);
            AssertNear(At("GateCloseShot"), gameCamera.position, 0.32f);
            // During the cinematic the AI tactic is Passive.
            Assert.Equal(AIManager.TacticEnum.Passive, Engine.GetField(AIManager.Instance, "currentCombatTactic"));
            AssertNear(-Vector3.forward, GameObject.Find("GuideArrow").transform.forward);
            // Single fails unless exactly one of the SFX players' sources is playing: the gate
            // horn, placed at SideGate.
            AudioSource horn = IndependentSFXPlayers.Instance.GetComponentsInChildren<AudioSource>().Single(s => s.isPlaying);
            Assert.Equal("gate_horn", horn.clip.name);
            AssertNear(At("SideGate"), horn.transform.position);
            AssertNear(At("RoninMark"), ronin.transform.position);
            // The player is set on PlayerMark facing -Z, locked on the ronin, with the parry icon
            // on and all attacks parried.
            AssertNear(At("PlayerMark"), player.transform.position);
            AssertNear(-Vector3.forward, player.transform.forward);
            Assert.Same(ronin, player.LockTarget);
            Assert.True(player.UseUiParryIcon);
            Assert.True(player.ParryAllAttacksOnCinematic);
            Assert.True(TouchMoveListener.Instance.CanShowTouchUiOnCinematic);
        }

        [Fact]
        public void SwipeStrikesInSlowMotionAndATapOnTheRoninEndsTheCinematicWithTheBanner()
        {
            LoadLevel();
            WalkIntoTheCinematic();
            Vector3 cameraBefore = CameraController.Instance.LastPositionBeforePlayingAnim;

            Swipe(new Vector2(1f, 0f));
            // A right swipe attacks to the right and drops timeScale to 0.3.
            Assert.Equal(0.3f, Time.timeScale);
            Assert.Equal(MeleeWeapon.AttackDirection.Right, PlayerController.Instance.GetCurrentAttackDirection());
            // By 2.2 s the scale is back to 1, the ronin has lost health and the lock is released.
            Engine.RunSeconds(2.2f);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(ronin.GetHealth() < 100f);
            Assert.Null(player.LockTarget);
            EasyTouch.RaiseSimpleTap(new Gesture { pickedObject = ronin.gameObject });
            Vector3 cameraBack = Vector3.zero;
            // Hooked after the tap but before the time runs, so it catches the camera when
            // MoveCameraBackStep finishes. That position must be within 0.32 of where the camera
            // stood before the cinematic.
            GameObject.Find("MoveCameraBackStep").GetComponent<GameAction>().OnDone += a => cameraBack = gameCamera.position;
            Engine.RunSeconds(1.5f);

            Assert.Same(ronin, player.LockTarget);
            Assert.False(player.ParryAllAttacksOnCinematic);
            Assert.Equal(AIManager.TacticEnum.Aggressive, Engine.GetField(AIManager.Instance, "currentCombatTactic"));
            AssertNear(cameraBefore, cameraBack, 0.32f);
            Assert.Equal(false, Engine.GetField(CameraController.Instance, "isPlayingAnimationMode"));
            Assert.Equal(GameManager.GameplayState.RUNNING, GameManager.GetGameplayState());
            Assert.Equal("Ako Castle", GameObject.Find("ReachedLevelTitle").GetComponent<UILabel>().text);
            var texts = new System.Collections.Generic.HashSet<string>();
            // The floating texts come and go, so every label seen over 150 frames is collected.
            // Both objective lines must appear at some point, and the banner must be gone by the
            // end.
            for (int i = 0; i < 150; i++)
            {
                Engine.RunFrame();
                texts.UnionWith(Object.FindObjectsOfType<UIHudFloatingText>().Select(t => t.GetComponent<UILabel>().text));
            }
            Assert.Subset(texts, new System.Collections.Generic.HashSet<string> { "Defeat the ronin", "Hold the plate" });
            Assert.Null(GameObject.Find("ReachedLevel"));
        }

        [Fact]
        public void GateOpensAfterItsDelayOnlyWithThePlateHeldAndTheRoninDead()
        {
            LoadLevel();
            Collider gate = GameObject.Find("SideGate").GetComponent<Collider>();

            // The ronin is dead, but after 1.5 s the gate is still closed because nobody holds the
            // plate.
            ronin.Healthable.SetHealth(0f);
            Engine.RunSeconds(1.5f);
            Assert.True(gate.enabled);
            player.transform.position = At("GatePlate");
            // The plate must be held for more than 0.9 s and no more than 1.1 s before the gate's
            // collider turns off and its Open flag is set.
            Engine.RunSeconds(0.9f);
            Assert.True(gate.enabled);
            Engine.RunSeconds(0.2f);

            Assert.False(gate.enabled);
            Assert.True(gate.GetComponent<Animator>().GetBool("Open"));
        }

        [Fact]
        public void PlateIsReleasedWhenTheLastCharacterLeavesIt()
        {
            LoadLevel();
            var plate = GameObject.Find("GatePlate").GetComponent<PressurePlateComponent>();
            int pressed = 0;
            plate.OnPressed += () => pressed++;

            // Both characters stand on the plate. It stays active while the player remains and is
            // released only when the player also leaves. OnPressed fires once for the pair.
            player.transform.position = ronin.transform.position = plate.transform.position;
            Engine.RunFrames(2);
            ronin.transform.position = Vector3.zero;
            Engine.RunFrames(2);
            Assert.True(plate.IsActivate);
            player.transform.position = Vector3.zero;
            Engine.RunFrames(2);

            Assert.False(plate.IsActivate);
            Assert.Equal(1, pressed);
        }

        [Fact]
        public void RoninDropsTheMonsItsRangeSays()
        {
            LoadLevel();
            var spawn = ronin.GetComponent<SpawnObjects>();
            // Setting both ends of the range to 3 makes the drop count exactly 3.
            Engine.SetField(spawn, "minMonDropAmount", 3);
            Engine.SetField(spawn, "maxMonDropAmount", 3);

            ronin.Healthable.SetHealth(0f);
            Engine.RunFrame();

            Assert.Equal(3, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Mon(Clone)"));
        }

        [Fact]
        public void MonsDropAroundTheRoninWhereverItStands()
        {
            LoadLevel();

            ronin.Healthable.SetHealth(0f);
            Engine.RunFrame();

            Transform[] mons = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Mon(Clone)").ToArray();
            // With the scene's own range, two to five mons drop, each one unit from the ronin.
            Assert.InRange(mons.Length, 2, 5);
            Assert.All(mons, m => Assert.InRange(Vector3.Distance(ronin.transform.position, m.position), 0.99f, 1.01f));
        }

        [Fact]
        public void CameraZoneBehindTheGateTakesTheCameraToItsViewOnceTheCinematicStarted()
        {
            LoadLevel();
            WalkIntoTheCinematic();

            player.transform.position = At("GateViewZone");
            float nearest = float.PositiveInfinity;
            // The camera may pass GateView and move on, so the closest distance over 50 frames is
            // kept instead of the final one.
            for (int i = 0; i < 50; i++)
            {
                Engine.RunFrame();
                nearest = Mathf.Min(nearest, Vector3.Distance(At("GateView"), gameCamera.position));
            }

            Assert.True(nearest < 0.5f, "nearest " + nearest);
        }

        [Fact]
        public void LeavingTheCameraZoneBeforeTheViewGivesTheCameraBack()
        {
            LoadLevel();
            Vector3 start = player.transform.position;
            // The zone's GameAction is activated directly, without the cinematic. Entering the
            // zone then starts the camera's animation mode, and leaving within three frames ends
            // it again.
            Find<GameAction>("GateViewZone").Activate();

            player.transform.position = At("GateViewZone");
            Engine.RunFrames(3);
            Assert.Equal(true, Engine.GetField(CameraController.Instance, "isPlayingAnimationMode"));
            player.transform.position = start;
            Engine.RunFrames(3);
            Assert.Equal(false, Engine.GetField(CameraController.Instance, "isPlayingAnimationMode"));
        }

        [Fact]
        public void SlowMotionEasesToItsScaleAndBackToTheScaleItFound()
        {
            LoadLevel();
            // The scale found here, 0.8, is the one the slow motion must return to.
            Time.timeScale = 0.8f;

            TimeScaleManager.Instance.StartAlternateTimeScale(1f, 0.2f, false, false);
            // At 0.12 s the scale is between 0.3 and 0.7 on its way down. By 0.32 s it sits at
            // 0.2, at 1.42 s it is easing back, and by 1.62 s it is 0.8 again.
            Engine.RunSeconds(0.12f);
            Assert.InRange(Time.timeScale, 0.3f, 0.7f);
            Engine.RunSeconds(0.2f);
            Assert.Equal(0.2f, Time.timeScale);
            Engine.RunSeconds(1.1f);
            Assert.InRange(Time.timeScale, 0.3f, 0.7f);
            Engine.RunSeconds(0.2f);

            Assert.Equal(0.8f, Time.timeScale);
        }

        [Fact]
        public void TKeyLogsAfterHalfASecond()
        {
            LoadLevel();

            Engine.PressKeys(KeyCode.T);
            // No "Update" log appears by 0.46 s, and exactly one appears by 0.52 s.
            Engine.RunSeconds(0.46f);
            Assert.DoesNotContain("Update", Engine.Logs);
            Engine.RunSeconds(0.06f);

            Assert.Single(Engine.Logs, "Update");
        }
    }
}
