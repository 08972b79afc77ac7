/*
 * When the sibling GameAction activates, stores the spawn position index for the configured game
 * state and, if silentSave is set, saves it silently. Only then does it complete the action, so
 * the save comes before any follow-on step.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction))]
public class SetSpawnPositionGameAction : MonoBehaviour {

	[SerializeField]GameState.STATE gameState;
	[SerializeField]int positionindex;
	[SerializeField]bool silentSave;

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
		SpawnManager.Instance.SetSpawnPositionIndex(gameState, positionindex);
		if (silentSave)
		{
			SpawnManager.Instance.SilentSaveSpawnPosition();
		}
		this.gameAction.Done();
	}

}
