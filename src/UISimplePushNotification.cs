using UnityEngine;

/// <summary>
/// The HUD's push notification: a text that slides in from out of one side of the screen and back
/// out to it. Its TweenPosition's "to" is its place on the screen.
/// </summary>
public class UISimplePushNotification : MonoBehaviour
{
    public enum SimpleNotificationStartPosition
    {
        Left,
        Right
    }

    [SerializeField] private UILabel textLabel;
    [SerializeField] private TweenPosition slideTween;
    /// <summary>
    /// How far left or right of its place on the screen the notification starts.
    /// </summary>
    [SerializeField] private float offViewDistance;

    public TweenPosition SlideTween
    {
        get { return slideTween; }
    }

    /// <summary>
    /// Sets the text and the side it slides in from.
    /// </summary>
    public void Setup(string text, SimpleNotificationStartPosition startPosition)
    {
        textLabel.text = text;
        float side = startPosition == SimpleNotificationStartPosition.Left ? -1.0f : 1.0f;
        slideTween.from = slideTween.to + new Vector3(side * offViewDistance, 0.0f, 0.0f);
    }
}
