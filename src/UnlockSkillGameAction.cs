/*
 * When the sibling GameAction activates, adds the configured skill id to the player's unlocked
 * skills, then completes the action.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction))]
[AddComponentMenu("GameActions/CustomAction/UnlockSkillGameAction")]
public class UnlockSkillGameAction : MonoBehaviour 
{
	[SerializeField]SkillData.IdEnum id;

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
		this.UnlockSkill();
	}

	private void UnlockSkill()
	{
		// The check keeps repeated activations from adding the same id twice.
		if (!PlayerComponent.Instance.UnlockedSkillsIds.Contains(id))
		{
			PlayerComponent.Instance.UnlockedSkillsIds.Add(id);
		}
		
		gameAction.Done();
	}
}
