using System;
using System.IO;
using UnityEngine;
using Ui;

/// <summary>
/// Single scene instance that opens the timed reward window when the player taps the HUD's timed
/// reward button: the daily rewards of a week, one collected a day, on days in a row. The HUD's
/// timed reward warning shows while today's reward waits to be collected.
/// </summary>
public class TimedRewardManager : MonoBehaviour
{
    /// <summary>
    /// What is saved of the daily rewards: the day of the last reward collected, in days since 1
    /// January 1970, and the number of days in a row collected up to it.
    /// </summary>
    [Serializable]
    public class DailyRewardsData
    {
        public int lastCollectedDay;
        public int daysInARow;
    }

    /// <summary>
    /// The reward of each day of the week, in order.
    /// </summary>
    [SerializeField]
    private Item[] weekItems;

    private const string FILE_NAME = "dailyrewards.json";
    private const int DAYS_IN_A_WEEK = 7;

    private UIDailyRewardsWindow dailyRewardsWindow;
    private DailyRewardsData data;

    public static TimedRewardManager Instance
    {
        get
        {
            return instance;
        }
    }
    private static TimedRewardManager instance;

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
            Debug.LogError("[TimedRewardManager] " + "TimedRewardManager has multiple instances and it should have only one.", this);
        }
    }

    /// <summary>
    /// Start runs after HudManager's Awake, which opens the HUD.
    /// </summary>
    void Start()
    {
        bool waiting = LoadData().lastCollectedDay != Today;
        HudManager.Instance.SetTimedRewardWarnnigActive(waiting);
        Debug.Log("[TimedRewardManager] Today's reward " + (waiting ? "waits to be collected." : "is collected."));
    }

    /// <summary>
    /// Only clears the static reference if this object is the one holding it, so a duplicate being
    /// destroyed does not unset the real one.
    /// </summary>
    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Opens the timed reward window through the UIManager. When no scene registers that window,
    /// the UIManager logs an error and nothing opens.
    /// </summary>
    public void ShowTimedRewardWindow()
    {
        if (UIManager.Instance != null)
        {
            dailyRewardsWindow = UIManager.Instance.ShowWindow(UIEnumIdentifier.UITimedRewardWindow) as UIDailyRewardsWindow;
            if (dailyRewardsWindow != null)
            {
                SetupDailyRewardsWindow();
            }
        }
        else
        {
            Debug.LogError("[TimedRewardManager] There is no UIManager to show the timed reward window.", this);
        }
    }

    private static int Today
    {
        get { return (int)(DateTime.Now.Date - new DateTime(1970, 1, 1)).TotalDays; }
    }

    private static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
    }

    private static DailyRewardsData LoadData()
    {
        return File.Exists(FilePath) ? JsonUtility.FromJson<DailyRewardsData>(File.ReadAllText(FilePath)) : new DailyRewardsData();
    }

    /// <summary>
    /// A missed day starts the week over, and so does the day after the seventh reward. Once today's
    /// reward is collected the window shows it checked, with no collect button.
    /// </summary>
    private void SetupDailyRewardsWindow()
    {
        data = LoadData();
        bool collectedToday = data.lastCollectedDay == Today;
        if (!collectedToday && (data.lastCollectedDay < Today - 1 || data.daysInARow == DAYS_IN_A_WEEK))
        {
            data.daysInARow = 0;
        }
        int todayIndex = collectedToday ? data.daysInARow - 1 : data.daysInARow;

        dailyRewardsWindow.OnOutsideCollectButtonClicked = CollectReward;
        dailyRewardsWindow.SetupWeekItems(weekItems);
        dailyRewardsWindow.SetDayChecks(data.daysInARow - 1);
        dailyRewardsWindow.SetupTodayCursor(todayIndex);
        dailyRewardsWindow.SetupTomorrowCursor(todayIndex + 1);
        if (collectedToday)
        {
            dailyRewardsWindow.HideCollectButton();
        }
    }

    private void CollectReward()
    {
        Item reward = Instantiate(weekItems[data.daysInARow]);
        PlayerComponent.Instance.Backpack.Pack(reward);
        dailyRewardsWindow.CheckDay(data.daysInARow, true);
        dailyRewardsWindow.HideCollectButton();
        HudManager.Instance.SetTimedRewardWarnnigActive(false);

        data.daysInARow++;
        data.lastCollectedDay = Today;
        File.WriteAllText(FilePath, JsonUtility.ToJson(data));
        Debug.Log("[TimedRewardManager] Day " + data.daysInARow + " reward collected: " + reward.ItemData.Name + ".");
    }
}
