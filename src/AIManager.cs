using UnityEngine;

/// <summary>
/// Single scene instance that holds the combat tactic the enemies' side is in now; the sequences
/// switch it.
/// </summary>
public class AIManager : MonoBehaviour
{
    public enum TacticEnum
    {
        Default,
        Passive,
        Aggressive
    }

    public static AIManager Instance
    {
        get
        {
            return instance;
        }
    }
    private static AIManager instance;

    [SerializeField]
    private TacticEnum currentCombatTactic;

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
            Debug.LogError("[AIManager] AIManager has multiple instances and it should have only one.", this);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void SetCurrentCombatTactic(TacticEnum combatTactic)
    {
        currentCombatTactic = combatTactic;
        Debug.Log("[AIManager] Combat tactic: " + combatTactic);
    }
}
