/*
 * Shows one notification through the notify manager when the sibling GameAction activates. The
 * Inspector-set type picks the call, and only the fields under that type's header are passed on.
 * The action completes right after the call, without waiting for the notification to close.
 */
using UnityEngine;

[RequireComponent(typeof(GameAction))]
[AddComponentMenu("GameActions/CustomAction/SetCameraAnimationModeGameAction")]
public class ShowNotificationGameAction : MonoBehaviour
{
	private enum NotificationType
	{
		SimplePush,
		Center,
		Top,
		Custom,
	};

	[SerializeField]NotificationType type;
	[SerializeField, Multiline]string text;

	[Header("Center Notification")]
	[SerializeField]bool haveTitle;
	[SerializeField]string titleText;

	[Header("Custom Notification")]
	[SerializeField]bool customNotificationHaveTitle;
	[SerializeField]string customNotificationTitleText;
	[SerializeField]string customNotificationResourceName;

    private UITexture customNotificationResourceImage;

	[Header("Simple Push Notification")]
	[SerializeField]UISimplePushNotification.SimpleNotificationStartPosition sideOffView;

	[Header("Top Notification")]
	[SerializeField]float time;

	private	GameAction gameAction;

	/// <summary>
	/// Returns the configured resource name, not the loaded texture.
	/// </summary>
	public string CustomNotificationResouceImage
	{
		get{ return customNotificationResourceName; }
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
		this.ShowNotification();
	}

	private void ShowNotification()
	{
		switch (this.type)
		{
			case NotificationType.SimplePush:
				NotifyManager.Instance.ShowSimplePushNotification(text, this.sideOffView);
				break;

			case NotificationType.Top:
				NotifyManager.Instance.ShowTopNotification(text,this.time);
				break;

			case NotificationType.Center:
				NotifyManager.Instance.ShowCenterNotification(text,this.haveTitle,this.titleText);
				break;

			case NotificationType.Custom:
				// Loads from the HUD/CustomNotification folder in Resources, so the name Badge
				// loads HUD/CustomNotification/Badge. A missing asset gives null, which is passed
				// on unchanged.
				this.customNotificationResourceImage = Resources.Load<UITexture>("HUD/CustomNotification/"+customNotificationResourceName);
				NotifyManager.Instance.ShowCustomNotification(text, this.customNotificationHaveTitle, this.customNotificationTitleText,this.customNotificationResourceImage);
			break;
		}

		// Runs after every branch, so the action completes whichever type is set.
		this.gameAction.Done();
	}
}
