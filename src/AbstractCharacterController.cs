using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using SpecialAttack;

/// <summary>
/// Drives a character's body: movement over its NavMeshAgent, the attack with its wind-up, hit and
/// recovery, the dodge and its evasion window, stuns and hit reactions, defence, interactions, and
/// the drawing and sheathing of the melee weapon with the combat mode. Its per-step work runs in a
/// custom update registered with the GameManager, every customUpdateFrequence fixed steps. Used as
/// it is, it is the body of a character without a mind of its own (an enemy waiting for its AI, a
/// character moved by the sequences); PlayerController adds the player's input to it.
/// </summary>
[RequireComponent(typeof(CharacterComponent))]
[RequireComponent(typeof(NavMeshAgent))]
public class AbstractCharacterController : MonoBehaviour
{
    /// <summary>
    /// In combat the locomotion is updated every second fixed step.
    /// </summary>
    protected const int COMBAT_LOCOMOTION_DIVIDER = 2;
    /// <summary>
    /// While driven by a stick the destination is kept this far ahead, in the stick's direction.
    /// </summary>
    private const float DRIVING_DESTINATION_DISTANCE = 1f;

    private static readonly int SpeedFloat = Animator.StringToHash("Speed");
    private static readonly int DodgeTrigger = Animator.StringToHash("DodgeTrigger");
    private static readonly int HitTrigger = Animator.StringToHash("HitTrigger");
    private static readonly int KnockDownBool = Animator.StringToHash("KnockDownBool");
    private static readonly int DefenseBool = Animator.StringToHash("DefenseBool");
    private static readonly int ParryTrigger = Animator.StringToHash("ParryTrigger");
    private static readonly int WeaponDrawnBool = Animator.StringToHash("WeaponDrawnBool");
    private static readonly int InteractionTypeInt = Animator.StringToHash("InteractionType");
    private static readonly int InteractionBool = Animator.StringToHash("InteractionBool");
    private const string IDLE_STATE = "Idle";
    private const string ATTACK_STATE = "Attack";
    private const string DEATH_STATE = "Death";

    [SerializeField, Header("Speeds")]
    private float normalMoveSpeed = 3.5f;
    [SerializeField]
    private float combatMoveSpeed = 2f;
    [SerializeField]
    private float attackSpeed = 1f;
    /// <summary>
    /// Degrees per second the character turns to face its lock target.
    /// </summary>
    [SerializeField]
    private float combatRotationSpeed = 540f;

    [SerializeField, Header("Attack animation (at attack speed 1)")]
    private float attackAnimationLength = 1f;
    /// <summary>
    /// Seconds from the start of the attack animation to its hit frame; before it is the wind-up,
    /// when the attack can be parried.
    /// </summary>
    [SerializeField]
    private float attackHitTime = 0.5f;

    [SerializeField, Header("Dodge")]
    private float dodgeDistance = 3f;
    [SerializeField]
    private float dodgeDuration = 0.4f;
    /// <summary>
    /// Seconds from the start of a dodge during which attacks miss the character.
    /// </summary>
    [SerializeField]
    private float evasionTime = 0.4f;
    [SerializeField]
    private bool canTakeHitOnDodge;

    [SerializeField, Header("Parried")]
    private float parriedStunTime = 1.5f;
    [SerializeField]
    private float perfectParriedStunTime = 3f;

    [SerializeField, Header("Other")]
    private Transform specialAttacksAndKiPowersHolder;

    protected Animator animator;
    protected AnimatorStateInfo[] animatorStateInfos;
    protected CharacterComponent characterComponent;
    protected SpecialAttackController specialAttackController;
    protected bool enableJump = true;
    protected int customUpdateFrequence = 1;

    private NavMeshAgent navMeshAgent;
    private string customUpdateId;
    private bool isInAutoMove;
    private bool isDefending;
    private bool isInteracting;
    private bool isDodging;
    private float evasionEndTime = float.NegativeInfinity;
    private float stunEndTime = float.NegativeInfinity;
    private bool isKnockedDown;
    private bool isFrozen;
    private bool wasInCombatMode;
    private MeleeWeapon.AttackDirection currentAttackDirection = MeleeWeapon.AttackDirection.Down;
    private Coroutine attackCoroutine;
    private Coroutine dodgeCoroutine;
    private float attackHitAt = float.PositiveInfinity;
    private SpecialAttackBase pendingSpecialAttack;
    private bool hasRotationTarget;
    private Quaternion rotationTarget;
    private float rotationTargetSpeed;
    private int guidePointIndex;

    /// <summary>
    /// Raised when an attack's wind-up is over, just before its hit.
    /// </summary>
    public event Action OnParryChanceOver;
    /// <summary>
    /// Raised when the melee weapon is put away as the combat mode ends.
    /// </summary>
    public event Action OnSheatheWeapon;
    /// <summary>
    /// Called by the praying state of the animator when it is left.
    /// </summary>
    public Action OnPrayingAnimationEnd;

    #region Getters and Setters

    public float NormalMoveSpeed
    {
        get { return normalMoveSpeed; }
        set { normalMoveSpeed = value; }
    }

    public float CombatMoveSpeed
    {
        get { return combatMoveSpeed; }
        set { combatMoveSpeed = value; }
    }

    /// <summary>
    /// Scales the attack animation: at 2 the swing, its wind-up and its hit come twice as fast.
    /// </summary>
    public float AttackSpeed
    {
        get { return attackSpeed; }
        set { attackSpeed = value; }
    }

    public bool CanTakeHitOnDodge
    {
        get { return canTakeHitOnDodge; }
        set { canTakeHitOnDodge = value; }
    }

    public NavMeshAgent NavMeshAgent
    {
        get
        {
            if (navMeshAgent == null)
            {
                navMeshAgent = GetComponent<NavMeshAgent>();
            }
            return navMeshAgent;
        }
    }

    public Transform SpecialAttacksAndKiPowersHolder
    {
        get { return specialAttacksAndKiPowersHolder; }
    }

    public CharacterComponent GetCharacterComponent()
    {
        return characterComponent;
    }

    #endregion

    #region Life cycle

    public virtual void Awake()
    {
        FindComponents();
        characterComponent.Healthable.OnDeath += OnCharacterDeath;
    }

    /// <summary>
    /// A character of this controller alone starts here; PlayerController has its own Start.
    /// </summary>
    void Start()
    {
        initialize();
        enableCustomUpdate(true);
    }

    protected virtual void OnDestroy()
    {
        enableCustomUpdate(false);
        if (characterComponent != null && characterComponent.Healthable != null)
        {
            characterComponent.Healthable.OnDeath -= OnCharacterDeath;
        }
    }

    private void FindComponents()
    {
        characterComponent = GetComponent<CharacterComponent>();
        navMeshAgent = GetComponent<NavMeshAgent>();
        specialAttackController = GetComponent<SpecialAttackController>();
        if (animator == null)
        {
            animator = GetComponent<Animator>();
            if (animator == null)
            {
                animator = GetComponentInChildren<Animator>();
            }
            if (animator == null)
            {
                animator = gameObject.AddComponent<Animator>();
            }
        }
    }

    /// <summary>
    /// Puts the controller in its starting state: idle, at normal speed, weapon sheathed.
    /// </summary>
    public void initialize()
    {
        FindComponents();
        animatorStateInfos = new AnimatorStateInfo[2];
        NavMeshAgent.speed = normalMoveSpeed;
        wasInCombatMode = false;
        animator.Play(IDLE_STATE);
        RefreshAnimatorStateInfos();
    }

    /// <summary>
    /// Turns the custom update on or off. It calls onFixedUpdate every customUpdateFrequence fixed
    /// steps; changing the frequency takes effect the next time it is turned on.
    /// </summary>
    public void enableCustomUpdate(bool enable)
    {
        if (enable && customUpdateId == null)
        {
            customUpdateId = GameManager.createCustomUpdate(Time.fixedDeltaTime * Mathf.Max(1, customUpdateFrequence), OnCustomUpdate, true);
        }
        else if (!enable && customUpdateId != null)
        {
            GameManager.deleteCustomUpdate(customUpdateId, true);
            customUpdateId = null;
        }
    }

    private void OnCustomUpdate(string id)
    {
        if (this == null || !isActiveAndEnabled)
        {
            return;
        }
        onFixedUpdate();
    }

    /// <summary>
    /// One step of the character: the animator's state read back, the end of stuns, the weapon drawn
    /// or sheathed as the combat mode changes, the turn toward the lock target or the requested
    /// heading, the locomotion speed, and the route guide.
    /// </summary>
    protected virtual void onFixedUpdate()
    {
        float deltaTime = Time.fixedDeltaTime * Mathf.Max(1, customUpdateFrequence);

        RefreshAnimatorStateInfos();
        UpdateStun();
        UpdateCombatMode();
        UpdateRotation(deltaTime);
        UpdateGuide();

        animator.SetFloat(SpeedFloat, NavMeshAgent.velocity.magnitude);
    }

    private void RefreshAnimatorStateInfos()
    {
        if (animatorStateInfos == null)
        {
            animatorStateInfos = new AnimatorStateInfo[2];
        }
        for (int i = 0; i < animatorStateInfos.Length; i++)
        {
            animatorStateInfos[i] = animator.GetCurrentAnimatorStateInfo(i);
        }
    }

    /// <summary>
    /// Back to the starting state after the character was moved by a sequence: no movement, no
    /// attack, dodge, stun, defence or interaction in course.
    /// </summary>
    public void Reset()
    {
        StopMovement();
        CancelAttack();
        if (dodgeCoroutine != null)
        {
            StopCoroutine(dodgeCoroutine);
            dodgeCoroutine = null;
        }
        isDodging = false;
        evasionEndTime = float.NegativeInfinity;
        stunEndTime = float.NegativeInfinity;
        isKnockedDown = false;
        isFrozen = false;
        isDefending = false;
        isInteracting = false;
        hasRotationTarget = false;
        animator.speed = 1f;
        animator.SetBool(KnockDownBool, false);
        animator.SetBool(DefenseBool, false);
        animator.SetBool(InteractionBool, false);
        animator.Play(IDLE_STATE);
    }

    #endregion

    #region Movement

    /// <summary>
    /// Moves toward the direction at speed times the normal or the combat move speed. Driving (a
    /// stick held every step) keeps the destination a short way ahead; otherwise the character walks
    /// the whole direction vector.
    /// </summary>
    public virtual void Move(float speed, Vector3 direction, bool drivingMode)
    {
        if (!CanMove())
        {
            return;
        }

        direction.y = 0f;
        if (direction.sqrMagnitude < 0.0001f)
        {
            return;
        }

        float baseSpeed = characterComponent.InCombatMode ? combatMoveSpeed : normalMoveSpeed;
        NavMeshAgent.speed = baseSpeed * speed;
        NavMeshAgent.isStopped = false;
        isInAutoMove = false;

        Vector3 offset = drivingMode ? direction.normalized * DRIVING_DESTINATION_DISTANCE : direction;
        NavMeshAgent.SetDestination(transform.position + offset);
    }

    /// <summary>
    /// Walks by itself to the destination at the normal or the combat move speed.
    /// </summary>
    public void AutoMove(Vector3 destination)
    {
        if (!CanMove())
        {
            return;
        }

        NavMeshAgent.speed = characterComponent.InCombatMode ? combatMoveSpeed : normalMoveSpeed;
        NavMeshAgent.isStopped = false;
        NavMeshAgent.SetDestination(destination);
        isInAutoMove = true;
    }

    public bool IsInAutoMove()
    {
        if (isInAutoMove && IsStopped())
        {
            isInAutoMove = false;
        }
        return isInAutoMove;
    }

    public bool IsStopped()
    {
        return !NavMeshAgent.hasPath || NavMeshAgent.isStopped || NavMeshAgent.remainingDistance <= NavMeshAgent.stoppingDistance;
    }

    public void StopMovement()
    {
        NavMeshAgent.ResetPath();
        isInAutoMove = false;
        animator.SetFloat(SpeedFloat, 0f);
    }

    private bool CanMove()
    {
        return !characterComponent.IsDead() && !IsStunned() && !isDodging && !isDefending && !isInteracting;
    }

    /// <summary>
    /// Turns toward the direction at speed degrees per second, over the next steps, from one call.
    /// </summary>
    public void SmoothRotation_OneCall(Vector3 direction, float speed)
    {
        direction.y = 0f;
        if (direction.sqrMagnitude > 0.0001f)
        {
            rotationTarget = Quaternion.LookRotation(direction);
            rotationTargetSpeed = speed;
            hasRotationTarget = true;
        }
    }

    /// <summary>
    /// A requested heading comes first; otherwise a character in combat faces its lock target.
    /// </summary>
    private void UpdateRotation(float deltaTime)
    {
        if (hasRotationTarget)
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, rotationTarget, rotationTargetSpeed * deltaTime);
            if (Quaternion.Angle(transform.rotation, rotationTarget) < 0.5f)
            {
                hasRotationTarget = false;
            }
        }
        else if (characterComponent.LockTarget != null && !IsStunned() && !characterComponent.IsDead())
        {
            Vector3 toTarget = characterComponent.LockTarget.transform.position - transform.position;
            toTarget.y = 0f;
            if (toTarget.sqrMagnitude > 0.0001f)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(toTarget), combatRotationSpeed * deltaTime);
            }
        }
    }

    /// <summary>
    /// The jump areas are walkable only out of combat.
    /// </summary>
    public virtual void VerifyJump()
    {
        enableJump = !characterComponent.InCombatMode;
    }

    /// <summary>
    /// While guiding, walks the route's points in order, waiting for the guided character whenever
    /// it falls farther behind than the maximum distance; guiding ends at the last point.
    /// </summary>
    private void UpdateGuide()
    {
        if (!characterComponent.IsGuiding || characterComponent.RouteToGuide == null || characterComponent.RouteToGuide.Points == null)
        {
            guidePointIndex = 0;
            return;
        }

        PatrolPoint[] points = characterComponent.RouteToGuide.Points;
        if (guidePointIndex >= points.Length)
        {
            characterComponent.IsGuiding = false;
            guidePointIndex = 0;
            StopMovement();
            return;
        }

        CharacterComponent guided = characterComponent.CharacterWillBeGuided;
        if (guided != null && Vector3.Distance(guided.transform.position, transform.position) > characterComponent.MaxDistanceToGuide)
        {
            StopMovement();
            return;
        }

        Vector3 pointPosition = points[guidePointIndex].transform.position;
        if (Vector3.Distance(transform.position, pointPosition) <= NavMeshAgent.stoppingDistance + 0.1f)
        {
            guidePointIndex++;
        }
        else if (!IsInAutoMove())
        {
            AutoMove(pointPosition);
        }
    }

    #endregion

    #region Combat mode and weapons

    /// <summary>
    /// The melee weapon is drawn when the combat mode starts and sheathed when it ends.
    /// </summary>
    private void UpdateCombatMode()
    {
        bool inCombatMode = characterComponent.InCombatMode;
        if (inCombatMode == wasInCombatMode)
        {
            return;
        }
        wasInCombatMode = inCombatMode;

        MeleeWeapon weapon = characterComponent.GetCurrentMeleeWeapon();
        if (inCombatMode)
        {
            if (weapon != null)
            {
                weapon.ShowGraphicObject();
                animator.SetInteger(AnimHashes.WeaponType, (int)weapon.Item.WeaponData.WeaponClass);
            }
            characterComponent.IsWeaponWielded = weapon != null;
            animator.SetBool(WeaponDrawnBool, weapon != null);
        }
        else
        {
            if (weapon != null)
            {
                weapon.HideGraphicObject();
            }
            characterComponent.IsWeaponWielded = false;
            animator.SetBool(WeaponDrawnBool, false);
            if (OnSheatheWeapon != null)
            {
                OnSheatheWeapon();
            }
        }
    }

    /// <summary>
    /// Swaps the melee weapon in use between the primary and the secondary slot, or falls back to
    /// the one left when the weapon in use is gone; the graphic follows while the weapon is drawn.
    /// </summary>
    public void TryToAlternateBetweenMeleeWeapons()
    {
        MeleeWeapon before = characterComponent.GetCurrentMeleeWeapon();
        if (characterComponent.AlternateMeleeWeapon())
        {
            MeleeWeapon after = characterComponent.GetCurrentMeleeWeapon();
            if (characterComponent.IsWeaponWielded || characterComponent.InCombatMode)
            {
                if (before != null)
                {
                    before.HideGraphicObject();
                }
                after.ShowGraphicObject();
                characterComponent.IsWeaponWielded = true;
            }
            animator.SetInteger(AnimHashes.WeaponType, (int)after.Item.WeaponData.WeaponClass);
        }
    }

    #endregion

    #region Attack

    /// <summary>
    /// Takes the attack's direction; the attack itself starts with OnPlanToAttack.
    /// </summary>
    public virtual void AttackAnimation(MeleeWeapon.AttackDirection attackDirection)
    {
        currentAttackDirection = attackDirection;
        animator.SetInteger(AnimHashes.AttackDirection, (int)attackDirection);
    }

    /// <summary>
    /// Attacks in a direction the current melee weapon has, picked at random.
    /// </summary>
    public void AttackAnimationRandomDirection()
    {
        MeleeWeapon weapon = characterComponent.GetCurrentMeleeWeapon();
        if (weapon != null)
        {
            AttackAnimation(weapon.PickRandomAvailableAttackDirection());
        }
    }

    public MeleeWeapon.AttackDirection GetCurrentAttackDirection()
    {
        return currentAttackDirection;
    }

    /// <summary>
    /// The special attack the next hit is dealt with; the special attack controller sets it when it
    /// starts one.
    /// </summary>
    public void SetPendingSpecialAttack(SpecialAttackBase specialAttack)
    {
        pendingSpecialAttack = specialAttack;
    }

    /// <summary>
    /// Starts the attack the animator was just triggered for: the wind-up, when it can be parried,
    /// then the hit, then the recovery. An attack in course is replaced.
    /// </summary>
    public void OnPlanToAttack()
    {
        SpecialAttackBase specialAttack = pendingSpecialAttack;
        CancelAttack();
        pendingSpecialAttack = specialAttack;
        attackCoroutine = StartCoroutine(AttackCoroutine());
    }

    /// <summary>
    /// Seconds left until the hit of the attack in its wind-up; infinity with none.
    /// </summary>
    public float GetTimeToHit()
    {
        if (characterComponent.CurrentAttackState != CharacterComponent.AttackState.ParryChance)
        {
            return float.PositiveInfinity;
        }
        return Mathf.Max(0f, attackHitAt - Time.time);
    }

    /// <summary>
    /// The attack animation: the attack state plays at the attack speed, the target is shown the
    /// parry icon during the wind-up, and at the hit frame the current melee weapon checks its
    /// range.
    /// </summary>
    private IEnumerator AttackCoroutine()
    {
        float speed = Mathf.Max(0.01f, attackSpeed);
        float hitTime = attackHitTime / speed;
        float length = Mathf.Max(hitTime, attackAnimationLength / speed);
        attackHitAt = Time.time + hitTime;

        characterComponent.CurrentAttackState = CharacterComponent.AttackState.ParryChance;
        animator.Play(ATTACK_STATE);

        CharacterComponent target = characterComponent.LockTarget;
        bool showParryIcon = characterComponent.UseUiParryIcon && target != null && target.IsPlayer && HudManager.Instance != null;
        if (showParryIcon)
        {
            HudManager.Instance.CreateParryIcon(gameObject, characterComponent.UiParryIconPivot, true);
        }

        bool perfectShown = false;
        while (Time.time < attackHitAt)
        {
            if (!perfectShown && characterComponent.CanReceivePerfectParry())
            {
                perfectShown = true;
                if (showParryIcon)
                {
                    HudManager.Instance.ChangeParryIconToPerfect(gameObject);
                }

                // A character set to parry everything in a cinematic parries at the perfect time.
                if (target != null && target.ParryAllAttacksOnCinematic && GameManager.GetGameplayState() == GameManager.GameplayState.CINEMATIC)
                {
                    target.SetParryTo(characterComponent, true);
                    yield break;
                }
            }
            yield return null;
        }

        characterComponent.CurrentAttackState = CharacterComponent.AttackState.Attacking;
        if (showParryIcon && HudManager.Instance != null)
        {
            HudManager.Instance.DestroyParryIconOf(gameObject);
        }

        if (OnParryChanceOver != null)
        {
            OnParryChanceOver();
        }

        MeleeWeapon weapon = characterComponent.GetCurrentMeleeWeapon();
        SpecialAttackBase specialAttack = pendingSpecialAttack;
        pendingSpecialAttack = null;
        if (weapon != null && !weapon.IsBroken())
        {
            weapon.CheckAttackRangeToCauseDamage(specialAttack);
        }

        yield return new WaitForSeconds(length - hitTime);

        characterComponent.CurrentAttackState = CharacterComponent.AttackState.None;
        attackHitAt = float.PositiveInfinity;
        attackCoroutine = null;
        if (!characterComponent.IsDead())
        {
            animator.Play(IDLE_STATE);
        }
    }

    /// <summary>
    /// Stops the attack in course, with no hit; its parry icon goes with it.
    /// </summary>
    private void CancelAttack()
    {
        if (attackCoroutine != null)
        {
            StopCoroutine(attackCoroutine);
            attackCoroutine = null;
            if (HudManager.Instance != null && characterComponent.CurrentAttackState == CharacterComponent.AttackState.ParryChance)
            {
                HudManager.Instance.DestroyParryIconOf(gameObject);
            }
        }
        pendingSpecialAttack = null;
        attackHitAt = float.PositiveInfinity;
        if (characterComponent.CurrentAttackState != CharacterComponent.AttackState.Parried)
        {
            characterComponent.CurrentAttackState = CharacterComponent.AttackState.None;
        }
    }

    /// <summary>
    /// The attack was parried in its wind-up: it stops with no hit and the character is stunned,
    /// longer after a perfect parry.
    /// </summary>
    public void OnAttackParried(bool perfect)
    {
        if (attackCoroutine != null)
        {
            StopCoroutine(attackCoroutine);
            attackCoroutine = null;
        }
        pendingSpecialAttack = null;
        attackHitAt = float.PositiveInfinity;
        animator.SetTrigger(HitTrigger);
        Stun(perfect ? perfectParriedStunTime : parriedStunTime);
    }

    public void PlayParryAnimation()
    {
        animator.SetTrigger(ParryTrigger);
    }

    /// <summary>
    /// Attacking, dodging, or reeling from a hit or a parry.
    /// </summary>
    public bool IsInCombatAnimation()
    {
        return characterComponent.CurrentAttackState != CharacterComponent.AttackState.None || isDodging || IsStunned();
    }

    #endregion

    #region Dodge

    /// <summary>
    /// Leaps dodgeDistance along the direction (flattened; backwards when it has none) and opens the
    /// evasion window, when attacks miss the character. A stunned or already dodging character does
    /// not dodge.
    /// </summary>
    public void Dodge(Vector3 direction)
    {
        if (isDodging || IsStunned() || characterComponent.IsDead())
        {
            return;
        }

        direction.y = 0f;
        if (direction.sqrMagnitude < 0.0001f)
        {
            direction = -transform.forward;
        }

        StopMovement();
        CancelAttack();
        animator.SetTrigger(DodgeTrigger);
        evasionEndTime = Time.time + evasionTime;
        dodgeCoroutine = StartCoroutine(DodgeCoroutine(direction.normalized));
    }

    private IEnumerator DodgeCoroutine(Vector3 direction)
    {
        isDodging = true;
        float elapsed = 0f;
        float dodgeSpeed = dodgeDuration > 0f ? dodgeDistance / dodgeDuration : 0f;
        while (elapsed < dodgeDuration)
        {
            float step = Mathf.Min(Time.deltaTime, dodgeDuration - elapsed);
            transform.position += direction * dodgeSpeed * step;
            elapsed += Time.deltaTime;
            yield return null;
        }
        isDodging = false;
        dodgeCoroutine = null;
    }

    public bool IsOnEvasionTime()
    {
        return Time.time < evasionEndTime;
    }

    #endregion

    #region Stun and reactions

    public bool IsStunned()
    {
        return Time.time < stunEndTime;
    }

    /// <summary>
    /// The character cannot move, attack or dodge for the time; a longer stun already running is
    /// kept.
    /// </summary>
    public void Stun(float time)
    {
        stunEndTime = Mathf.Max(stunEndTime, Time.time + time);
        StopMovement();
    }

    /// <summary>
    /// Staggers from a hit: the attack in course is lost.
    /// </summary>
    public void PlayHitReaction(float stunTime)
    {
        CancelAttack();
        animator.SetTrigger(HitTrigger);
        Stun(stunTime);
    }

    /// <summary>
    /// Falls to the ground and stays down for the time.
    /// </summary>
    public void PlayKnockDownReaction(float time)
    {
        CancelAttack();
        isKnockedDown = true;
        animator.SetBool(KnockDownBool, true);
        Stun(time);
    }

    /// <summary>
    /// Freezes in place, the animation held still, for the time.
    /// </summary>
    public void PlayFreezeReaction(float time)
    {
        CancelAttack();
        isFrozen = true;
        animator.speed = 0f;
        Stun(time);
    }

    /// <summary>
    /// Gets up, or thaws, once the stun is over; a parried attack is over with it.
    /// </summary>
    private void UpdateStun()
    {
        if (IsStunned())
        {
            return;
        }
        if (isKnockedDown)
        {
            isKnockedDown = false;
            animator.SetBool(KnockDownBool, false);
        }
        if (isFrozen)
        {
            isFrozen = false;
            animator.speed = 1f;
        }
        if (characterComponent.CurrentAttackState == CharacterComponent.AttackState.Parried)
        {
            characterComponent.CurrentAttackState = CharacterComponent.AttackState.None;
        }
    }

    private void OnCharacterDeath()
    {
        StopMovement();
        CancelAttack();
        isDefending = false;
        animator.SetBool(AnimHashes.DyingBool, true);
        animator.Play(DEATH_STATE);
    }

    #endregion

    #region Defence and interaction

    /// <summary>
    /// Raises or lowers the guard; a character on guard stands still and blocks hits.
    /// </summary>
    public virtual void SetDefense(bool defenseOn)
    {
        isDefending = defenseOn;
        animator.SetBool(DefenseBool, defenseOn);
        if (defenseOn)
        {
            StopMovement();
        }
    }

    public bool IsDefending()
    {
        return isDefending;
    }

    /// <summary>
    /// Stands still and plays the interaction of the type (praying, opening...) until
    /// StopInteractionAnimation.
    /// </summary>
    public virtual void PlayInteractionAnimation(InteractionType type)
    {
        StopMovement();
        isInteracting = true;
        animator.SetInteger(InteractionTypeInt, (int)type);
        animator.SetBool(InteractionBool, true);
        animator.Play(type.ToString());
    }

    /// <summary>
    /// Leaves the interaction state for idle; leaving the praying state raises OnPrayingAnimationEnd
    /// through its state behaviour.
    /// </summary>
    public virtual void StopInteractionAnimation()
    {
        isInteracting = false;
        animator.SetBool(InteractionBool, false);
        animator.Play(IDLE_STATE);
    }

    #endregion

    #region Idle

    public bool isIdle()
    {
        return !characterComponent.InCombatMode && IsStopped() && !IsInCombatAnimation() && !isInteracting;
    }

    public bool isIdleCombat()
    {
        return characterComponent.InCombatMode && IsStopped() && !IsInCombatAnimation();
    }

    #endregion
}
