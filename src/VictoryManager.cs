using System;
using UnityEngine;

/// <summary>
/// The victory window at the end of a level: the level's three stars, each drawn as newly reached
/// or as reached before, a line for each challenge of the level, and the one-time bonus XP when
/// this try earned it. Its continue button closes it and raises OnContinueButtonClick.
/// </summary>
public class VictoryManager : MonoBehaviour
{
    public enum ReachedStarState
    {
        NotReached,
        PreviouslyReached,
        NewlyReached
    }

    public static VictoryManager Instance
    {
        get
        {
            return instance;
        }
    }
    private static VictoryManager instance;

    public event Action OnContinueButtonClick;

    [SerializeField]
    private GameObject victoryWindow;

    [SerializeField]
    private UISprite[] starSprites;

    [SerializeField]
    private string newlyReachedStarSpriteName;

    [SerializeField]
    private string previouslyReachedStarSpriteName;

    [SerializeField]
    private GameObject oneTimeBonusXp;

    /// <summary>
    /// The window's lines, one for each challenge of the level; the lines beyond its challenges are
    /// hidden.
    /// </summary>
    [SerializeField]
    private VictoryLineController[] challengeLines;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[VictoryManager] VictoryManager has multiple instances and it should have only one.", this);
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
    /// A star held from an earlier completion stays held, whatever this try reached.
    /// </summary>
    public static ReachedStarState CheckReachedStarState(bool previouslyReached, bool reached)
    {
        if (previouslyReached)
        {
            return ReachedStarState.PreviouslyReached;
        }
        return reached ? ReachedStarState.NewlyReached : ReachedStarState.NotReached;
    }

    public void ShowVictoryWindow(ReachedStarState firstStar, ReachedStarState secondStar, ReachedStarState thirdStar, bool reachedOneTimeBonusXp)
    {
        ReachedStarState[] stars = { firstStar, secondStar, thirdStar };
        for (int i = 0; i < starSprites.Length && i < stars.Length; i++)
        {
            starSprites[i].gameObject.SetActive(stars[i] != ReachedStarState.NotReached);
            starSprites[i].spriteName = (stars[i] == ReachedStarState.NewlyReached) ? newlyReachedStarSpriteName : previouslyReachedStarSpriteName;
        }
        oneTimeBonusXp.SetActive(reachedOneTimeBonusXp);
        victoryWindow.SetActive(true);
        Debug.Log("[VictoryManager] " + GameState.state + " complete. Stars: " + firstStar + ", " + secondStar + ", " + thirdStar + (reachedOneTimeBonusXp ? "; one-time bonus XP." : "."), this);
        DrawChallengeLines();
    }

    /// <summary>
    /// Each challenge of the level against this try: its count out of the basis count, with the
    /// percentage and the XP gained; a challenge whose basis count is one is done or not.
    /// </summary>
    private void DrawChallengeLines()
    {
        StatisticData[] basis = StatisticsManager.Instance.BasisStatistics[GameState.state];
        StatisticData[] newTry = StatisticsManager.Instance.GetNewTryStatistics(GameState.state);
        for (int i = 0; i < challengeLines.Length; i++)
        {
            challengeLines[i].gameObject.SetActive(i < basis.Length);
        }
        for (int i = 0; i < challengeLines.Length && i < basis.Length; i++)
        {
            if (basis[i].Count == 1)
            {
                challengeLines[i].drawState(basis[i].Name, newTry[i].Count == 1);
                Debug.Log("[VictoryManager] " + basis[i].Name + ": " + (newTry[i].Count == 1 ? "done." : "not done."), this);
            }
            else
            {
                int percentage = newTry[i].Count * 100 / basis[i].Count;
                int xp = StatisticData.TotalGainedXpOnNewTry(basis[i], newTry[i]);
                challengeLines[i].drawPercentage(basis[i].Name, newTry[i].Count, basis[i].Count, percentage, xp);
                Debug.Log("[VictoryManager] " + basis[i].Name + ": " + newTry[i].Count + "/" + basis[i].Count + ", " + percentage + "%, " + xp + " xp.", this);
            }
        }
    }

    /// <summary>
    /// The window's continue button.
    /// </summary>
    public void ContinueButtonOnClick()
    {
        victoryWindow.SetActive(false);
        if (OnContinueButtonClick != null)
        {
            OnContinueButtonClick();
        }
    }
}
