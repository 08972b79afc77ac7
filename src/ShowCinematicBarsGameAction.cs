/*
 * Shows the HUD cinematic bars when the sibling GameAction activates, and completes the action
 * straight after that call without waiting on the HUD.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction))]
[AddComponentMenu("GameActions/CustomAction/ShowCinematicBars")]
public class ShowCinematicBarsGameAction : MonoBehaviour 
{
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
		HudManager.Instance.ShowCinematicBars ();
		this.gameAction.Done();
	}
}
