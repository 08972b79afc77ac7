/*
 * Tracks one activation: Activate raises OnActivate only while inactive, and Done clears the flag
 * before raising OnDone, so an OnDone listener may activate again.
 */
using UnityEngine;

public class GameAction : MonoBehaviour {
	public System.Action<GameAction> OnDone;
	public System.Action<GameAction> OnActivate;

	
	private bool activated = false;

	public void Activate()
	{
		if (activated == false)
		{
			activated = true;

			if (OnActivate != null)
			{
				OnActivate(this);
			}
		}
	}

	public void Done()
	{
		this.activated = false;

		if (OnDone != null)
		{
			OnDone(this);
		}
	}

	public bool IsActivated()
	{
		return this.activated;
	}

}
