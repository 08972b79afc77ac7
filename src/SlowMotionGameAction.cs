/*
 * When the sibling GameAction activates, starts an alternate time scale with the configured
 * duration, scale and transition flags. It completes the action immediately instead of waiting for
 * the duration to pass.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction))]
[AddComponentMenu("GameActions/CustomAction/SlowMotion")]
public class SlowMotionGameAction : MonoBehaviour 
{
	[SerializeField]float duration;
	[SerializeField]float alternateTimeScale;
	[SerializeField]bool immediate;
	[SerializeField]bool transitionFromAlternateImmediate;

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
		TimeScaleManager.Instance.StartAlternateTimeScale(this.duration, this.alternateTimeScale, this.immediate,transitionFromAlternateImmediate);
		this.gameAction.Done();
	}
}
