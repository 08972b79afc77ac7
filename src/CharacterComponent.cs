using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fighting character: its health (through the Healthable beside it), its side (the player's side
/// and the enemies are hostile to each other, by tag), the character it has locked and the combat
/// mode that goes with the lock, the state of its attack as the parry rules see it, and the attack
/// and defence figures the ki powers raise and lower and the combat rules read.
/// </summary>
[RequireComponent(typeof(Healthable))]
public class CharacterComponent : Character
{
    /// <summary>
    /// Where the character is in its attack. ParryChance is the wind-up, when the defender may parry;
    /// Attacking runs from the hit to the end of the swing; Parried is an attack stopped by a parry.
    /// </summary>
    public enum AttackState
    {
        None,
        ParryChance,
        Attacking,
        Parried
    }

    [SerializeField, Header("Technique")]
    private float attackPower = 1f;
    [SerializeField]
    private float toughness = 0f;
    [SerializeField]
    private int baseAttack = 0;
    [SerializeField]
    private int baseDefense = 0;
    [SerializeField]
    private bool canHitMultipleEnemies;

    [SerializeField, Header("Parry")]
    private bool useUiParryIcon = true;
    [SerializeField]
    private Transform uiParryIconPivot;
    /// <summary>
    /// The last seconds of the wind-up in which a parry is perfect.
    /// </summary>
    [SerializeField]
    private float perfectParryTime = 0.3f;

    [SerializeField, Header("Pivots")]
    private Transform headPivot;
    [SerializeField]
    private Transform rightHand;

    /// <summary>
    /// Hostile characters farther than this are not locked by FindNearestHostileCharacter.
    /// </summary>
    [SerializeField, Header("Lock")]
    private float maxDistanceToLock = 20f;

    private Healthable healthable;
    private CharacterComponent lockTarget;
    private float defencePower;
    private bool defencePowerSet;
    private AttackState currentAttackState = AttackState.None;
    private int currentMeleeWeaponIndex = 0;
    private bool isWeaponWielded;
    private float attackPowerModifier = 1f;
    private float attackerCriticalFactorMultiplier = 1f;

    #region Getters and Setters

    public Healthable Healthable
    {
        get
        {
            if (healthable == null)
            {
                healthable = GetComponent<Healthable>();
            }
            return healthable;
        }
    }

    public bool IsPlayer
    {
        get { return this is PlayerComponent; }
    }

    public CharacterComponent LockTarget
    {
        get { return lockTarget; }
    }

    /// <summary>
    /// A character is in combat mode while it has a target locked.
    /// </summary>
    public bool InCombatMode
    {
        get { return lockTarget != null; }
    }

    public AttackState CurrentAttackState
    {
        get { return currentAttackState; }
        set { currentAttackState = value; }
    }

    public float AttackPower
    {
        get { return attackPower; }
        set { attackPower = value; }
    }

    /// <summary>
    /// Multiplies AttackPower; ki powers scale it up and back down by the same factor.
    /// </summary>
    public float AttackPowerModifier
    {
        get { return attackPowerModifier; }
        set { attackPowerModifier = value; }
    }

    public int BaseAttack
    {
        get { return baseAttack; }
        set { baseAttack = value; }
    }

    /// <summary>
    /// Changing the base defence moves the current defence power by the same amount, so what ki
    /// powers multiplied in stays multiplied.
    /// </summary>
    public int BaseDefense
    {
        get { return baseDefense; }
        set
        {
            SetDefencePower(GetDefencePower() + (value - baseDefense));
            baseDefense = value;
        }
    }

    /// <summary>
    /// Damage below this in one hit does not stagger the character.
    /// </summary>
    public float Toughness
    {
        get { return toughness; }
        set { toughness = value; }
    }

    /// <summary>
    /// Multiplies the critical factor of this character's hits.
    /// </summary>
    public float AttackerCriticalFactorMultiplier
    {
        get { return attackerCriticalFactorMultiplier; }
        set { attackerCriticalFactorMultiplier = value; }
    }

    /// <summary>
    /// Widens the range of the critical roll: each point makes one more face of the die a critical.
    /// </summary>
    public int AttackerCriticalRangeSubtract { get; set; }

    /// <summary>
    /// Degrees added to the arc of every attack direction.
    /// </summary>
    public float ExtraAttackAngleRange { get; set; }

    public bool CanHitMultipleEnemies
    {
        get { return canHitMultipleEnemies; }
        set { canHitMultipleEnemies = value; }
    }

    /// <summary>
    /// The character blocks every hit as if on guard.
    /// </summary>
    public bool IsOnAutomaticBlockMode { get; set; }

    /// <summary>
    /// The character's hits knock down targets left with less health than StrikeDownModeKiThreshold.
    /// </summary>
    public bool IsOnStrikeDownMode { get; set; }
    public float StrikeDownModeKiThreshold { get; set; }

    /// <summary>
    /// In a cinematic, the character parries every attack aimed at it, perfectly.
    /// </summary>
    public bool ParryAllAttacksOnCinematic { get; set; }

    public bool UseUiParryIcon
    {
        get { return useUiParryIcon; }
        set { useUiParryIcon = value; }
    }

    public Transform UiParryIconPivot
    {
        get { return uiParryIconPivot != null ? uiParryIconPivot : transform; }
    }

    public Transform HeadPivot
    {
        get { return headPivot != null ? headPivot : transform; }
    }

    public Transform RightHand
    {
        get { return rightHand; }
    }

    /// <summary>
    /// Set by the controller when the current melee weapon is drawn or sheathed.
    /// </summary>
    public bool IsWeaponWielded
    {
        get { return isWeaponWielded; }
        set { isWeaponWielded = value; }
    }

    #endregion

    #region Route guide

    /// <summary>
    /// While IsGuiding, the character walks RouteToGuide, waiting whenever CharacterWillBeGuided is
    /// farther than MaxDistanceToGuide.
    /// </summary>
    public CharacterComponent CharacterWillBeGuided { get; set; }
    public PatrolRoute RouteToGuide { get; set; }
    public float MaxDistanceToGuide { get; set; }
    public bool IsGuiding { get; set; }

    #endregion

    public virtual void Awake()
    {
        healthable = GetComponent<Healthable>();
        Healthable.OnDeath += OnHealthableDeath;
    }

    public virtual void OnDestroy()
    {
        if (healthable != null)
        {
            healthable.OnDeath -= OnHealthableDeath;
        }
        SetLockTarget(null);
    }

    #region Health

    public float GetHealth()
    {
        return Healthable.Health;
    }

    public bool IsDead()
    {
        return Healthable.IsDead;
    }

    /// <summary>
    /// A dead character drops its lock and its attack.
    /// </summary>
    protected virtual void OnHealthableDeath()
    {
        currentAttackState = AttackState.None;
        SetLockTarget(null);
    }

    #endregion

    #region Hostility and lock target

    /// <summary>
    /// The player's side and the enemies are hostile to each other; characters of one side, or
    /// without either tag, are not.
    /// </summary>
    public bool IsCharacterHostile(CharacterComponent other)
    {
        if (other == null || other == this)
        {
            return false;
        }

        string playerTag = EnumUtils.ParseToString<Tags>(Tags.Player);
        string enemyTag = EnumUtils.ParseToString<Tags>(Tags.Enemy);
        return (CompareTag(playerTag) && other.CompareTag(enemyTag)) || (CompareTag(enemyTag) && other.CompareTag(playerTag));
    }

    public bool HasLockTarget()
    {
        return lockTarget != null;
    }

    public bool HasLockTargetOf(CharacterComponent character)
    {
        return character != null && lockTarget == character;
    }

    /// <summary>
    /// Locks the target (null unlocks) and follows its death to let go of it. The combat mode
    /// changes with the lock, and the new target is told it got targeted.
    /// </summary>
    public virtual void SetLockTarget(CharacterComponent target)
    {
        if (target == lockTarget)
        {
            return;
        }

        bool wasInCombatMode = InCombatMode;

        if (lockTarget != null)
        {
            lockTarget.Healthable.OnDeath -= OnLockTargetDeath;
        }

        lockTarget = target;

        if (lockTarget != null)
        {
            lockTarget.Healthable.OnDeath += OnLockTargetDeath;
            lockTarget.OnGotTargetedBy(this);
        }

        if (wasInCombatMode != InCombatMode)
        {
            OnCombatModeChanged(InCombatMode);
        }
    }

    /// <summary>
    /// When the locked character dies the lock moves to the nearest living hostile, or is let go.
    /// </summary>
    private void OnLockTargetDeath()
    {
        CharacterComponent next = IsDead() ? null : FindNearestHostileCharacter(true);
        SetLockTarget(next);
    }

    /// <summary>
    /// Called on the character that another one has just locked.
    /// </summary>
    protected virtual void OnGotTargetedBy(CharacterComponent attacker)
    {
    }

    protected virtual void OnCombatModeChanged(bool combatOn)
    {
    }

    /// <summary>
    /// The nearest hostile character within the lock distance, or null. With onlyAlive the dead
    /// are passed over.
    /// </summary>
    public CharacterComponent FindNearestHostileCharacter(bool onlyAlive)
    {
        CharacterComponent nearest = null;
        float nearestDistance = maxDistanceToLock * maxDistanceToLock;

        foreach (CharacterComponent character in FindHostileCharacters())
        {
            if (onlyAlive && character.IsDead())
            {
                continue;
            }

            float distance = (character.transform.position - transform.position).sqrMagnitude;
            if (distance <= nearestDistance)
            {
                nearest = character;
                nearestDistance = distance;
            }
        }

        return nearest;
    }

    /// <summary>
    /// The nearest hostile character whose attack is aimed at this one, or null. With
    /// onlyOnParryChance only an attack still in its wind-up counts, as a parry needs.
    /// </summary>
    public CharacterComponent FindAttackCharacterToBeDefended(bool onlyOnParryChance)
    {
        CharacterComponent nearest = null;
        float nearestDistance = float.PositiveInfinity;

        foreach (CharacterComponent character in FindHostileCharacters())
        {
            if (character.IsDead() || character.LockTarget != this || !character.isCharacterAttacker(onlyOnParryChance))
            {
                continue;
            }

            float distance = (character.transform.position - transform.position).sqrMagnitude;
            if (distance < nearestDistance)
            {
                nearest = character;
                nearestDistance = distance;
            }
        }

        return nearest;
    }

    private List<CharacterComponent> FindHostileCharacters()
    {
        List<CharacterComponent> hostiles = new List<CharacterComponent>();
        string otherTag = CompareTag(EnumUtils.ParseToString<Tags>(Tags.Player)) ? EnumUtils.ParseToString<Tags>(Tags.Enemy) : EnumUtils.ParseToString<Tags>(Tags.Player);

        foreach (GameObject candidate in GameObject.FindGameObjectsWithTag(otherTag))
        {
            CharacterComponent character = candidate.GetComponent<CharacterComponent>();
            if (character != null && IsCharacterHostile(character))
            {
                hostiles.Add(character);
            }
        }

        return hostiles;
    }

    #endregion

    #region Attack and parry

    /// <summary>
    /// Whether the character is attacking: with onlyOnParryChance only in the wind-up, before the
    /// hit; otherwise up to the end of the swing.
    /// </summary>
    public bool isCharacterAttacker(bool onlyOnParryChance)
    {
        if (onlyOnParryChance)
        {
            return currentAttackState == AttackState.ParryChance;
        }
        return currentAttackState == AttackState.ParryChance || currentAttackState == AttackState.Attacking;
    }

    /// <summary>
    /// Tells this attacker it has been parried: perfect when the parry came in the last part of the
    /// wind-up.
    /// </summary>
    public void SendParryMessage()
    {
        ReceiveParry(CanReceivePerfectParry());
    }

    /// <summary>
    /// Parries the attacker's attack, if it is still in its wind-up. A perfect parry stuns the
    /// attacker longer.
    /// </summary>
    public void SetParryTo(CharacterComponent attacker, bool perfect)
    {
        if (attacker == null)
        {
            return;
        }

        AbstractCharacterController controller = GetComponent<AbstractCharacterController>();
        if (controller != null)
        {
            controller.PlayParryAnimation();
        }

        if (attacker.isCharacterAttacker(true))
        {
            attacker.ReceiveParry(perfect);
        }
    }

    /// <summary>
    /// True in the last perfectParryTime seconds of the wind-up.
    /// </summary>
    public bool CanReceivePerfectParry()
    {
        AbstractCharacterController controller = GetComponent<AbstractCharacterController>();
        return currentAttackState == AttackState.ParryChance && controller != null && controller.GetTimeToHit() <= perfectParryTime;
    }

    private void ReceiveParry(bool perfect)
    {
        if (currentAttackState != AttackState.ParryChance)
        {
            return;
        }

        currentAttackState = AttackState.Parried;

        AbstractCharacterController controller = GetComponent<AbstractCharacterController>();
        if (controller != null)
        {
            controller.OnAttackParried(perfect);
        }

        if (HudManager.Instance != null)
        {
            HudManager.Instance.ConfirmParryIcon(gameObject);
            HudManager.Instance.CreateFloatingText(gameObject, perfect ? "Perfect Parry" : "Parry", HudManager.FloatingTextType.Parry);
        }
    }

    #endregion

    #region Attack and defence figures

    public float GetDefencePower()
    {
        if (!defencePowerSet)
        {
            defencePower = baseDefense;
            defencePowerSet = true;
        }
        return defencePower;
    }

    public void SetDefencePower(float value)
    {
        defencePower = value;
        defencePowerSet = true;
    }

    #endregion

    #region Melee weapons

    /// <summary>
    /// The melee weapon in use: the primary one, or the secondary after alternating. Null when that
    /// slot holds none.
    /// </summary>
    public MeleeWeapon GetCurrentMeleeWeapon()
    {
        WeaponBase weapon = currentMeleeWeaponIndex == 1 ? SecondaryWeapon : PrimaryWeapon;
        return weapon as MeleeWeapon;
    }

    public bool HasCurrentMeleeWeapon()
    {
        return GetCurrentMeleeWeapon() != null;
    }

    /// <summary>
    /// Both melee slots hold a melee weapon, so there is something to alternate to.
    /// </summary>
    public bool HasAllMeleeWeaponsAvailable()
    {
        return (PrimaryWeapon as MeleeWeapon) != null && (SecondaryWeapon as MeleeWeapon) != null;
    }

    /// <summary>
    /// Moves to the other melee slot when it holds a melee weapon, or back to one that does when
    /// the current slot lost its own. Returns whether the weapon in use changed.
    /// </summary>
    public bool AlternateMeleeWeapon()
    {
        int other = currentMeleeWeaponIndex == 0 ? 1 : 0;
        WeaponBase otherWeapon = other == 1 ? SecondaryWeapon : PrimaryWeapon;
        if ((otherWeapon as MeleeWeapon) != null && (HasAllMeleeWeaponsAvailable() || !HasCurrentMeleeWeapon()))
        {
            currentMeleeWeaponIndex = other;
            return true;
        }
        return false;
    }

    /// <summary>
    /// The current weapon's damage raised by the base attack, times the attack power and its
    /// modifier; bare hands hit with the base attack alone. A critical attack result multiplies it
    /// by the result's critical factor.
    /// </summary>
    public float GetCurrentMeleeWeaponDamage(CombatService.AttackResult attackResult)
    {
        float damage = baseAttack;
        MeleeWeapon weapon = GetCurrentMeleeWeapon();
        if (weapon != null && weapon.Item != null && weapon.Item.WeaponData != null)
        {
            damage += weapon.Item.WeaponData.Damage;
        }
        if (attackResult.IsCritical)
        {
            damage *= attackResult.CriticalFactor;
        }
        return damage * AttackPower * AttackPowerModifier;
    }

    #endregion
}
