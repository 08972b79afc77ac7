using UnityEngine;

/// <summary>
/// Makes its character attack in its attack direction, then finishes at once; a step before it (an
/// input listener) may hand it the direction the player swiped.
/// </summary>
[RequireComponent(typeof(GameAction)), AddComponentMenu("GameActions/CustomAction/AttackCharacter")]
public class AttackCharacterGameAction : MonoBehaviour
{
    [SerializeField]
    private AbstractCharacterController characterController;
    [SerializeField]
    private MeleeWeapon.AttackDirection attackDirection;

    private GameAction gameAction;

    public MeleeWeapon.AttackDirection AttackDirection
    {
        get { return attackDirection; }
        set { attackDirection = value; }
    }

    private void Awake()
    {
        gameAction = GetComponent<GameAction>();
    }

    private void Start()
    {
        gameAction.OnActivate += ObjectOnActivated;
    }

    private void ObjectOnActivated(GameAction obj)
    {
        characterController.AttackAnimation(attackDirection);
        gameAction.Done();
    }
}
