/*
 * When the sibling GameAction activates, completes it first, then saves state data if saveGame is
 * set, then loads the named cutscene scene. Because Done comes first, OnDone listeners run before
 * the save and the load request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(GameAction))]
[AddComponentMenu("GameActions/CustomAction/ShowCutscene")]
public class ShowCutsceneGameAction : MonoBehaviour {

	[SerializeField]string cutsceneName;
	[SerializeField]int spawnPositionIndex;
	[SerializeField]bool saveGame = true;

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
		this.gameAction.Done();

		if(saveGame == true)
		{
			PersistenceManager.Instance.SaveStateData();
		}

		SceneManager.LoadScene(cutsceneName);
	}

}
