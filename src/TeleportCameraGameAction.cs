/*
 * When the sibling GameAction activates, moves the camera to the world position of
 * transformToTeleport and completes the action. Only the position is used, not the rotation.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction))]
[AddComponentMenu("GameActions/CustomAction/TeleportCameraGameAction")]
public class TeleportCameraGameAction : MonoBehaviour 
{
	private	GameAction gameAction;
	[SerializeField]Transform transformToTeleport;

	public TeleportCameraGameAction()
	{
	}
	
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
		CameraController.Instance.TeleportCamera(transformToTeleport.position);
		this.gameAction.Done();
	}
}
