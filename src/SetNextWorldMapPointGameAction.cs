/*
 * When the sibling GameAction activates, passes the configured game state to the world map manager
 * as its next point and completes the action immediately.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction))]
[AddComponentMenu("GameActions/CustomAction/SetLockTarget")]
public class SetNextWorldMapPointGameAction : MonoBehaviour {

	[SerializeField]GameState.STATE nextState;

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
		WorldMapManager.Instance.SetNext(nextState);
		this.gameAction.Done();
	}

}
