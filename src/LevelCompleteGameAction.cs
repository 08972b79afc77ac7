/*
 * Ends a level or cinematic step and sends the game to its next destination, as set by inspector
 * flags. On activation it marks the GameAction done, can record level completion and star
 * progress, sets the spawn point for the next load and can save. It then either picks the
 * destination at once or waits for the victory window's continue button. ChooseAction picks one
 * transition by flag priority. Cutscene, game state and named scene loads are handed as callbacks
 * to a fade to black, while the world map and default paths load directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Ui;

[AddComponentMenu("GameActions/CustomAction/CloseGesture")]
[RequireComponent(typeof(GameAction))]
public class LevelCompleteGameAction : MonoBehaviour
{
    [SerializeField]
    private int spawnPositionIndex;
    [SerializeField]
    private bool completeLevel;
    [SerializeField]
    private bool showVictoryWindow;
    [SerializeField]
    private bool saveGame;

    [Header("Go to World Map")]
    [SerializeField]
    private bool goToWorldMap;

    [Header("Go to game state")]
    [SerializeField]
    private bool goToGameState;

    [Header("Go to Cutscene and go to game state")]
    [SerializeField]
    private bool showCutscene;
    [SerializeField]
    private string cutsceneName;

    [Header("Next Game State for cutscene and direct game state load")]
    [SerializeField]
    private GameState.STATE nextGameState;

    [Header("Load scene by string")]
    [SerializeField]
    private bool goToScene;
    [SerializeField]
    private string sceneName;

    /// <summary>
    /// Seconds passed to every fade started by ChooseAction.
    /// </summary>
    private const float FADE_IN_DURATION = 1.5f;

    private GameAction gameAction;

    private void Awake()
    {
        gameAction = GetComponent<GameAction>();
    }

    private void Start()
    {
        gameAction.OnActivate += ObjectOnActivated;
    }

    private void ObjectOnActivated(GameAction obj)
    {
        // Done is signalled first, so the rest of this method runs after the GameAction has
        // already been released.
        gameAction.Done();

        if (completeLevel)
        {
            StatisticsManager.Instance.TriggerStatisticsOnLevelComplete();

            bool reachedOneTimeBonusXp = StatisticsManager.Instance.CheckOneTimeBonusXp();

            // Stars are read before CompleteLevel updates the map point, so these hold the state
            // from earlier plays of GameState.state.
            bool firstStarPreviouslyReached = WorldMapManager.Instance.MapPoints[GameState.state].FirstStarReached;
            bool secondStarPreviouslyReached = WorldMapManager.Instance.MapPoints[GameState.state].SecondStarReached;
            bool thirdStarPreviouslyReached = WorldMapManager.Instance.MapPoints[GameState.state].ThirdStarReached;

            WorldMapManager.Instance.CompleteLevel(GameState.state, StatisticsManager.Instance.FirstStarReached(),
                StatisticsManager.Instance.SecondStarReached(), StatisticsManager.Instance.ThirdStarReached());

            AnalyticsManager.Instance.PlayerCompletedLevel();

            if (showVictoryWindow)
            {
                // Each star state compares the earlier flag with the current statistics, for
                // example previously false and now true for a star first earned on this run.
                VictoryManager.Instance.ShowVictoryWindow(
                    VictoryManager.CheckReachedStarState(firstStarPreviouslyReached, StatisticsManager.Instance.FirstStarReached()),
                    VictoryManager.CheckReachedStarState(secondStarPreviouslyReached, StatisticsManager.Instance.SecondStarReached()),
                    VictoryManager.CheckReachedStarState(thirdStarPreviouslyReached, StatisticsManager.Instance.ThirdStarReached()),
                    reachedOneTimeBonusXp);

                // ChooseAction then runs when the player presses continue, not straight away.
                VictoryManager.Instance.OnContinueButtonClick += ChooseAction;
            }
        }

        // goToWorldMap is not among these flags, so a world map transition gets the fallback
        // spawn: Level_A_AkoCastle at index 0.
        if (showCutscene || goToGameState || goToScene)
        {
            SpawnManager.Instance.SetSpawnPositionIndex(nextGameState, spawnPositionIndex);
        }
        else
        {
            SpawnManager.Instance.SetSpawnPositionIndex(GameState.STATE.Level_A_AkoCastle, 0);
        }

        // Completing a level always saves, even with saveGame off.
        if(saveGame || completeLevel)
        {
            PersistenceManager.Instance.SaveStateData(null);
        }

        // Only when both completeLevel and showVictoryWindow are set is the transition left to the
        // continue button.
        if(!completeLevel || !showVictoryWindow)
        {
            ChooseAction();
        }
    }

    private void ChooseAction()
    {
        // Priority is world map, then cutscene, then game state, then scene by name; only the
        // first enabled flag takes effect.
        if (goToWorldMap)
        {
            WorldMapManager.Instance.LoadWorldMapScene();
        }
        else if (showCutscene)
        {
            UIManager.Instance.StartFade(true, FADE_IN_DURATION, 0.0f, StartCutsceneSet, Color.black);
        }
        else if (goToGameState)
        {
            UIManager.Instance.StartFade(true, FADE_IN_DURATION, 0.0f, StartGameStateSet, Color.black);
        }
        else if (goToScene)
        {
            UIManager.Instance.StartFade(true, FADE_IN_DURATION, 0.0f, LoadSceneSet, Color.black);
        }
        else
        {
            // With no flag set, the level is recorded as abandoned toward the world map if an
            // analytics manager exists, and Level_A_AkoCastle is loaded.
            if (AnalyticsManager.Instance != null)
            {
                AnalyticsManager.Instance.PlayerAbandonedLevel(AnalyticsManager.AbandonedLevelReasonEnum.WorldMap);
            }

            LoadingWindowManager.StartLoadingWindow(GameState.STATE.Level_A_AkoCastle);
        }
    }

    private void StartCutsceneSet()
    {
        // Loads cutsceneName in the default single mode, which replaces the open scenes.
        SceneManager.LoadScene(cutsceneName);
    }

    private void StartGameStateSet()
    {
        // Loads the level held in nextGameState through the loading window.
        LoadingWindowManager.StartLoadingWindow(nextGameState);
    }

    private void LoadSceneSet()
    {
        SceneManager.LoadScene(sceneName, LoadSceneMode.Single);
    }
}
