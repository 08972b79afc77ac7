/*
 * When the sibling GameAction activates, sets whether the configured character uses the UI parry
 * icon, then completes the action. The flag is assigned rather than toggled, so running it twice
 * leaves the same value.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction))]
[AddComponentMenu("GameActions/CustomAction/UseParryIcon")]
public class UseParryIconGameAction : MonoBehaviour
{
	[SerializeField] private bool useUiParryIcon;
	[SerializeField] private CharacterComponent characterComponent;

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
		characterComponent.UseUiParryIcon = useUiParryIcon;
		gameAction.Done();
	}
}
