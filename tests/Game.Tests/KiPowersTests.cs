/*
 * Runs the castle level and invokes ki powers the way a player would, through HUD taps, then
 * checks health, stats and timing. The constructor loads the scene with Scenes.Build and keeps the
 * player and the ronin that later steps need. Invoke opens the selector, finds the button that
 * matches the power's place among the equipped ones and taps it. Figure reads a named stat by
 * reflection, so one theory can cover properties and methods alike.
 */
using System;
using Host;
using KiPowers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The ki powers the player invokes from the HUD of the castle level, and the skill a composer's step unlocks.</summary>
    public class KiPowersTests : EngineTest
    {
        private readonly PlayerComponent player;
        private readonly EnemyComponent ronin;

        public KiPowersTests()
        {
            Engine.SceneBuilder = Scenes.Build;
            SceneManager.LoadScene("Level_A_AkoCastle");
            // Two frames let the loaded scene start up before PlayerComponent.Instance and the
            // Ronin are looked up.
            Engine.RunFrames(2);
            player = PlayerComponent.Instance;
            ronin = GameObject.Find("Ronin").GetComponent<EnemyComponent>();
        }

        /// <summary>Picks the power on the HUD's ki power selector.</summary>
        private static void Invoke(KiPowerBase.IdEnum id)
        {
            UICamera.Tap(GameObject.Find("KiPowersButton"));
            // The pause before the second tap gives the selector time to open.
            Engine.RunSeconds(0.3f);
            // The button name is built from the power's index among the equipped ids: index 2
            // gives "KiPower2". A power that is not equipped gives "KiPower-1".
            UICamera.Tap(GameObject.Find("KiPower" + Array.IndexOf(PlayerSheetManager.Instance.EquipedKiPowersIds, id)));
            Engine.RunFrame();
        }

        private EnemyComponent AnotherEnemy(Vector3 position)
        {
            // Clones the ronin at the given spot and runs a frame so the copy starts before it is
            // used.
            var enemy = UnityEngine.Object.Instantiate(ronin.gameObject, position, Quaternion.identity).GetComponent<EnemyComponent>();
            Engine.RunFrame();
            return enemy;
        }

        private float Figure(string name)
        {
            var property = typeof(CharacterComponent).GetProperty(name);
            // Tries a property first, then a method without parameters. Convert.ToSingle turns a
            // bool into 1 or 0, which is why FoxWits expects 1.
            return Convert.ToSingle(property != null ? property.GetValue(player) : typeof(CharacterComponent).GetMethod(name).Invoke(player, null));
        }

        [Theory]
        [InlineData(KiPowerBase.IdEnum.TigerSlice, "ExtraAttackAngleRange", 30f)]
        [InlineData(KiPowerBase.IdEnum.Executioner, "AttackerCriticalRangeSubtract", 5f)]
        [InlineData(KiPowerBase.IdEnum.KoiStrenght, "AttackPowerModifier", 1.5f)]
        [InlineData(KiPowerBase.IdEnum.StrikeDown, "StrikeDownModeKiThreshold", 40f)]
        [InlineData(KiPowerBase.IdEnum.FoxWits, "IsOnAutomaticBlockMode", 1f)]
        [InlineData(KiPowerBase.IdEnum.NoMind, "GetDefencePower", 30f)]
        public void BuffIsRaisedForItsDurationWithItsEffectFadedInAndOutThenPutBack(KiPowerBase.IdEnum id, string figure, float raised)
        {
            // Fixes the base defence first, so NoMind's defence figure starts from a known value.
            player.BaseDefense = 10;
            float before = Figure(figure);

            Invoke(id);
            Material effect = GameObject.Find("KiPowersHolder").GetComponentInChildren<TweenAlphaComponent>().GetComponent<Renderer>().material;
            // Invoking leaves the player at 95 health.
            Assert.Equal(95f, player.GetHealth());
            Assert.Equal(raised, Figure(figure), 3);
            Engine.RunSeconds(1f);
            // Timeline: at 1 s the effect is fully shown. At 5.5 s it has faded out but the buff
            // still holds. At 6.1 s the figure is back to its earlier value.
            Assert.Equal(1f, effect.color.a);

            Engine.RunSeconds(4.5f);
            Assert.Equal(0f, effect.color.a);
            Assert.Equal(raised, Figure(figure), 3);
            Engine.RunSeconds(0.6f);
            Assert.Equal(before, Figure(figure), 3);
        }

        [Theory]
        [InlineData(KiPowerBase.IdEnum.HundredSwords, 25f)]
        [InlineData(KiPowerBase.IdEnum.WindOfDeath, 20f)]
        [InlineData(KiPowerBase.IdEnum.DragonWrath, 15f)]
        public void HitsLandOnTheHostilesInsideItsTriggerAndNotOnOthers(KiPowerBase.IdEnum id, float damage)
        {
            // Ten units away, this enemy is outside the power's trigger and must keep its full
            // 100.
            EnemyComponent far = AnotherEnemy(new Vector3(0f, 0f, 10f));

            Invoke(id);
            Engine.RunSeconds(1.5f);

            // The ronin loses the listed damage, and the player ends at 90.
            Assert.Equal(100f - damage, ronin.GetHealth());
            Assert.Equal(100f, far.GetHealth());
            Assert.Equal(90f, player.GetHealth());
        }

        [Fact]
        public void WarShoutKnocksDownOnlyTheHostilesUnderItsKiThreshold()
        {
            EnemyComponent weak = AnotherEnemy(new Vector3(1.5f, 0f, -6f));
            // Lowers this enemy to 40 health so it falls under the shout's threshold, while the
            // ronin keeps full health.
            weak.Healthable.SetHealth(40f);

            Invoke(KiPowerBase.IdEnum.WarShout);
            Engine.RunSeconds(0.5f);

            // The weak enemy goes from 40 to 30 and is knocked down. The ronin also takes 10 but
            // stays standing.
            Assert.Equal(30f, weak.GetHealth());
            Assert.True(weak.GetComponent<Animator>().GetBool("KnockDownBool"));
            Assert.Equal(90f, ronin.GetHealth());
            Assert.False(ronin.GetComponent<Animator>().GetBool("KnockDownBool"));
        }

        [Fact]
        public void TigerSliceSweepsTheOtherHostilesInReachWithAShareOfTheCriticalHit()
        {
            EnemyComponent beside = AnotherEnemy(new Vector3(1.6f, 0f, -5.4f));
            player.AttackerCriticalRangeSubtract = 19;

            Invoke(KiPowerBase.IdEnum.TigerSlice);
            PlayerController.Instance.VirtualAttackButton();
            Engine.RunSeconds(1f);

            Assert.Same(ronin, player.LockTarget);
            // The locked target loses 24, and the enemy beside it loses 12, half of that.
            Assert.Equal(76f, ronin.GetHealth());
            Assert.Equal(88f, beside.GetHealth());
        }

        [Fact]
        public void SkillComposerUnlocksItsSkillOnceHoweverOftenItRuns()
        {
            var composer = GameObject.Find("SkillComposer").GetComponent<GameActionsComposer>();
            int done = 0;
            composer.OnDone += () => done++;

            // Walks in and out of the composer twice. OnDone fires both times, but the skill list
            // holds PerfectParry only once.
            for (int i = 0; i < 2; i++)
            {
                player.transform.position = composer.transform.position;
                Engine.RunFrames(2);
                player.transform.position = Vector3.zero;
                Engine.RunFrames(2);
            }

            Assert.Equal(2, done);
            Assert.Equal(new[] { SkillData.IdEnum.PerfectParry }, player.UnlockedSkillsIds);
        }
    }
}
