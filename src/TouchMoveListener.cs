using System;
using UnityEngine;

/// <summary>
/// Single scene instance that turns EasyTouch's gestures into the player's combat input: a swipe
/// attacks in its direction, a tap on an enemy locks it, a double tap dodges, a long tap holds the
/// guard. Each gesture is also raised as an event for the sequences that wait for it; in a
/// cinematic the player only acts through those sequences, and an enemy is locked by a tap only
/// when a sequence allows it.
/// </summary>
public class TouchMoveListener : MonoBehaviour
{
    public static TouchMoveListener Instance
    {
        get
        {
            return instance;
        }
    }
    private static TouchMoveListener instance;

    /// <summary>
    /// Screen vector of each attack direction, in the order of MeleeWeapon.AttackDirection.
    /// </summary>
    private static readonly Vector2[] attackDirectionVectors =
    {
        new Vector2(0f, -1f),
        new Vector2(0f, 1f),
        new Vector2(-1f, 0f),
        new Vector2(1f, 0f),
        new Vector2(-1f, -1f),
        new Vector2(1f, -1f),
        new Vector2(-1f, 1f),
        new Vector2(1f, 1f)
    };

    public event Action<MeleeWeapon.AttackDirection> OnSwipeAttack;
    public event Action OnSwipeAttackEnd;
    public event Action OnBlockInput;
    public event Action OnDodgeInput;
    public event Action<CharacterComponent> OnEnemyTapped;

    private bool isSwiping;

    /// <summary>
    /// While true, a tap on an enemy locks it even in a cinematic.
    /// </summary>
    public bool CanLockEnemyInCinematicPropertie { get; set; }

    /// <summary>
    /// While true, a sequence in a cinematic is waiting for the player's touch input.
    /// </summary>
    public bool CanShowTouchUiOnCinematic { get; set; }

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
            Debug.LogError("[TouchMoveListener] TouchMoveListener has multiple instances and it should have only one.", this);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void OnEnable()
    {
        EasyTouch.On_Swipe += OnSwipe;
        EasyTouch.On_SwipeEnd += OnSwipeEnd;
        EasyTouch.On_SimpleTap += OnSimpleTap;
        EasyTouch.On_DoubleTap += OnDoubleTap;
        EasyTouch.On_LongTapStart += OnLongTapStart;
        EasyTouch.On_LongTapEnd += OnLongTapEnd;
    }

    void OnDisable()
    {
        EasyTouch.On_Swipe -= OnSwipe;
        EasyTouch.On_SwipeEnd -= OnSwipeEnd;
        EasyTouch.On_SimpleTap -= OnSimpleTap;
        EasyTouch.On_DoubleTap -= OnDoubleTap;
        EasyTouch.On_LongTapStart -= OnLongTapStart;
        EasyTouch.On_LongTapEnd -= OnLongTapEnd;
    }

    /// <summary>
    /// The keys or the stick driving the player were released: the player stops where it is.
    /// </summary>
    public void DrivingInputReleased()
    {
        if (PlayerController.Instance != null && !PlayerController.Instance.IsInAutoMove())
        {
            PlayerController.Instance.StopMovement();
        }
    }

    /// <summary>
    /// The attack direction nearest to the swipe; a tie keeps the first in enum order.
    /// </summary>
    public static MeleeWeapon.AttackDirection GetAttackDirection(Vector2 swipeVector)
    {
        int nearest = 0;
        float nearestAngle = float.PositiveInfinity;
        for (int i = 0; i < attackDirectionVectors.Length; i++)
        {
            float angle = Vector2.Angle(swipeVector, attackDirectionVectors[i]);
            if (angle < nearestAngle)
            {
                nearest = i;
                nearestAngle = angle;
            }
        }
        return (MeleeWeapon.AttackDirection)nearest;
    }

    private bool IsPlayerFree()
    {
        return GameManager.GetGameplayState() == GameManager.GameplayState.RUNNING && PlayerController.Instance != null && !PlayerController.Instance.GetCharacterComponent().IsDead();
    }

    /// <summary>
    /// The first move of a swipe raises OnSwipeAttack with its direction.
    /// </summary>
    private void OnSwipe(Gesture gesture)
    {
        if (!isSwiping && gesture.swipeVector.sqrMagnitude > 0f)
        {
            isSwiping = true;
            if (OnSwipeAttack != null)
            {
                OnSwipeAttack(GetAttackDirection(gesture.swipeVector));
            }
        }
    }

    /// <summary>
    /// The end of a swipe raises OnSwipeAttackEnd and, in free play, attacks in its direction,
    /// locking the nearest enemy first when none is locked.
    /// </summary>
    private void OnSwipeEnd(Gesture gesture)
    {
        if (!isSwiping && gesture.swipeVector.sqrMagnitude > 0f && OnSwipeAttack != null)
        {
            OnSwipeAttack(GetAttackDirection(gesture.swipeVector));
        }
        isSwiping = false;

        if (OnSwipeAttackEnd != null)
        {
            OnSwipeAttackEnd();
        }

        if (IsPlayerFree() && gesture.swipeVector.sqrMagnitude > 0f)
        {
            PlayerController player = PlayerController.Instance;
            CharacterComponent playerCharacter = player.GetCharacterComponent();
            if (!playerCharacter.HasLockTarget())
            {
                player.getPlayerComponent().SetLockTarget(playerCharacter.FindNearestHostileCharacter(true));
            }
            if (playerCharacter.HasLockTarget())
            {
                player.AttackAnimation(GetAttackDirection(gesture.swipeVector), gesture.swipeVector);
            }
        }
    }

    /// <summary>
    /// A tap on a living enemy locks it (in a cinematic only when allowed) and raises OnEnemyTapped.
    /// </summary>
    private void OnSimpleTap(Gesture gesture)
    {
        if (gesture.pickedObject == null || PlayerController.Instance == null)
        {
            return;
        }

        CharacterComponent tapped = gesture.pickedObject.GetComponentInParent<CharacterComponent>();
        PlayerComponent player = PlayerController.Instance.getPlayerComponent();
        if (tapped == null || tapped.IsDead() || !player.IsCharacterHostile(tapped))
        {
            return;
        }

        bool inCinematic = GameManager.GetGameplayState() == GameManager.GameplayState.CINEMATIC;
        if (IsPlayerFree() || (inCinematic && CanLockEnemyInCinematicPropertie))
        {
            player.SetLockTarget(tapped);
        }

        if (OnEnemyTapped != null)
        {
            OnEnemyTapped(tapped);
        }
    }

    /// <summary>
    /// A double tap raises OnDodgeInput and, in free play, dodges backwards from the lock target.
    /// </summary>
    private void OnDoubleTap(Gesture gesture)
    {
        if (OnDodgeInput != null)
        {
            OnDodgeInput();
        }

        if (IsPlayerFree())
        {
            PlayerController.Instance.Dodge(-PlayerController.Instance.transform.forward);
        }
    }

    /// <summary>
    /// A long tap raises OnBlockInput and, in free play, raises the guard until it ends.
    /// </summary>
    private void OnLongTapStart(Gesture gesture)
    {
        if (OnBlockInput != null)
        {
            OnBlockInput();
        }

        if (IsPlayerFree())
        {
            PlayerController.Instance.SetDefense(true);
        }
    }

    private void OnLongTapEnd(Gesture gesture)
    {
        if (PlayerController.Instance != null && PlayerController.Instance.IsDefending())
        {
            PlayerController.Instance.SetDefense(false);
        }
    }
}
