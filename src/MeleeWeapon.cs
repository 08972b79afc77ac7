/*
 * Handles melee hits: it decides which of eight attack directions the weapon's class allows, maps
 * input vectors or random picks onto them, and applies damage to characters in reach. Awake builds
 * a per-direction angle table from inspector entries, defaulting to 60 degrees, and item
 * instantiation fills the allowed-direction flags. CheckAttackRangeToCauseDamage gathers nearby
 * characters, filters them by tag, by the angle for the controller's current attack direction and
 * by lock-on, and applies hit effects unless the target is evading, in which case OnAttackBeDodged
 * fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SpecialAttack;

public class MeleeWeapon : WeaponBase
{
    /// <summary>
    /// The order must match directionReferenceVectors, since a value's integer indexes both that
    /// list and the availability flags; Total counts the eight directions and is not itself one.
    /// </summary>
    public enum AttackDirection
    {
        Down,
        Up,
        Left,
        Right,
        DownLeft,
        DownRight,
        UpLeft,
        UpRight,
        Total
    }

    /// <summary>
    /// Shared by all instances and filled once by the static constructor; entry i is the 2D vector
    /// for direction i, for example index 5 is DownRight at (1, -1). Only angles are taken from
    /// these, so the unnormalised diagonals do not matter.
    /// </summary>
    protected static List<Vector2> directionReferenceVectors;

    /// <summary>
    /// Inspector entry pairing a direction with its allowed angle from the wielder's forward.
    /// </summary>
    [Serializable]
    private struct AttackDirectionData
    {
        public AttackDirection attackDirection;
        public float angleRange;
    };

    [SerializeField]
    private List<AttackDirectionData> attackDirectionAngles;
    /// <summary>
    /// Built in Awake with exactly one entry per direction, so a lookup by any direction except
    /// Total succeeds.
    /// </summary>
    private Dictionary<AttackDirection, float> dictionaryDirectionAngle;
    /// <summary>
    /// Indexed by direction value and created when the item is instantiated, so the methods that
    /// read it depend on that having happened.
    /// </summary>
    private bool[] availableAttackDirections;

    /// <summary>
    /// Invoked when the locked target is in reach and angle but is evading and the hit cannot land.
    /// </summary>
    public Action OnAttackBeDodged;


    static MeleeWeapon()
    {
        if (directionReferenceVectors == null)
        {
            directionReferenceVectors = new List<Vector2>();
            directionReferenceVectors.Add(new Vector2(0.0f, -1.0f));
            directionReferenceVectors.Add(new Vector2(0.0f, 1.0f));
            directionReferenceVectors.Add(new Vector2(-1.0f, 0.0f));
            directionReferenceVectors.Add(new Vector2(1.0f, 0.0f));
            directionReferenceVectors.Add(new Vector2(-1.0f, -1.0f));
            directionReferenceVectors.Add(new Vector2(1.0f, -1.0f));
            directionReferenceVectors.Add(new Vector2(-1.0f, 1.0f));
            directionReferenceVectors.Add(new Vector2(1.0f, 1.0f));
        }
    }

    /// <summary>
    /// For each direction the first matching inspector entry wins and later duplicates are ignored,
    /// which keeps Dictionary.Add from seeing a key twice; a direction with no entry gets 60
    /// degrees.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        dictionaryDirectionAngle = new Dictionary<AttackDirection, float>();
        for (int i = 0; i < (int)AttackDirection.Total; ++i)
        {
            AttackDirection attackDirection = (AttackDirection)i;
            bool found = false;
            if (attackDirectionAngles != null)
            {
                for (int j = 0; j < attackDirectionAngles.Count && found == false; ++j)
                {
                    if (attackDirectionAngles[j].attackDirection == attackDirection)
                    {
                        dictionaryDirectionAngle.Add(attackDirection, attackDirectionAngles[j].angleRange);
                        found = true;
                    }
                }
            }

            if (!found)
            {
                dictionaryDirectionAngle.Add(attackDirection, 60);
            }
        }
    }

    protected override void ItemOnInstantiated()
    {
        base.ItemOnInstantiated();
        InitializeAvailableAttackDirections();
        // Both hold eight entries here; the check only logs if the enum and the vector list ever
        // differ in size.
        if (directionReferenceVectors.Count != availableAttackDirections.Length)
        {
            Debug.LogError("[WeaponComponent] Number of elements should be the same in both list/arrays.", this);
        }
    }

    private void InitializeAvailableAttackDirections()
    {
        availableAttackDirections = new bool[(int)AttackDirection.Total];
        for (int i = 0; i < availableAttackDirections.Length; ++i)
        {
            availableAttackDirections[i] = false;
        }

        // OneHandedSwift through Bastard enable all eight directions; Unarmed, Throw, the bows,
        // Chained, Rifle, Pistol, Grenade and any class without a case leave them all off, so
        // GetNearestAttackDirectionAvailable falls back to Down with an error for those.
        switch (item.WeaponData.WeaponClass)
        {
            case WeaponData.ClassEnum.Unarmed:
                break;

            case WeaponData.ClassEnum.OneHandedSwift:
                availableAttackDirections[(int)AttackDirection.Down] = true;
                availableAttackDirections[(int)AttackDirection.Up] = true;
                availableAttackDirections[(int)AttackDirection.Left] = true;
                availableAttackDirections[(int)AttackDirection.Right] = true;
                availableAttackDirections[(int)AttackDirection.DownLeft] = true;
                availableAttackDirections[(int)AttackDirection.DownRight] = true;
                availableAttackDirections[(int)AttackDirection.UpLeft] = true;
                availableAttackDirections[(int)AttackDirection.UpRight] = true;
                break;

            case WeaponData.ClassEnum.TwoHandedSwift:
                availableAttackDirections[(int)AttackDirection.Down] = true;
                availableAttackDirections[(int)AttackDirection.Up] = true;
                availableAttackDirections[(int)AttackDirection.Left] = true;
                availableAttackDirections[(int)AttackDirection.Right] = true;
                availableAttackDirections[(int)AttackDirection.DownLeft] = true;
                availableAttackDirections[(int)AttackDirection.DownRight] = true;
                availableAttackDirections[(int)AttackDirection.UpLeft] = true;
                availableAttackDirections[(int)AttackDirection.UpRight] = true;
                break;

            case WeaponData.ClassEnum.OneHandedBulky:
                availableAttackDirections[(int)AttackDirection.Left] = true;
                availableAttackDirections[(int)AttackDirection.Right] = true;
                availableAttackDirections[(int)AttackDirection.Down] = true;
                availableAttackDirections[(int)AttackDirection.Up] = true;
                availableAttackDirections[(int)AttackDirection.DownLeft] = true;
                availableAttackDirections[(int)AttackDirection.DownRight] = true;
                availableAttackDirections[(int)AttackDirection.UpLeft] = true;
                availableAttackDirections[(int)AttackDirection.UpRight] = true;
                break;

            case WeaponData.ClassEnum.TwoHandedBulky:
                availableAttackDirections[(int)AttackDirection.Left] = true;
                availableAttackDirections[(int)AttackDirection.Right] = true;
                availableAttackDirections[(int)AttackDirection.Down] = true;
                availableAttackDirections[(int)AttackDirection.Up] = true;
                availableAttackDirections[(int)AttackDirection.DownLeft] = true;
                availableAttackDirections[(int)AttackDirection.DownRight] = true;
                availableAttackDirections[(int)AttackDirection.UpLeft] = true;
                availableAttackDirections[(int)AttackDirection.UpRight] = true;
                break;

            case WeaponData.ClassEnum.Spear:
                availableAttackDirections[(int)AttackDirection.Left] = true;
                availableAttackDirections[(int)AttackDirection.Right] = true;
                availableAttackDirections[(int)AttackDirection.Down] = true;
                availableAttackDirections[(int)AttackDirection.Up] = true;
                availableAttackDirections[(int)AttackDirection.DownLeft] = true;
                availableAttackDirections[(int)AttackDirection.DownRight] = true;
                availableAttackDirections[(int)AttackDirection.UpLeft] = true;
                availableAttackDirections[(int)AttackDirection.UpRight] = true;
                break;

            case WeaponData.ClassEnum.Polearm:
                availableAttackDirections[(int)AttackDirection.Left] = true;
                availableAttackDirections[(int)AttackDirection.Right] = true;
                availableAttackDirections[(int)AttackDirection.Down] = true;
                availableAttackDirections[(int)AttackDirection.Up] = true;
                availableAttackDirections[(int)AttackDirection.DownLeft] = true;
                availableAttackDirections[(int)AttackDirection.DownRight] = true;
                availableAttackDirections[(int)AttackDirection.UpLeft] = true;
                availableAttackDirections[(int)AttackDirection.UpRight] = true;
                break;

            case WeaponData.ClassEnum.Staff:
                availableAttackDirections[(int)AttackDirection.Left] = true;
                availableAttackDirections[(int)AttackDirection.Right] = true;
                availableAttackDirections[(int)AttackDirection.Down] = true;
                availableAttackDirections[(int)AttackDirection.Up] = true;
                availableAttackDirections[(int)AttackDirection.DownLeft] = true;
                availableAttackDirections[(int)AttackDirection.DownRight] = true;
                availableAttackDirections[(int)AttackDirection.UpLeft] = true;
                availableAttackDirections[(int)AttackDirection.UpRight] = true;
                break;

            case WeaponData.ClassEnum.Bastard:
                availableAttackDirections[(int)AttackDirection.Left] = true;
                availableAttackDirections[(int)AttackDirection.Right] = true;
                availableAttackDirections[(int)AttackDirection.Down] = true;
                availableAttackDirections[(int)AttackDirection.Up] = true;
                availableAttackDirections[(int)AttackDirection.DownLeft] = true;
                availableAttackDirections[(int)AttackDirection.DownRight] = true;
                availableAttackDirections[(int)AttackDirection.UpLeft] = true;
                availableAttackDirections[(int)AttackDirection.UpRight] = true;
                break;

            case WeaponData.ClassEnum.Throw:
                break;

            case WeaponData.ClassEnum.LongBow:
                break;

            case WeaponData.ClassEnum.ShortBow:
                break;

            case WeaponData.ClassEnum.Chained:
                break;

            case WeaponData.ClassEnum.Rifle:
                break;

            case WeaponData.ClassEnum.Pistol:
                break;

            case WeaponData.ClassEnum.Grenade:
                break;
        }
    }

    public bool IsAvailableAttackDirection(AttackDirection inputDirection)
    {
        bool isAvailable = true;
        int inputEnumValue = (int)inputDirection;

        // Total or any value past the array yields false with an error instead of an out-of-range
        // read.
        if (inputEnumValue < availableAttackDirections.Length)
        {
            isAvailable = availableAttackDirections[inputEnumValue];
        }
        else
        {
            isAvailable = false;
            Debug.LogError("[WeaponComponent] AttackDirection given (" + inputDirection + ") is invalid.", this);
        }

        return isAvailable;
    }

    /// <summary>
    /// Starts at a random index and walks forward, wrapping around, to the first enabled direction.
    /// If no direction is enabled, the loop stops on the index just before the start, after trying
    /// them all, and that direction is returned even though it is unavailable.
    /// </summary>
    public MeleeWeapon.AttackDirection PickRandomAvailableAttackDirection()
    {
        // Example: a start of 6 with only Left (2) enabled walks 6, 7, 0, 1, 2 and returns Left.
        int initialIndex = UnityEngine.Random.Range(0, availableAttackDirections.Length);
        int currentIndex = initialIndex;
        if (currentIndex >= availableAttackDirections.Length)
        {
            currentIndex = 0;
        }
        while (!availableAttackDirections[currentIndex] && (currentIndex + 1) % availableAttackDirections.Length != initialIndex)
        {
            ++currentIndex;
            if (currentIndex >= availableAttackDirections.Length)
            {
                currentIndex = 0;
            }
        }
        return (MeleeWeapon.AttackDirection)currentIndex;
    }

    public MeleeWeapon.AttackDirection GetNearestAttackDirectionAvailable(Vector2 inputDirection)
    {
        float nearestAngle = float.PositiveInfinity;
        int nearestAvailableDirectionIndex = -1;
        for (int i = 0; i < availableAttackDirections.Length; ++i)
        {
            if (availableAttackDirections[i])
            {
                // Vector2.Angle is unsigned, and the strict comparison keeps the earlier direction
                // on a tie. Input (0.2, -1) is about 11.3 degrees from Down and 33.7 from
                // DownRight, so Down is chosen when both are enabled.
                float angle = Vector2.Angle(inputDirection, directionReferenceVectors[i]);
                if (angle < nearestAngle)
                {
                    nearestAvailableDirectionIndex = i;
                    nearestAngle = angle;
                }
            }
        }

        // Down is returned when no direction is enabled, with an error logged.
        AttackDirection nearestAvailableAttackDirection = MeleeWeapon.AttackDirection.Down;
        if (nearestAvailableDirectionIndex >= 0)
        {
            nearestAvailableAttackDirection = (MeleeWeapon.AttackDirection)nearestAvailableDirectionIndex;
        }
        else
        {
            Debug.LogError("[WeaponComponent] Could not find AttackDirection close to input given!", this);
        }

        return nearestAvailableAttackDirection;
    }

    public void CheckAttackRangeToCauseDamage(SpecialAttackBase specialAttack = null)
    {
        // The sphere's radius is the wielder's melee range, limited to the character layer.
        Collider[] colliders = Physics.OverlapSphere(wielder.transform.position, wielder.GetMeleeAttackRange(), BushidoCollision.AllCharactersLayer);
        bool hasToFinish = true;
        for (int i = 0; i < colliders.Length && hasToFinish; ++i)
        {
            // Skips the wielder and any character sharing its tag, and anything outside the angle
            // for the current attack direction.
            if (colliders[i].gameObject.tag != wielder.gameObject.tag &&
                IsWithinAngleRangeOfCurrentAttackDirection(colliders[i].transform))
            {
                CharacterComponent enemy = colliders[i].gameObject.GetComponent<CharacterComponent>();
                // Only the wielder's locked target can take damage; other characters in the sphere
                // are passed over.
                if (wielder.HasLockTargetOf(enemy))
                {
                    AbstractCharacterController enemyController = enemy.gameObject.GetComponent<AbstractCharacterController>();
                    // The hit lands unless the target is in evasion time; a target allowed to take
                    // hits while dodging, or a special attack that cannot be dodged, still lands.
                    if (!enemyController.IsOnEvasionTime() || enemyController.CanTakeHitOnDodge || (specialAttack != null && !specialAttack.CanBeDodged()))
                    {
                        CombatAnimationController.Instance.ApplyAttackHitEffects(wielderController,
                                                                                 enemyController,
                                                                                 null,
                                                                                 0f,
                                                                                 0f,
                                                                                 specialAttack);
                        // Without multi-hit the loop ends after the first landed hit, so the order
                        // of the overlap results decides which target that is. Each landed hit
                        // costs the weapon one durability point.
                        if (!wielder.CanHitMultipleEnemies)
                        {
                            hasToFinish = false;
                        }
                        DealDurabilityDamage(1);
                    }
                    else if (OnAttackBeDodged != null)
                    {
                        OnAttackBeDodged();
                    }
                }
            }
        }
    }

    public bool IsWithinAngleRangeOfCurrentAttackDirection(Transform otherObject)
    {
        // The angle is measured from the wielder's forward, not from the attack direction, which
        // only picks the allowed angle. With the default 60 and 10 extra, a target 65 degrees off
        // forward is inside and one at 75 is not, so the full arc is twice the value.
        Vector3 vectorToTarget = otherObject.position - wielder.transform.position;
        float angleToTarget = Vector3.Angle(wielder.transform.forward, vectorToTarget);
        AttackDirection currentAttackDirection = wielderController.GetCurrentAttackDirection();
        float comboAttackDamageDegrees = dictionaryDirectionAngle[currentAttackDirection];
        return (Mathf.Abs(angleToTarget) < (comboAttackDamageDegrees + wielder.ExtraAttackAngleRange));
    }

    public override bool CanHit(Transform target)
    {
        bool canHit = false;
        if (wielder != null)
        {
            float meleeRange = wielder.GetMeleeAttackRange();
            // Distance is compared squared, and the offset is added after squaring: range 2 gives
            // 4 + 2.35 = 6.35, so targets closer than about 2.52 units pass.
            meleeRange *= meleeRange;
            float distanceSqr = (wielder.transform.position - target.position).sqrMagnitude;
            meleeRange += 2.35f; // Attack Capule Offset
            if (distanceSqr < meleeRange)
            {
                canHit = IsWithinAngleRangeOfCurrentAttackDirection(target);
            }
        }
        else
        {
            Debug.LogWarning("[WeaponComponent] wielder is null on CanHit call!", this);
        }

        return canHit;
    }
}
