/*
 * Shows a fading panel for a reached level. The single-description overload fills in the text,
 * fades in, and fades out after a 3.5 delay. The array overload instead shows one entry per tick
 * as floating text over the player, under a custom update keyed by this instance's GUID. After the
 * last entry it fades out, destroys the panel and removes that update.
 */
using System;
using UnityEngine;

public class UIReachedLevelController : MonoBehaviour {

	public UILabel title;
	public UILabel description;
	private TweenAlpha tweenAlpha;

	private string id;

	void Awake(){
		
		tweenAlpha = GetComponent<TweenAlpha> ();
		// A new GUID for each instance keys its custom update, so deleteCustomUpdate removes only
		// this panel's update.
		id = Guid.NewGuid ().ToString ();

	}

	public void show(string title, string description) {

		this.title.text = title;
		this.description.gameObject.SetActive (true);
		this.description.text = description;

		tweenAlpha.PlayForward ();

		GameManager.createCustomUpdate (3.5f, (string id) => {

			tweenAlpha.PlayReverse ();

		});

	}

	public void show(string title, string[] description) {

		this.title.text = title;

		if (tweenAlpha != null) {
			tweenAlpha.PlayForward ();
		} else {
			tweenAlpha = GetComponent<TweenAlpha> ();
			tweenAlpha.PlayForward ();
		}

		this.description.gameObject.SetActive (false);

		int i = 0;

		GameManager.createCustomUpdate (1, (anotherId) => {

			// With an empty array, the first tick goes straight to fading out, destroying the
			// panel and unregistering.
			if(i >= description.Length) {

				if(tweenAlpha != null) tweenAlpha.PlayReverse();
				if(this.gameObject != null)Destroy(this.gameObject);
				GameManager.deleteCustomUpdate(this.id, true);
				return;
			}

			HudManager.Instance.CreateFloatingText(PlayerController.Instance.gameObject, description[i], HudManager.FloatingTextType.DamegeText, 0);
			i++;

		}, true, id);

	}

	public string getCustomUpdateId() {
		return this.id;
	}

}
