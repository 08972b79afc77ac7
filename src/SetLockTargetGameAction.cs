/*
 * When the sibling GameAction activates, makes the configured character lock onto the configured
 * target, then completes the action. Both references must be assigned in the Inspector.
 */
using UnityEngine;

[AddComponentMenu("GameActions/CustomAction/SetLockTarget")]
[RequireComponent(typeof(GameAction))]
public class SetLockTargetGameAction : MonoBehaviour 
{
	[SerializeField]CharacterComponent character;
	[SerializeField]CharacterComponent target;

	private	GameAction gameAction;

	private	void Awake()
	{
		this.gameAction = this.GetComponent<GameAction>();
	}
	
	private	void Start()
	{
		this.gameAction.OnActivate += new System.Action<GameAction>(this.ObjectOnActivated);
	}
	
	private	void ObjectOnActivated(GameAction obj)
	{
		character.SetLockTarget(target);
		gameAction.Done();
	}
}
