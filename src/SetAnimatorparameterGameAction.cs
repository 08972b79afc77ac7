/*
 * Sets one Animator parameter, of the type chosen in the inspector, when the GameAction activates,
 * and completes at once. Only the value field that matches setType is used.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction)), AddComponentMenu("GameActions/CustomAction/SetAnimatorParameter")]
public class SetAnimatorParameterGameAction : MonoBehaviour
{
    [SerializeField]
    private Animator targetAnimator;
    /// <summary>
    /// Passed to the Animator as the parameter name, so it must match a parameter in the
    /// controller.
    /// </summary>
    [SerializeField]
    private string animHash;
    [SerializeField]
    private SetTypeEnum setType;

    [SerializeField]
    private bool boolValue;
    [SerializeField]
    private float floatValue;
    [SerializeField]
    private int integerValue;

    private GameAction gameAction;

    void Awake()
    {
        gameAction = GetComponent<GameAction>();
    }

    void Start()
    {
        gameAction.OnActivate += ObjectOnActivated;
    }

    private void ObjectOnActivated(GameAction obj)
    {
        switch (setType)
        {
            case SetTypeEnum.Bool:
                targetAnimator.SetBool(animHash, boolValue);
                break;
            case SetTypeEnum.Integer:
                targetAnimator.SetInteger(animHash, integerValue);
                break;
            case SetTypeEnum.Float:
                targetAnimator.SetFloat(animHash, floatValue);
                break;
            case SetTypeEnum.Trigger:
                // A trigger needs no value, so the three value fields are ignored.
                targetAnimator.SetTrigger(animHash);
                break;
            // Done still runs if setType holds none of the listed values.
            default:
                break;
        }

        gameAction.Done();
    }

    enum SetTypeEnum { Bool, Integer, Float, Trigger }
}
