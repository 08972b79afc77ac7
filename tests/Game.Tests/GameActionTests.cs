/*
 * Tests single game actions built with Scenes.Step and named fields. Each test makes one action,
 * loads, activates it and counts completions through Watch. The cases cover scaled time, a timed
 * move, an animator parameter, saving, and a cutscene that replaces the scene. xUnit builds a new
 * class instance for each test, so the done counter starts at zero every time.
 */
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GameActionTests : EngineTest
    {
        /// <summary>
        /// Counts OnDone calls on every action passed through Watch.
        /// </summary>
        private int done;

        private GameAction Watch(GameAction action)
        {
            // The handler ignores which action finished and only counts.
            action.OnDone += a => done++;
            return action;
        }

        [Fact]
        public void TimerFinishesAfterItsSecondsOfScaledTime()
        {
            GameAction timer = Watch(Scenes.Step<TimerGameAction>("Timer", "seconds", 1f));
            Load();
            // At half speed the one-second timer needs two real seconds. 1.9 s leaves it running,
            // and 0.2 s more (2.1 in all) finishes it.
            Time.timeScale = 0.5f;

            timer.Activate();
            // The second Activate comes while the timer is already running, yet exactly one
            // completion is expected.
            timer.Activate();
            Assert.True(timer.IsActivated());
            Engine.RunSeconds(1.9f);
            Assert.Equal(0, done);
            Engine.RunSeconds(0.2f);

            Assert.Equal(1, done);
            Assert.False(timer.IsActivated());
        }

        [Fact]
        public void MoveTransformGlidesToTheTargetPoseAndFinishes()
        {
            GameObject mover = Scenes.Make("Mover");
            GameObject target = Scenes.Make("Target", new Vector3(4f, 0f, 0f));
            target.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            // Over 2 seconds toward x = 4, the mover should be near x = 2 after one second.
            GameAction move = Watch(Scenes.Step<MoveTransformGameAction>("Move", "transformToMove", mover.transform, "target", target.transform, "time", 2f));
            Load();

            move.Activate();
            Engine.RunSeconds(1f);
            Assert.InRange(mover.transform.position.x, 1.9f, 2.1f);
            Assert.Equal(0, done);
            Engine.RunSeconds(1.1f);

            Assert.Equal(1, done);
            Assert.True(target.transform.position == mover.transform.position);
            // The move also carries the rotation: the mover must end within 0.1 degrees of the
            // target's 90° yaw.
            Assert.True(Quaternion.Angle(target.transform.rotation, mover.transform.rotation) < 0.1f);
        }

        [Fact]
        public void SetAnimatorParameterSetsItsKindAndFinishes()
        {
            var animator = Scenes.Make("Door").AddComponent<Animator>();
            // The setType "Integer" selects which value is written. The bool and float are also
            // given, but only the integer 3 is read back.
            GameAction set = Watch(Scenes.Step<SetAnimatorParameterGameAction>("Set", "targetAnimator", animator, "animHash", "Open",
                "setType", "Integer", "boolValue", true, "integerValue", 3, "floatValue", 0.5f));
            Load();

            // No frame is run after Activate, so this action completes on the spot.
            set.Activate();

            Assert.Equal(1, done);
            Assert.Equal(3, animator.GetInteger("Open"));
        }

        [Fact]
        public void SavePersistenceFinishesAndWritesTheState()
        {
            Scenes.Add<PersistenceManager>(Scenes.Make("PersistenceManager"));
            GameAction save = Watch(Scenes.Step<SavePersistenceGameAction>("Save"));
            Load();

            // The file is checked with no frame run, so the save is written during Activate.
            save.Activate();

            Assert.Equal(1, done);
            Assert.True(File.Exists(Path.Combine(dataPath, "state.json")));
        }

        [Fact]
        public void ShowCutsceneFinishesSavesAndLoadsTheCutsceneScene()
        {
            string loaded = null;
            // The builder only records the requested name, so the load can be observed without
            // building a scene.
            Engine.SceneBuilder = name => loaded = name;
            Scenes.Add<PersistenceManager>(Scenes.Make("PersistenceManager"));
            GameAction show = Watch(Scenes.Step<ShowCutsceneGameAction>("Show", "cutsceneName", "Cutscene_Intro"));
            GameObject kept = Scenes.Make("Kept");
            // Only this object is kept across the load; the action's own object is not.
            Object.DontDestroyOnLoad(kept);
            Load();

            show.Activate();
            Assert.Equal(1, done);
            Assert.True(File.Exists(Path.Combine(dataPath, "state.json")));
            // The scene change takes effect on this frame.
            Engine.RunFrame();

            Assert.Equal("Cutscene_Intro", loaded);
            // Unity's overloaded == reports a destroyed object as null, which is how the test sees
            // the action's scene unloaded.
            Assert.True(show == null);
            Assert.True(kept != null);
        }
    }
}
