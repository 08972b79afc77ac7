using System.Collections.Generic;
using DeltaDNA;
using UnityEngine;

/// <summary>
/// Records the game's analytics events through DDNA: the steps of the first start and how levels
/// end. It lives from the boot scene on.
/// </summary>
public class AnalyticsManager : MonoBehaviour
{
    public enum AbandonedLevelReasonEnum
    {
        WorldMap
    }

    private static AnalyticsManager instance;
    public static AnalyticsManager Instance { get { return instance; } }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// One step of the code flow on the way to the first play, numbered in the order it runs.
    /// </summary>
    public void TrackInitialCodeFlow(int step, string description)
    {
        DDNA.Instance.RecordEvent("initialCodeFlow", new Dictionary<string, object>
        {
            { "step", step },
            { "description", description }
        });
    }

    public void PlayerCompletedLevel()
    {
        DDNA.Instance.RecordEvent("levelCompleted", new Dictionary<string, object>
        {
            { "level", EnumUtils.ParseToString(GameState.state) }
        });
    }

    public void PlayerAbandonedLevel(AbandonedLevelReasonEnum reason)
    {
        DDNA.Instance.RecordEvent("levelAbandoned", new Dictionary<string, object>
        {
            { "level", EnumUtils.ParseToString(GameState.state) },
            { "reason", EnumUtils.ParseToString(reason) }
        });
    }
}
