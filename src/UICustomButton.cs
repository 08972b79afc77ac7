/*
 * Turns pointer events into click, hold and release events. OnPointerDown starts a timer that
 * Update advances. Reaching requiredHoldTime fires onPressNHold, while a release before then fires
 * onClick on the next Update. onButtonRelease fires on every release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class UICustomButton : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{

    #region Private Fields

	private bool		pointerDown;
	private bool		pointerUp;
	private float		pointerDownTimer;

    #endregion

    #region Inspector Fields
	[SerializeField] float requiredHoldTime;

	public UnityEvent onClick;
	public UnityEvent onPressNHold;
	public UnityEvent onButtonRelease;
	#endregion


	#region Methods
	public void OnPointerDown(PointerEventData eventData)
	{
		pointerDown	= true;
		pointerUp	= false;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		onButtonRelease.Invoke ();
		// Update sees the release while pointerDown still holds, and tells a click from a hold.
		pointerUp = true;
	}

	void Update()
	{
		if (pointerDown) {
			pointerDownTimer += Time.deltaTime;
			Debug.Log (pointerDownTimer*10);
			// With requiredHoldTime 1, holding for 1 s fires onPressNHold and stops timing, so the
			// later release fires only onButtonRelease, not onClick.
			if (pointerDownTimer >= requiredHoldTime) {
				if (onPressNHold != null)
					onPressNHold.Invoke();
				ResetButtonStatus ();
			}

			if (pointerUp && pointerDownTimer < requiredHoldTime) {
				onClick.Invoke();
				ResetButtonStatus ();
				pointerUp = false;
			}
		}
	}


	void ResetButtonStatus()
	{
		pointerDown 		= false;
		pointerDownTimer 	= 0f;
	}
	#endregion


}
