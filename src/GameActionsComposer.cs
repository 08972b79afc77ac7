/*
 * Runs a sequence through the GameAction on its first child. Activate may switch the camera into
 * playing-animation mode and start a cinematic, then activates that child. When the child reports
 * done, OnDone fires and End restores the camera and stops the cinematic. Activation can also come
 * from a Player-tagged collider entering the trigger. A reusable composer then resets its flags
 * for another run; otherwise it deactivates its own object.
 */
using UnityEngine;

public class GameActionsComposer : MonoBehaviour 
{
	[SerializeField]bool isCinematic = true;
	[SerializeField]bool activateOnTriggerEnter;
	[SerializeField]bool isReusable;

	[Header("Other")]
	[SerializeField]bool manualCameraAnimationModeChange;
	private GameAction mainChildAction;

	private bool activated = false;
	private bool done = false;

	public System.Action OnActivate;
	public System.Action OnDone;
	
	private	void Awake()
	{
		// Assumes the first child carries the GameAction that drives the whole sequence.
		this.mainChildAction = this.transform.GetChild(0).GetComponent<GameAction>();
		this.mainChildAction.OnDone += this.MainChildObjectOnDone;
		
		this.activated = false;
		this.done = false;
	}

	/// <summary>
	/// The parameter, not the isCinematic field, decides whether the cinematic starts; the trigger
	/// path passes the field.
	/// </summary>
	public void Activate(bool  isCinematic)
	{
		if (activated == false)
		{
			activated = true;

			if (manualCameraAnimationModeChange == false)
			{
				CameraController.Instance.SetPlayingAnimationModeTo(true);
			}

			if (isCinematic)
			{
				GameManager.Instance.StartCinematic();
				PlayerController.Instance.StopMovement();
			}

			mainChildAction.Activate();

			if (OnActivate != null)
			{
				OnActivate();
			}
		}
	}

	void MainChildObjectOnDone (GameAction obj)
	{
		this.done = true;

		if (this.OnDone != null)
		{
			this.OnDone();
		}

		this.End();
	}

	void End ()
	{
		if (manualCameraAnimationModeChange == false)
		{
			CameraController.Instance.SetPlayingAnimationModeTo(false);
		}
		
		GameManager.Instance.StopCinematic();

		if (isReusable)
		{
			done = false;
			activated = false;
		}
		else
		{
			this.gameObject.SetActive(false);
			this.enabled = false;
		}
	}

	public bool IsDone()
	{
		return done;
	}

	public bool IsActivated()
	{
		return this.activated;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == EnumUtils.ParseToString<Tags>(Tags.Player))
		{
			if (activateOnTriggerEnter && !this.IsActivated())
			{
				Activate(this.isCinematic);
			}
		}
	}
}
