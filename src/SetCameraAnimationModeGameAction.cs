/*
 * When the sibling GameAction activates, sets the camera's playing-animation mode to the
 * configured value and completes the action at once, so the sequence moves straight on.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction))]
[AddComponentMenu("GameActions/CustomAction/SetCameraAnimationModeGameAction")]
public class SetCameraAnimationModeGameAction : MonoBehaviour {

	[SerializeField]bool to;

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
		CameraController.Instance.SetPlayingAnimationModeTo(to);
		this.gameAction.Done();
	}

}
