using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts the player's statistics in the level being played and compares them with the level's
/// basis statistics, set in the inspector per game state. Each basis statistic is one challenge of
/// the level: its Count is the number to reach, and the first three challenges give the level's
/// three stars. A try starts when the manager wakes, that is with the level's scene.
/// </summary>
public class StatisticsManager : MonoBehaviour
{
    /// <summary>
    /// What a statistic counts. A basis statistic counts the trigger type whose name it carries,
    /// for example a statistic named "DefeatEnemies".
    /// </summary>
    public enum StatisticTriggerType
    {
        DefeatEnemies,
        CollectItems,
        ReachPlace,
        CompleteLevel
    }

    /// <summary>
    /// The basis statistics of one game state, as the inspector sets them.
    /// </summary>
    [System.Serializable]
    private class GameStateStatistics
    {
        public GameState.STATE gameState;
        public StatisticData[] statistics;
    }

    public static StatisticsManager Instance
    {
        get
        {
            return instance;
        }
    }
    private static StatisticsManager instance;

    [SerializeField]
    private GameStateStatistics[] gameStatesStatistics;

    private Dictionary<GameState.STATE, StatisticData[]> basisStatistics;
    /// <summary>
    /// Counts of the current try and best counts, per game state, in the order of the basis.
    /// </summary>
    private Dictionary<GameState.STATE, StatisticData[]> newTryStatistics = new Dictionary<GameState.STATE, StatisticData[]>();
    private Dictionary<GameState.STATE, StatisticData[]> authenticatedStatistics = new Dictionary<GameState.STATE, StatisticData[]>();

    /// <summary>
    /// Built from the inspector entries on first access. When two entries name the same game state
    /// the first is kept and the other is reported.
    /// </summary>
    public Dictionary<GameState.STATE, StatisticData[]> BasisStatistics
    {
        get
        {
            if (basisStatistics == null)
            {
                basisStatistics = new Dictionary<GameState.STATE, StatisticData[]>();
                for (int i = 0; i < gameStatesStatistics.Length; i++)
                {
                    GameStateStatistics entry = gameStatesStatistics[i];
                    if (basisStatistics.ContainsKey(entry.gameState))
                    {
                        Debug.LogWarning("[StatisticsManager] Game state " + entry.gameState + " has more than one entry of basis statistics; only the first is used.", this);
                    }
                    else
                    {
                        basisStatistics.Add(entry.gameState, entry.statistics ?? new StatisticData[0]);
                    }
                }
            }
            return basisStatistics;
        }
    }

    /// <summary>
    /// The first instance wins; later ones only log an error and leave the static reference
    /// unchanged.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogError("[StatisticsManager] " + "StatisticsManager has multiple instances and it should have only one.", this);
        }
    }

    /// <summary>
    /// Only clears the static reference if this object is the one holding it.
    /// </summary>
    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// True when the state has at least one basis statistic, that is when its level has challenges.
    /// </summary>
    public bool HasGameStateStatistics(GameState.STATE state)
    {
        StatisticData[] basis;
        return BasisStatistics.TryGetValue(state, out basis) && basis.Length > 0;
    }

    /// <summary>
    /// Counts one for every statistic of the current game state that counts this type, never past
    /// its basis count: with a basis of 3, a fourth trigger changes nothing. The best count is
    /// raised with the try. A state without statistics ignores the trigger.
    /// </summary>
    public void TriggerStatistic(StatisticTriggerType type)
    {
        StatisticData[] basis;
        if (!BasisStatistics.TryGetValue(GameState.state, out basis))
        {
            return;
        }

        string statisticName = EnumUtils.ParseToString(type);
        StatisticData[] newTry = GetStatistics(newTryStatistics, GameState.state, basis);
        StatisticData[] authenticated = GetStatistics(authenticatedStatistics, GameState.state, basis);
        for (int i = 0; i < basis.Length; i++)
        {
            if (basis[i] != null && basis[i].Name == statisticName)
            {
                StatisticData.CrossStatisticsData(basis[i], authenticated[i], newTry[i]);
            }
        }
    }

    /// <summary>
    /// Counts the statistics that the end of a level completes.
    /// </summary>
    public void TriggerStatisticsOnLevelComplete()
    {
        TriggerStatistic(StatisticTriggerType.CompleteLevel);
    }

    /// <summary>
    /// The first challenge of the current game state is done in this try.
    /// </summary>
    public bool FirstStarReached()
    {
        return IsChallengeReached(0);
    }

    public bool SecondStarReached()
    {
        return IsChallengeReached(1);
    }

    public bool ThirdStarReached()
    {
        return IsChallengeReached(2);
    }

    /// <summary>
    /// True when this try reached all three stars of the current game state and its world map point
    /// did not hold all three yet, so the bonus is earned only the first time. It has to be asked
    /// before WorldMapManager.CompleteLevel records the stars of the try.
    /// </summary>
    public bool CheckOneTimeBonusXp()
    {
        if (!FirstStarReached() || !SecondStarReached() || !ThirdStarReached())
        {
            return false;
        }

        MapPointDomain mapPoint;
        if (WorldMapManager.Instance != null && WorldMapManager.Instance.MapPoints.TryGetValue(GameState.state, out mapPoint))
        {
            return !(mapPoint.FirstStarReached && mapPoint.SecondStarReached && mapPoint.ThirdStarReached);
        }
        return true;
    }

    /// <summary>
    /// The counts of this try in the state, in the order of its basis statistics.
    /// </summary>
    public StatisticData[] GetNewTryStatistics(GameState.STATE state)
    {
        return GetStatistics(newTryStatistics, state, BasisStatistics[state]);
    }

    /// <summary>
    /// A challenge that does not exist is never reached.
    /// </summary>
    private bool IsChallengeReached(int index)
    {
        StatisticData[] basis;
        if (!BasisStatistics.TryGetValue(GameState.state, out basis) || index >= basis.Length || basis[index] == null)
        {
            return false;
        }

        StatisticData[] newTry = GetStatistics(newTryStatistics, GameState.state, basis);
        return newTry[index].Count >= basis[index].Count;
    }

    /// <summary>
    /// The state's statistics in the given table, made on first use with the basis names and XP
    /// units and a count of 0.
    /// </summary>
    private static StatisticData[] GetStatistics(Dictionary<GameState.STATE, StatisticData[]> table, GameState.STATE state, StatisticData[] basis)
    {
        StatisticData[] statistics;
        if (!table.TryGetValue(state, out statistics))
        {
            statistics = new StatisticData[basis.Length];
            for (int i = 0; i < basis.Length; i++)
            {
                statistics[i] = new StatisticData();
                if (basis[i] != null)
                {
                    statistics[i].Name = basis[i].Name;
                    statistics[i].XpUnit = basis[i].XpUnit;
                }
            }
            table.Add(state, statistics);
        }
        return statistics;
    }
}
