/*
 * When the sibling GameAction activates, makes the configured checkpoint current, or logs a
 * warning naming this object if none is set. The action completes in either case, so the sequence
 * does not stall here.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction))]
public class TriggerArrowCheckpointGameAction : MonoBehaviour {

	[SerializeField]ArrowCheckpoint arrowCheckpointToTrigger;

	private	GameAction gameAction;

	private	void Awake()
	{
		this.gameAction = this.GetComponent<GameAction>();
	}
	
	private	void Start()
	{
		this.gameAction.OnActivate += new System.Action<GameAction>(this.ObjectOnActivated);
	}
	
	private	void OnDestroy()
	{
		// The comparison uses Unity's overloaded null check, so an already destroyed GameAction
		// is skipped.
		if (this.gameAction != null)
		{
			// A new delegate over the same method matches the stored one, so this removes the
			// handler.
			this.gameAction.OnActivate -= new System.Action<GameAction>(this.ObjectOnActivated);
		}
	}
	
	private	void ObjectOnActivated(GameAction obj)
	{
		if (arrowCheckpointToTrigger != null)
		{
			ArrowController.Instance.SetCurrentCheckpoint(arrowCheckpointToTrigger);
		}
		else
		{
			Debug.LogWarning("[TriggerArrowCheckpointGameAction] No arrowCheckpointToTrigger is set on GameAction: " + gameObject.name, this);
		}
		
		this.gameAction.Done();
	}

}
