/*
 * Completes the sibling GameAction a configured number of seconds after it activates, using a
 * coroutine.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(GameAction))]
[AddComponentMenu("GameActions/CustomAction/Timer")]
public class TimerGameAction : MonoBehaviour {

	[SerializeField, Range(0.1f, 100f)]float seconds;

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
		StartCoroutine(CoroutineBehavior());
	}

	IEnumerator CoroutineBehavior()
	{
		// This counts scaled time, so at a time scale of 0.5, 2 seconds take 4 real seconds.
		yield return new WaitForSeconds(seconds);
		gameAction.Done();
	}
}
