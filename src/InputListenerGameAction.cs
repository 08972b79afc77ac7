/*
 * Holds a cinematic GameAction open until the player makes one chosen touch input, then marks it
 * done. On activation it subscribes to the matching TouchMoveListener event. Each handler
 * unsubscribes itself before calling Done, so one input finishes one activation. A swipe attack
 * takes two events: the swipe start records the direction, and only the swipe end completes the
 * action and passes that direction on to the linked attack action.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction)), AddComponentMenu("GameActions/CustomAction/InputListener")]
public class InputListenerGameAction : MonoBehaviour
{
    [SerializeField]
    private PlayerInput inputs;
    [SerializeField]
    private AttackCharacterGameAction attackCharacterGameAction;

    /// <summary>
    /// Holds the swipe direction between OnSwipeAttack and OnSwipeAttackEnd.
    /// </summary>
    private MeleeWeapon.AttackDirection attackDirection;

    private GameAction gameAction;

    private void Awake()
    {
        gameAction = GetComponent<GameAction>();
    }

    private void Start()
    {
        // Subscribing in Start relies on Awake having already cached gameAction.
        gameAction.OnActivate += ObjectOnActivated;
    }

    private void ObjectOnActivated(GameAction obj)
    {
        switch (inputs)
        {
            // With no input required, the action completes at once.
            case PlayerInput.None:
                gameAction.Done();
                break;

            case PlayerInput.SwipeAttackInput:
                TouchMoveListener.Instance.CanShowTouchUiOnCinematic = true;
                TouchMoveListener.Instance.OnSwipeAttack += OnSwipeAttack;
                break;

            case PlayerInput.BlockInput:
                TouchMoveListener.Instance.CanShowTouchUiOnCinematic = true;
                TouchMoveListener.Instance.OnBlockInput += OnBlockInput;
                break;

            // Unlike swipe and block, dodge leaves CanShowTouchUiOnCinematic unchanged.
            case PlayerInput.DodgeInput:
                TouchMoveListener.Instance.OnDodgeInput += OnDodgeInput;
                break;
        }
    }

    private void OnDodgeInput()
    {
        TouchMoveListener.Instance.OnDodgeInput -= OnDodgeInput;
        gameAction.Done();
    }

    private void OnSwipeAttack(MeleeWeapon.AttackDirection attackDirection)
    {
        this.attackDirection = attackDirection;
        TouchMoveListener.Instance.OnSwipeAttack -= OnSwipeAttack;
        // The swipe end is only listened for from here on, so a swipe end with no swipe start
        // before it is ignored.
        TouchMoveListener.Instance.OnSwipeAttackEnd += OnSwipeAttackEnd;
    }

    private void OnSwipeAttackEnd()
    {
        TouchMoveListener.Instance.CanShowTouchUiOnCinematic = false;
        TouchMoveListener.Instance.OnSwipeAttackEnd -= OnSwipeAttackEnd;
        
        // The attack action is optional; without it the direction is dropped and the action still
        // completes.
        if (attackCharacterGameAction != null)
        {
            attackCharacterGameAction.AttackDirection = attackDirection;
        }

        gameAction.Done();
    }

    private void OnBlockInput()
    {
        TouchMoveListener.Instance.CanShowTouchUiOnCinematic = false;
        TouchMoveListener.Instance.OnBlockInput -= OnBlockInput;
        gameAction.Done();
    }

    private enum PlayerInput { None, SwipeAttackInput, BlockInput, DodgeInput }
}
