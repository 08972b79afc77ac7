/*
 * When the sibling GameAction activates, asks the tutorial manager to show the configured side
 * tutorial, passing canSkip through. It completes the action at once rather than after the
 * tutorial is dismissed.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction))]
[AddComponentMenu("GameActions/CustomAction/ShowSideTutorials")]
public class ShowSideTutorialGameAction : MonoBehaviour 
{
	[SerializeField]TutorialManager.TutorialID tutorialID;
	[SerializeField]bool canSkip;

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
		TutorialManager.Instance.ShowSideTutorial(tutorialID, canSkip);
		this.gameAction.Done();
	}
}
