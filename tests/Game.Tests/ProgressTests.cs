/*
 * Tests the end of the castle level and the progress it keeps across runs: the victory window and
 * its statistic lines, the world map points, the saved state file, analytics events and spawn
 * positions. Each test gets fresh setup from the constructor. It then does one of three things:
 * moves the player to the level end by hand, runs the whole level from a command script through
 * Program.Run, or builds a single game-action step with Run and activates it. The done counter
 * grows by one each time that step raises OnDone, so an assertion of 1 means the step finished
 * exactly once.
 */
using System.IO;
using System.Linq;
using DeltaDNA;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The castle level's end and the progress it keeps: statistics, world map points, spawn positions.</summary>
    public class ProgressTests : EngineTest
    {
        /// <summary>
        /// Command script for Program.Run: half a second idle, the left stick held fully down-left
        /// for three seconds, released, then a click on Continue. The test that uses it expects the
        /// level completed after the run.
        /// </summary>
        private const string WalkOut = "wait 0.5\nstick LeftStick -1 -1\nwait 3\nstick LeftStick 0 0\nwait 1\nclick Continue\nwait 1\n";

        /// <summary>
        /// xUnit builds a new instance for every fact, so this counter starts at zero in each test.
        /// </summary>
        private int done;

        /// <summary>
        /// Clearing DDNA.Instance here means the recorded-event assertions count only what the
        /// current test produced.
        /// </summary>
        public ProgressTests()
        {
            PauseManager.virtualStickActivationStatus = true;
            Engine.SceneBuilder = Scenes.Build;
            DDNA.Instance.Clear();
        }

        /// <summary>
        /// LoadScene takes effect on a later frame, so two frames are run before anything in the
        /// scene is looked up.
        /// </summary>
        private static void LoadCastle()
        {
            SceneManager.LoadScene("Level_A_AkoCastle");
            Engine.RunFrames(2);
        }

        /// <summary>A step of its own in the castle, started.</summary>
        private GameAction Run<T>(params object[] fields) where T : Component
        {
            // The scene is loaded before the step is made, so the step is made in the castle
            // scene.
            LoadCastle();
            GameAction step = Scenes.Step<T>("Step", fields);
            // OnDone is hooked before Activate, so a step that finishes during Activate is still
            // counted.
            step.OnDone += a => done++;
            // Roots are activated and one frame runs before the step itself is activated.
            Scenes.ActivateRoots();
            Engine.RunFrame();
            step.Activate();
            return step;
        }

        private static MapPointDomain Point(GameState.STATE state)
        {
            return WorldMapManager.Instance.MapPoints[state];
        }

        [Fact]
        public void WalkingOutCompletesTheLevelWithTheVictoryWindowAndItsLinesSavesAndContinuesToTheWorldMap()
        {
            LoadCastle();
            // One CollectItems trigger before the end produces the 1/3 line checked below.
            StatisticsManager.Instance.TriggerStatistic(StatisticsManager.StatisticTriggerType.CollectItems);
            // Putting the player on LevelEndComposer ends the level; the two frames let the
            // victory window appear.
            GameObject.Find("Player").transform.position = GameObject.Find("LevelEndComposer").transform.position;
            Engine.RunFrames(2);

            Transform window = GameObject.Find("VictoryManager").transform.Find("VictoryWindow");
            Assert.True(window.gameObject.activeSelf);
            // Star 1 shows the new-star sprite, star 2 stays hidden and star 3 is shown, which
            // matches the Stars count of 2 asserted below.
            Assert.Equal("GUI_star_new", window.Find("VictoryStar1").GetComponent<UISprite>().spriteName);
            Assert.False(window.Find("VictoryStar2").gameObject.activeSelf);
            Assert.True(window.Find("VictoryStar3").gameObject.activeSelf);
            Assert.Equal(("DefeatEnemies", true), (window.Find("VictoryLine1/State/Title").GetComponent<UILabel>().text, window.Find("VictoryLine1/State/Done").gameObject.activeSelf));
            Transform count = window.Find("VictoryLine2/Count");
            // One of three items collected: the line reads 1/3 and the bar 0.33.
            Assert.Equal(("CollectItems", "1/3", "10 xp", 0.33f), (count.Find("Title").GetComponent<UILabel>().text, count.Find("Values").GetComponent<UILabel>().text,
                count.Find("Xp").GetComponent<UILabel>().text, count.Find("Bar").GetComponent<UIProgressBar>().value));
            // Completion records one replay and two stars on the castle point and opens the
            // Ako_Dojo point.
            Assert.Equal(1, Point(GameState.STATE.Level_A_AkoCastle).Replay);
            Assert.Equal(2, Point(GameState.STATE.Level_A_AkoCastle).Stars);
            Assert.Equal(MapPointDomain.MapPointState.Open, Point(GameState.STATE.Ako_Dojo).MapPointStatePropertie);
            // The state file written under dataPath already holds both map points before Continue
            // is tapped.
            var saved = JsonUtility.FromJson<PersistenceStateData>(File.ReadAllText(Path.Combine(dataPath, "state.json")));
            Assert.Equal(2, saved.MapPoints.Count);
            Assert.Equal(new[] { "levelCompleted" }, DDNA.Instance.RecordedEvents.Select(e => e.Name));
            // The level scene stays active until Continue is tapped.
            Assert.Equal("Level_A_AkoCastle", SceneManager.GetActiveScene().name);

            UICamera.Tap(window.Find("Continue").gameObject);
            Engine.RunFrames(2);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void StartingAgainReadsTheProgressBackIntoTheMapAndTheHud()
        {
            // The first run walks out and completes the level; the second only waits half a
            // second. Everything asserted afterwards therefore has to come back from what the
            // first run saved.
            Program.Run("Level_A_AkoCastle", new StringReader(WalkOut));
            Program.Run("Level_A_AkoCastle", new StringReader("wait 0.5\n"));

            Assert.Equal(1, Point(GameState.STATE.Level_A_AkoCastle).Replay);
            Assert.True(Point(GameState.STATE.Level_A_AkoCastle).ThirdStarReached);
            Assert.False(Point(GameState.STATE.Level_A_AkoCastle).SecondStarReached);
            Assert.Equal(MapPointDomain.MapPointState.Open, Point(GameState.STATE.Ako_Dojo).MapPointStatePropertie);
            // The HUD shows Star1 and Star3 but not Star2, matching the third-star-only state read
            // back above.
            Assert.True(GameObject.Find("Star1") != null && GameObject.Find("Star2") == null && GameObject.Find("Star3") != null);
        }

        [Fact]
        public void AStarHeldBeforeStaysHeldAndOnlyAStarOfThisTryIsNew()
        {
            // Arguments read (held before, reached now): a star held before stays
            // PreviouslyReached, one reached only now is NewlyReached, and neither gives
            // NotReached.
            Assert.Equal(VictoryManager.ReachedStarState.PreviouslyReached, VictoryManager.CheckReachedStarState(true, false));
            Assert.Equal(VictoryManager.ReachedStarState.NewlyReached, VictoryManager.CheckReachedStarState(false, true));
            Assert.Equal(VictoryManager.ReachedStarState.NotReached, VictoryManager.CheckReachedStarState(false, false));
        }

        [Fact]
        public void TriggerStatisticsCountsTowardsTheChallengeOfItsTypeAndFinishes()
        {
            // The step's fields are passed as alternating names and values. One DefeatEnemies
            // trigger is enough for the first star but not the third.
            Run<TriggerStatisticsGameAction>("statisticToTrigger", StatisticsManager.StatisticTriggerType.DefeatEnemies);

            Assert.Equal(1, done);
            Assert.True(StatisticsManager.Instance.FirstStarReached());
            Assert.False(StatisticsManager.Instance.ThirdStarReached());
        }

        [Fact]
        public void MakeAvailableOpensTheClosedPointAtOnceAndFinishes()
        {
            Run<MakeAvailableWorldMapPointGameAction>("state", GameState.STATE.Ako_Dojo);

            Assert.Equal(1, done);
            Assert.Equal(MapPointDomain.MapPointState.Open, Point(GameState.STATE.Ako_Dojo).MapPointStatePropertie);
        }

        [Fact]
        public void SetNextOpensThePointOnlyWhenTheLevelIsCompleted()
        {
            // Naming Ako_Dojo as the next point does not open it by itself; the point stays
            // Closed.
            Run<SetNextWorldMapPointGameAction>("nextState", GameState.STATE.Ako_Dojo);
            Assert.Equal(1, done);
            Assert.Equal(MapPointDomain.MapPointState.Closed, Point(GameState.STATE.Ako_Dojo).MapPointStatePropertie);

            // Completing the castle level, with all three flags false, is what opens the point
            // that was set as next.
            WorldMapManager.Instance.CompleteLevel(GameState.STATE.Level_A_AkoCastle, false, false, false);

            Assert.Equal(MapPointDomain.MapPointState.Open, Point(GameState.STATE.Ako_Dojo).MapPointStatePropertie);
        }

        [Fact]
        public void SetSpawnPositionWithASilentSavePlacesThePlayerThereWhenTheLevelLoadsAgain()
        {
            // Spawn position index 1 is stored with a silent save; after the reload the player
            // stands at SpawnGate.
            Run<SetSpawnPositionGameAction>("gameState", GameState.STATE.Level_A_AkoCastle, "positionindex", 1, "silentSave", true);
            Assert.Equal(1, done);

            LoadCastle();

            Assert.Equal(GameObject.Find("SpawnGate").transform.position, GameObject.Find("Player").transform.position);
        }

        [Fact]
        public void GoingToAGameStateFadesThenLoadsItsSceneBehindTheLoadingWindow()
        {
            Run<LevelCompleteGameAction>("goToGameState", true, "nextGameState", GameState.STATE.Menu);
            // One second in, the castle scene is still active; the Menu scene and game state
            // appear only after three seconds in total.
            Engine.RunSeconds(1f);
            Assert.Equal("Level_A_AkoCastle", SceneManager.GetActiveScene().name);

            Engine.RunSeconds(2f);

            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.Equal(GameState.STATE.Menu, GameState.state);
        }

        [Fact]
        public void GoingToTheWorldMapLoadsOnlyTheWorldMap()
        {
            // Going to the world map loads the Menu scene but, unlike walking out of the level,
            // records no analytics event.
            Run<LevelCompleteGameAction>("goToWorldMap", true);
            Engine.RunSeconds(2f);

            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.Empty(DDNA.Instance.RecordedEvents);
        }
    }
}
