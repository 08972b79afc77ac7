/*
 * When the sibling GameAction activates, a coroutine points the interactor at the target smart
 * object. With waitInteractionEndToDone set, completion waits for the interaction to begin and
 * then to end; otherwise it completes at once.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(GameAction))]
[AddComponentMenu("GameActions/CustomAction/SmartObjectInteractGameAction")]
public class SmartObjectInteractGameAction : MonoBehaviour
{
	[SerializeField]SmartObjects.SmartObjectsInteractor smartObjectsInteractor;
	[SerializeField]SmartObjects.SmartObject targetSmartObject;
	private	GameAction gameAction;

	[SerializeField]bool waitInteractionEndToDone = true;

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
		StartCoroutine(CoroutineAction());
	}

	IEnumerator CoroutineAction()
	{
		smartObjectsInteractor.SetSmartObjectToInteract(targetSmartObject);

		if (waitInteractionEndToDone)
		{
			// Waiting for the start first matters, because a check for the end alone would pass
			// before the interaction begins.
			while(!targetSmartObject.IsInteracting())
			{
				yield return null;
			}

			while(targetSmartObject.IsInteracting())
			{
				yield return null;
			}
		}

		gameAction.Done();
	}

}
