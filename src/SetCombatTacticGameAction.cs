/*
 * When the sibling GameAction activates, switches the AI manager's combat tactic to the configured
 * value and completes the action at once; the handler is attached in Start.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction))]
[AddComponentMenu("GameActions/CustomAction/SetCombatTatic")]
public class SetCombatTacticGameAction : MonoBehaviour 
{
	[SerializeField]AIManager.TacticEnum combatTactic;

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
		AIManager.Instance.SetCurrentCombatTactic(this.combatTactic);
		this.gameAction.Done();
	}
}
