using KiPowers;
using SpecialAttack;
using UnityEngine;

/// <summary>
/// The combat rules of a hit: how much it takes from the target, whether it is a critical, what the
/// target's guard stops, and the reaction the target plays (a stagger, a knock-down or a freeze),
/// with the HUD's damage text, critical sprite and the player's strike counter.
/// </summary>
public class CombatAnimationController : MonoBehaviour
{
    /// <summary>
    /// A critical is rolled on a twenty-sided die: a 20 is a critical, and each point of the
    /// attacker's critical range subtract adds one more face (with 2, 18 to 20 are criticals).
    /// </summary>
    private const int CRITICAL_DIE_FACES = 20;
    /// <summary>
    /// Critical factor of a weapon that gives none, and of bare hands.
    /// </summary>
    private const float DEFAULT_CRITICAL_FACTOR = 2f;

    public static CombatAnimationController Instance
    {
        get
        {
            return instance;
        }
    }
    private static CombatAnimationController instance;

    /// <summary>
    /// Seconds a staggered target cannot act.
    /// </summary>
    [SerializeField]
    private float hitStunTime = 0.4f;
    /// <summary>
    /// Seconds a target struck down by the strike-down mode stays on the ground.
    /// </summary>
    [SerializeField]
    private float strikeDownTime = 2f;
    /// <summary>
    /// Seconds without a hit of the player after which its strike counter is over.
    /// </summary>
    [SerializeField]
    private float strikeCounterTime = 3f;

    private int strikeCount;
    private float lastStrikeTime = float.NegativeInfinity;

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
            Debug.LogError("[CombatAnimationController] CombatAnimationController has multiple instances and it should have only one.", this);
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
    /// The strike counter is hidden once the player has gone strikeCounterTime without a hit.
    /// </summary>
    void Update()
    {
        if (strikeCount > 0 && Time.time - lastStrikeTime > strikeCounterTime)
        {
            strikeCount = 0;
            if (HudManager.Instance != null)
            {
                HudManager.Instance.HideStrikeCounter();
            }
        }
    }

    /// <summary>
    /// Deals the attacker's hit to the target. The damage is the ki power's when one is given, or
    /// else the attacker's current melee weapon damage (with its attack power and modifier), both
    /// handed the attack result of the critical roll, whose factor is the weapon's critical factor
    /// times the attacker's multiplier. A target on guard (or in automatic block mode) takes the damage less its defence
    /// power, nothing when the defence is as high. With a stunTime the target is knocked down for it,
    /// or frozen in its guard when it blocked; otherwise a target of the attacker in strike-down mode
    /// whose health falls below the threshold is knocked down, and a hit of at least the target's
    /// toughness staggers it. A knockBackDistance pushes the target away from the attacker.
    /// </summary>
    public void ApplyAttackHitEffects(AbstractCharacterController attackerController,
                                      AbstractCharacterController targetController,
                                      KiPowerBase kiPower = null,
                                      float stunTime = 0f,
                                      float knockBackDistance = 0f,
                                      SpecialAttackBase specialAttack = null)
    {
        if (attackerController == null || targetController == null)
        {
            Debug.LogWarning("[CombatAnimationController] Attacker or target controller is null.", this);
            return;
        }

        CharacterComponent attacker = attackerController.GetCharacterComponent();
        CharacterComponent target = targetController.GetCharacterComponent();
        if (attacker == null || target == null || target.IsDead())
        {
            return;
        }

        int roll = Random.Range(1, CRITICAL_DIE_FACES + 1);
        MeleeWeapon weapon = attacker.GetCurrentMeleeWeapon();
        float factor = (weapon != null && weapon.CriticalFactor > 1f) ? weapon.CriticalFactor : DEFAULT_CRITICAL_FACTOR;
        CombatService.AttackResult attackResult = new CombatService.AttackResult(roll >= CRITICAL_DIE_FACES - attacker.AttackerCriticalRangeSubtract, factor * attacker.AttackerCriticalFactorMultiplier);
        bool critical = attackResult.IsCritical;
        float damage = kiPower != null ? kiPower.GetDamage(attackResult) : attacker.GetCurrentMeleeWeaponDamage(attackResult);

        bool blocked = targetController.IsDefending() || target.IsOnAutomaticBlockMode;
        if (blocked)
        {
            damage = Mathf.Max(0f, damage - target.GetDefencePower());
        }

        damage = Mathf.Max(0f, damage);
        target.Healthable.TakeDamage(damage);

        ShowHitOnHud(attacker, target, damage, critical, blocked);

        if (!target.IsDead())
        {
            if (stunTime > 0f)
            {
                if (blocked)
                {
                    targetController.PlayFreezeReaction(stunTime);
                }
                else
                {
                    targetController.PlayKnockDownReaction(stunTime);
                }
            }
            else if (attacker.IsOnStrikeDownMode && target.GetHealth() < attacker.StrikeDownModeKiThreshold)
            {
                targetController.PlayKnockDownReaction(strikeDownTime);
            }
            else if (!blocked && damage > 0f && damage >= target.Toughness)
            {
                targetController.PlayHitReaction(hitStunTime);
            }
        }

        if (knockBackDistance > 0f)
        {
            Vector3 away = target.transform.position - attacker.transform.position;
            away.y = 0f;
            if (away.sqrMagnitude > 0.0001f)
            {
                targetController.StopMovement();
                target.transform.position += away.normalized * knockBackDistance;
            }
        }
    }

    /// <summary>
    /// The damage as floating text over the target (or "Block" when the guard stopped all of it),
    /// the critical sprite, and the strike counter: the player's hits in a row, reset when the
    /// player is hit.
    /// </summary>
    private void ShowHitOnHud(CharacterComponent attacker, CharacterComponent target, float damage, bool critical, bool blocked)
    {
        if (target.IsPlayer)
        {
            strikeCount = 0;
        }
        else if (attacker.IsPlayer && damage > 0f)
        {
            strikeCount++;
            lastStrikeTime = Time.time;
        }

        if (HudManager.Instance == null)
        {
            return;
        }

        if (blocked && damage <= 0f)
        {
            HudManager.Instance.CreateFloatingText(target.gameObject, "Block", HudManager.FloatingTextType.Block);
        }
        else
        {
            HudManager.Instance.CreateFloatingText(target.gameObject, Mathf.RoundToInt(damage).ToString(), HudManager.FloatingTextType.DamegeText);
        }

        if (critical)
        {
            HudManager.Instance.CreateCombateSprite(target.gameObject, HudManager.CombatSpriteType.Critical);
        }

        if (target.IsPlayer)
        {
            HudManager.Instance.HideStrikeCounter();
        }
        else if (attacker.IsPlayer && damage > 0f)
        {
            HudManager.Instance.ShowStrikeCounter(strikeCount);
            HudManager.Instance.ShowStrikeCounterText(strikeCount);
        }
    }
}
