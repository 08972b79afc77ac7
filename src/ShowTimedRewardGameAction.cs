/*
 * When the sibling GameAction activates, sets the HUD timed reward button's active state from
 * showTimedRewardButton, then completes the action.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction))]
[AddComponentMenu("GameActions/CustomAction/ShowTimedReward")]
public class ShowTimedRewardGameAction : MonoBehaviour
{
	[SerializeField]bool showTimedRewardButton;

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
		HudManager.Instance.SetTimedRewardButtonActive(showTimedRewardButton);
		gameAction.Done();
	}
}
