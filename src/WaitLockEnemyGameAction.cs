/*
 * When the sibling GameAction activates, allows enemy locking during a cinematic and listens for
 * enemy taps. Only a tap on the configured character completes the action; after that, cinematic
 * locking is turned off and the tap handler is removed.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction))]
[AddComponentMenu("GameActions/CustomAction/WaitLockEnemy")]
public class WaitLockEnemyGameAction : MonoBehaviour
{
	[SerializeField]private CharacterComponent characterComponent;
	private GameAction gameAction;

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
		TouchMoveListener.Instance.OnEnemyTapped += this.OnEnemyTapped;
		TouchMoveListener.Instance.CanLockEnemyInCinematicPropertie = true;
	}

	private void OnEnemyTapped(CharacterComponent enemyTappedCharacterComponent)
	{
		// Taps on other enemies are ignored, and the subscription stays in place.
		if (enemyTappedCharacterComponent == characterComponent)
		{
			gameAction.Done();
			TouchMoveListener.Instance.CanLockEnemyInCinematicPropertie = false;
			TouchMoveListener.Instance.OnEnemyTapped -= this.OnEnemyTapped;
		}
	}
}
