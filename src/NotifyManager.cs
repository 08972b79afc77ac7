using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Single scene instance that shows the HUD's notifications: the push notification sliding in from
/// a side, the top one for the time it is given, and the center and custom ones, which can have a
/// title (and the custom one an image), each for its own time. Each comes in and goes out with its
/// tween.
/// </summary>
public class NotifyManager : MonoBehaviour
{
    private static NotifyManager instance;

    [Header("Simple Push Notification")]
    [SerializeField] private UISimplePushNotification simplePushNotification;
    [SerializeField] private float simplePushNotificationTime;

    [Header("Top Notification")]
    [SerializeField] private TweenAlpha topNotificationTween;
    [SerializeField] private UILabel topNotificationTextLabel;

    [Header("Center Notification")]
    [SerializeField] private TweenAlpha centerNotificationTween;
    [SerializeField] private UILabel centerNotificationTitleLabel;
    [SerializeField] private UILabel centerNotificationTextLabel;
    [SerializeField] private float centerNotificationTime;

    [Header("Custom Notification")]
    [SerializeField] private TweenAlpha customNotificationTween;
    [SerializeField] private UILabel customNotificationTitleLabel;
    [SerializeField] private UILabel customNotificationTextLabel;
    [SerializeField] private UITexture customNotificationImage;
    [SerializeField] private float customNotificationTime;

    private Dictionary<UITweener, Coroutine> closeCoroutines = new Dictionary<UITweener, Coroutine>();

    public static NotifyManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogError("[NotifyManager] NotifyManager has multiple instances and it should have only one.", this);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void ShowSimplePushNotification(string text, UISimplePushNotification.SimpleNotificationStartPosition sideOffView)
    {
        simplePushNotification.Setup(text, sideOffView);
        Show(simplePushNotification.SlideTween, simplePushNotificationTime, "Push notification from the " + sideOffView + ": " + text);
    }

    public void ShowTopNotification(string text, float time)
    {
        topNotificationTextLabel.text = text;
        Show(topNotificationTween, time, "Top notification: " + text);
    }

    public void ShowCenterNotification(string text, bool haveTitle, string titleText)
    {
        SetTitle(centerNotificationTitleLabel, haveTitle, titleText);
        centerNotificationTextLabel.text = text;
        Show(centerNotificationTween, centerNotificationTime, "Center notification: " + (haveTitle ? titleText + " - " : "") + text);
    }

    /// <summary>
    /// Shows the texture of the image given; without an image the last one stays.
    /// </summary>
    public void ShowCustomNotification(string text, bool haveTitle, string titleText, UITexture image)
    {
        SetTitle(customNotificationTitleLabel, haveTitle, titleText);
        customNotificationTextLabel.text = text;
        if (image != null)
        {
            customNotificationImage.mainTexture = image.mainTexture;
        }
        Show(customNotificationTween, customNotificationTime, "Custom notification: " + (haveTitle ? titleText + " - " : "") + text);
    }

    private void SetTitle(UILabel titleLabel, bool haveTitle, string titleText)
    {
        titleLabel.gameObject.SetActive(haveTitle);
        titleLabel.text = haveTitle ? titleText : "";
    }

    /// <summary>
    /// Plays the notification in from where it is and starts its time again, so a notification shown
    /// again while it shows stays for the whole time of the new one.
    /// </summary>
    private void Show(UITweener tween, float time, string logText)
    {
        Debug.Log("[NotifyManager] " + logText);
        Coroutine running;
        if (closeCoroutines.TryGetValue(tween, out running))
        {
            StopCoroutine(running);
        }
        tween.gameObject.SetActive(true);
        tween.PlayForward();
        closeCoroutines[tween] = StartCoroutine(CloseAfter(tween, time));
    }

    IEnumerator CloseAfter(UITweener tween, float time)
    {
        yield return new WaitForSeconds(tween.duration + time);
        tween.PlayReverse();
        yield return new WaitForSeconds(tween.duration);
        tween.gameObject.SetActive(false);
        closeCoroutines.Remove(tween);
        Debug.Log("[NotifyManager] " + tween.name + " closed");
    }
}
