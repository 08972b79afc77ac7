/*
 * Shows a tutorial gesture at the target transform when the sibling GameAction activates. Without
 * waitGestureFinish the action completes at once. With it, completion waits until the tutorial
 * manager raises OnGestureFinished.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction))]
[AddComponentMenu("GameActions/CustomAction/ShowGesture")]
public class ShowGestureGameAction : MonoBehaviour {

	[SerializeField]TutorialManager.GesturesEnum gestureType;
	[SerializeField]bool waitGestureFinish;
	[SerializeField]Transform targetTransform;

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
		TutorialManager.Instance.ShowGesture(this.gestureType,this.targetTransform);

		if (waitGestureFinish)
		{
			TutorialManager.Instance.OnGestureFinished += this.OnGestureFinished;
		}
		else
		{
			this.gameAction.Done();
		}
	}

	private void OnGestureFinished()
	{
		// Unsubscribing first means this handler completes the action only once per activation.
		TutorialManager.Instance.OnGestureFinished -= this.OnGestureFinished;
		this.gameAction.Done();
	}

}
