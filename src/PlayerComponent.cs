using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's character: besides what every character has, its mons, its level, its profile,
/// the defensive signal shown while it blocks, and the events the HUD follows (money, level-up,
/// health added, combat mode, being targeted).
/// </summary>
public class PlayerComponent : CharacterComponent
{
    public static PlayerComponent Instance
    {
        get
        {
            return instance;
        }
    }
    private static PlayerComponent instance;

    [SerializeField, Header("Player")]
    private int mon;
    [SerializeField]
    private int level = 1;
    [SerializeField]
    private int experience;
    /// <summary>
    /// Experience needed for the next level, times the current level: 100 to reach level 2, 200
    /// more to reach level 3, and so on.
    /// </summary>
    [SerializeField]
    private int experiencePerLevel = 100;
    /// <summary>
    /// Movement speed is multiplied by this while a combat animation plays.
    /// </summary>
    [SerializeField, Range(0f, 1f)]
    private float combatMovementSpeedFactor = 0.5f;
    [SerializeField]
    private GameObject defensiveUiPrefab;
    [SerializeField]
    private List<SkillData.IdEnum> unlockedSkillsIds = new List<SkillData.IdEnum>();

    private CharacterProfile profile;
    private GameObject defensiveUi;

    /// <summary>Raised with the change of mons, positive when earned.</summary>
    public Action<int> OnPlayerMonChange;
    /// <summary>Raised with the new level.</summary>
    public Action<int> OnPlayerLevelUp;
    /// <summary>Raised with the health added, whenever the player's health goes up.</summary>
    public Action<float> OnHealthAdded;
    /// <summary>Raised with true when the player enters combat mode and false when it leaves it.</summary>
    public Action<bool> OnCombatModeChange;
    /// <summary>Raised when a hostile character locks the player.</summary>
    public Action OnPlayerGotTargeted;

    public Backpack Backpack
    {
        get { return GetComponent<Backpack>(); }
    }

    public EquipmentManager Equipment
    {
        get { return GetComponent<EquipmentManager>(); }
    }

    /// <summary>
    /// The skills the player has unlocked, each id once.
    /// </summary>
    public List<SkillData.IdEnum> UnlockedSkillsIds
    {
        get { return unlockedSkillsIds; }
    }

    /// <summary>
    /// The first instance wins; later ones only log a warning and leave the static reference
    /// unchanged.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("[PlayerComponent] PlayerComponent has multiple instances and it should have only one.", this);
        }

        Healthable.OnHealthChanged += OnHealthableChanged;
    }

    public override void OnDestroy()
    {
        Healthable.OnHealthChanged -= OnHealthableChanged;
        base.OnDestroy();

        if (instance == this)
        {
            instance = null;
        }
    }

    public void setProfile(CharacterProfile profile)
    {
        this.profile = profile;
    }

    #region Mon and level

    public int GetMon()
    {
        return mon;
    }

    public int GetLevel()
    {
        return level;
    }

    /// <summary>
    /// Adds (or, negative, spends) mons; the total never goes below zero.
    /// </summary>
    public void AddMon(int quantity)
    {
        int before = mon;
        mon = Mathf.Max(0, mon + quantity);
        if (mon != before && OnPlayerMonChange != null)
        {
            OnPlayerMonChange(mon - before);
        }
    }

    /// <summary>
    /// Adds experience and raises OnPlayerLevelUp once for every level it reaches.
    /// </summary>
    public void AddExperience(int amount)
    {
        experience += amount;
        while (experience >= experiencePerLevel * level)
        {
            experience -= experiencePerLevel * level;
            level++;
            if (OnPlayerLevelUp != null)
            {
                OnPlayerLevelUp(level);
            }
        }
    }

    #endregion

    #region Combat

    public float getCombatMovementSpeedFactor()
    {
        return combatMovementSpeedFactor;
    }

    public bool IsCurrentMeleeWeaponWielded()
    {
        return HasCurrentMeleeWeapon() && IsWeaponWielded;
    }

    /// <summary>
    /// Shows the defensive signal at the parry icon pivot while the player blocks; a second call
    /// keeps the one shown.
    /// </summary>
    public void CreateDefensiveUi()
    {
        if (defensiveUi == null && defensiveUiPrefab != null)
        {
            defensiveUi = Instantiate(defensiveUiPrefab);
            defensiveUi.transform.parent = UiParryIconPivot;
            defensiveUi.transform.localPosition = Vector3.zero;
        }
    }

    public void ClearDefensiveUi()
    {
        if (defensiveUi != null)
        {
            Destroy(defensiveUi);
            defensiveUi = null;
        }
    }

    protected override void OnCombatModeChanged(bool combatOn)
    {
        base.OnCombatModeChanged(combatOn);
        if (OnCombatModeChange != null)
        {
            OnCombatModeChange(combatOn);
        }
    }

    protected override void OnGotTargetedBy(CharacterComponent attacker)
    {
        base.OnGotTargetedBy(attacker);
        if (OnPlayerGotTargeted != null)
        {
            OnPlayerGotTargeted();
        }
    }

    #endregion

    private void OnHealthableChanged(float change)
    {
        if (change > 0f && OnHealthAdded != null)
        {
            OnHealthAdded(change);
        }
    }
}
