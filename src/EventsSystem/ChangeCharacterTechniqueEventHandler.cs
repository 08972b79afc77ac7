/*
 * On the configured event, normal or immediate, overwrites selected combat stats of one character.
 * Each stat has a bool toggle, and only toggled values are written. Attack power, toughness, base
 * defense and base attack go to the CharacterComponent, while attack speed goes to the
 * AbstractCharacterController on the same GameObject. Callbacks are registered with EventsManager
 * in Awake and removed in OnDestroy, and both are skipped when no manager instance exists.
 */
using UnityEngine;

namespace EventsSystem
{
  [AddComponentMenu("EventsSystem/Handlers/ChangeCharacterTechniqueEventHandler")]
  public class ChangeCharacterTechniqueEventHandler : MonoBehaviour, IEventHandler
  {
    [SerializeField]
    private EventIdEnum eventId;
    [SerializeField]
    private CharacterComponent character;
    [SerializeField]
    private bool changeAttackPower;
    [SerializeField]
    private float attackPower;
    [SerializeField]
    private bool changeToughness;
    [SerializeField]
    private float toughness;
    [SerializeField]
    private bool changeAttackSpeed;
    [SerializeField]
    private float attackSpeed;
    [SerializeField]
    private bool changeBaseDefense;
    [SerializeField]
    private int baseDefense;
    [SerializeField]
    private bool changeBaseAttack;
    [SerializeField]
    private int baseAttack;
    /// <summary>
    /// Looked up once in Awake from the character's GameObject. It stays null when that object has
    /// no such controller, and then attack speed is never changed.
    /// </summary>
    private AbstractCharacterController characterController;

    public void Awake()
    {
      // Reads character.gameObject directly, so character must be assigned by Awake even though
      // ApplyChange checks it for null later.
      characterController = character.gameObject.GetComponent<AbstractCharacterController>();
      RegisterCallbackActions();
    }

    public void OnDestroy()
    {
      UnregisterCallbackActions();
    }

    public void RegisterCallbackActions()
    {
      if (EventsManager.Instance != null)
      {
        EventsManager.Instance.RegisterCallbackActionsFor(eventId, EventTriggeredAction, EventTriggeredImmediateAction);
      }
    }

    public void UnregisterCallbackActions()
    {
      if (EventsManager.Instance != null)
      {
        EventsManager.Instance.UnregisterCallbackActionsFor(eventId, EventTriggeredAction, EventTriggeredImmediateAction);
      }
    }

    #region Callback Actions

    public void EventTriggeredAction()
    {
      ApplyChange ();
    }

    public void EventTriggeredImmediateAction()
    {
      ApplyChange ();
    }

    #endregion

    /// <summary>
    /// Example: with only changeToughness and changeAttackSpeed ticked, the event sets Toughness
    /// and AttackSpeed and leaves the other three stats unchanged.
    /// </summary>
    private void ApplyChange()
    {
      if (character != null)
      {
        if (changeAttackPower)
        {
          character.AttackPower = attackPower;
        }
        if (changeToughness)
        {
          character.Toughness = toughness;
        }
        if (changeBaseDefense)
        {
          character.BaseDefense = baseDefense;
        }
        if (changeBaseAttack)
        {
          character.BaseAttack = baseAttack;
        }
      }
      if (characterController != null)
      {
        if (changeAttackSpeed)
        {
          characterController.AttackSpeed = attackSpeed;
        }
      }
    }
  }
}
