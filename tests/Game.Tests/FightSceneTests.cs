/*
 * Drives the castle level in two ways. Program.Run plays a script of input commands. A direct load
 * through Scenes.Build lets LoadComposer fetch the gate's GameActionsComposer and set its
 * isReusable field between the first two frames. WalkIn puts the player on the composer and gives
 * its trigger two frames. The tests count OnDone calls and read the gameplay state to follow a
 * cinematic from start to end.
 */
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FightSceneTests : EngineTest
    {
        [Fact]
        public void LeftStickHeldDownWalksThePlayerOnTheGround()
        {
            // The script waits half a second, holds the left stick at (0, -1), then waits one
            // second.
            Program.Run("Level_A_AkoCastle", new StringReader("wait 0.5\nstick LeftStick 0 -1\nwait 1\n"));

            Vector3 position = GameObject.Find("Player").transform.position;
            // The player must end more than one unit from (0, 0, -6), with its height still 0 to
            // three places.
            Assert.True(Vector3.Distance(new Vector3(0f, 0f, -6f), position) > 1f, "at " + position);
            Assert.Equal(0f, position.y, 3);
        }

        private GameActionsComposer LoadComposer(bool reusable)
        {
            // EngineTest clears SceneBuilder, so it must be set before the load for the level to
            // be built at all.
            Engine.SceneBuilder = Scenes.Build;
            UnityEngine.SceneManagement.SceneManager.LoadScene("Level_A_AkoCastle");
            Engine.RunFrame();
            var composer = GameObject.Find("GateComposer").GetComponent<GameActionsComposer>();
            // The field is set by reflection after the first frame and before the next. The value
            // is therefore in place before any entry.
            Engine.SetField(composer, "isReusable", reusable);
            Engine.RunFrame();
            return composer;
        }

        private static void WalkIn(GameActionsComposer composer)
        {
            GameObject.Find("Player").transform.position = composer.transform.position;
            // The player is teleported rather than walked in, and two frames are run so the
            // trigger can see it.
            Engine.RunFrames(2);
        }

        [Fact]
        public void PlayerEnteringTheTriggerRunsACinematicThatIsSpentAfter()
        {
            GameActionsComposer composer = LoadComposer(false);
            int done = 0;
            composer.OnDone += () => done++;

            WalkIn(composer);
            Assert.True(composer.IsActivated());
            Assert.Equal(GameManager.GameplayState.CINEMATIC, GameManager.GetGameplayState());
            // A little over two seconds, which the test expects to cover the whole cinematic and
            // return the state to RUNNING.
            Engine.RunSeconds(2.1f);

            Assert.Equal(1, done);
            Assert.Equal(GameManager.GameplayState.RUNNING, GameManager.GetGameplayState());
            // A composer that is not reusable ends with its own object deactivated.
            Assert.False(composer.gameObject.activeSelf);
        }

        [Fact]
        public void ReusableComposerRunsAgainOnTheNextEntry()
        {
            GameActionsComposer composer = LoadComposer(true);
            int done = 0;
            composer.OnDone += () => done++;
            GameObject enemy = GameObject.Find("Ronin");

            // An enemy standing in the trigger must not activate the composer; only the player
            // does.
            enemy.transform.position = composer.transform.position;
            Engine.RunFrames(2);
            Assert.False(composer.IsActivated());
            WalkIn(composer);
            Engine.RunSeconds(2.1f);
            // Moving the player back to the origin for two frames lets it leave the trigger, so
            // the next WalkIn counts as a fresh entry.
            GameObject.Find("Player").transform.position = Vector3.zero;
            Engine.RunFrames(2);
            WalkIn(composer);
            Engine.RunSeconds(2.1f);

            Assert.Equal(2, done);
            Assert.True(composer.gameObject.activeSelf);
            Assert.False(composer.IsActivated());
        }
    }
}
