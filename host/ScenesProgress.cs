// The castle level's end: the managers that complete a level and keep the player's progress, the
// victory window, and the composer the player walks into to leave the castle.
using System.Linq;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The analytics and scene loading managers, which live from the boot on (here for a level
        /// started on its own), the spawn positions, the victory window with its continue button, and
        /// the level's end: a composer whose steps count a defeated enemy, open the dojo on the world
        /// map, name it as the next point, set and save where the dojo starts the player, and complete
        /// the level with the victory window (its stars and a line for each challenge), going on to the
        /// world map.
        /// </summary>
        private static void BuildProgress()
        {
            Add<AnalyticsManager>(Make("AnalyticsManager"));
            Add<LoadingSceneManager>(Make("LoadingSceneManager"));
            GameObject spawn = Make("SpawnManager");
            Add<SpawnManager>(spawn, "spawnPositions", new[] { Make("SpawnStart", new Vector3(0f, 0f, -6f), spawn.transform).transform, Make("SpawnGate", new Vector3(0f, 0f, 8f), spawn.transform).transform });

            GameObject victory = Make("VictoryManager");
            GameObject window = Make("VictoryWindow", Vector3.zero, victory.transform);
            var stars = new UISprite[3];
            for (int i = 0; i < stars.Length; i++) stars[i] = Widget<UISprite>("VictoryStar" + (i + 1), window.transform);
            var manager = Add<VictoryManager>(victory, "victoryWindow", window, "starSprites", stars, "newlyReachedStarSpriteName", "GUI_star_new",
                "previouslyReachedStarSpriteName", "GUI_star_reached", "oneTimeBonusXp", Widget<UILabel>("OneTimeBonusXp", window.transform).gameObject,
                "challengeLines", Enumerable.Range(1, 3).Select(i => VictoryLine("VictoryLine" + i, window.transform)).ToArray());
            Button("Continue", window.transform, manager, "ContinueButtonOnClick");
            window.SetActive(false);

            GameObject composer = Make("LevelEndComposer", new Vector3(4f, 0f, -2f));
            Box(composer, new Vector3(2f, 2f, 2f), true);
            Chain(composer, Step<TriggerStatisticsGameAction>("LevelEndStatistics", "statisticToTrigger", StatisticsManager.StatisticTriggerType.DefeatEnemies),
                Step<MakeAvailableWorldMapPointGameAction>("LevelEndOpenDojo", "state", GameState.STATE.Ako_Dojo),
                Step<SetNextWorldMapPointGameAction>("LevelEndNextDojo", "nextState", GameState.STATE.Ako_Dojo),
                Step<SetSpawnPositionGameAction>("LevelEndDojoSpawn", "gameState", GameState.STATE.Ako_Dojo, "positionindex", 1, "silentSave", true),
                Step<LevelCompleteGameAction>("LevelComplete", "completeLevel", true, "showVictoryWindow", true, "saveGame", true, "goToWorldMap", true));
            Add<GameActionsComposer>(composer, "activateOnTriggerEnter", true);
        }

        /// <summary>A line of the victory window: a row of a count (title, count out of the basis, XP, bar) and a
        /// row of a state (title, done mark).</summary>
        private static VictoryLineController VictoryLine(string name, Transform parent)
        {
            GameObject go = Make(name, Vector3.zero, parent);
            Transform count = Make("Count", Vector3.zero, go.transform).transform;
            Transform state = Make("State", Vector3.zero, go.transform).transform;
            return Add<VictoryLineController>(go, "percentageLine", count.gameObject, "stateLine", state.gameObject, "toggleSelection", Widget<UISprite>("Done", state).gameObject,
                "toggleTitle", Widget<UILabel>("Title", state), "percentageTitle", Widget<UILabel>("Title", count), "percentageValues", Widget<UILabel>("Values", count),
                "xpValue", Widget<UILabel>("Xp", count), "bar", Widget<UIProgressBar>("Bar", count));
        }
    }
}
