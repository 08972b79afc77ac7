using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FightSceneTests : EngineTest
    {
        [Fact]
        public void AttackButtonLocksTheNearestEnemyAndHitsIt()
        {
            Program.Run("Level_A_AkoCastle", new StringReader("wait 0.5\nclick AttackButton\nwait 1\n"));

            var player = GameObject.Find("Player").GetComponent<PlayerComponent>();
            var ronin = GameObject.Find("Ronin").GetComponent<EnemyComponent>();
            Assert.Same(ronin, player.LockTarget);
            Assert.True(player.InCombatMode);
            Assert.True(ronin.GetHealth() < 100f);
            Assert.True(player.GetCurrentMeleeWeapon().Item.AttritionData.CurrentDurability < 40f);
        }

        private GameActionsComposer LoadComposer(bool reusable)
        {
            Engine.SceneBuilder = Scenes.Build;
            UnityEngine.SceneManagement.SceneManager.LoadScene("Level_A_AkoCastle");
            Engine.RunFrame();
            var composer = GameObject.Find("GateComposer").GetComponent<GameActionsComposer>();
            Engine.SetField(composer, "isReusable", reusable);
            Engine.RunFrame();
            return composer;
        }

        private static void WalkIn(GameActionsComposer composer)
        {
            GameObject.Find("Player").transform.position = composer.transform.position;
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
            Engine.RunSeconds(2.1f);

            Assert.Equal(1, done);
            Assert.Equal(GameManager.GameplayState.RUNNING, GameManager.GetGameplayState());
            Assert.False(composer.gameObject.activeSelf);
        }

        [Fact]
        public void ReusableComposerRunsAgainOnTheNextEntry()
        {
            GameActionsComposer composer = LoadComposer(true);
            int done = 0;
            composer.OnDone += () => done++;
            GameObject enemy = GameObject.Find("Ronin");

            enemy.transform.position = composer.transform.position;
            Engine.RunFrames(2);
            Assert.False(composer.IsActivated());
            WalkIn(composer);
            Engine.RunSeconds(2.1f);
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
