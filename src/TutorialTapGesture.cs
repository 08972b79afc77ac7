using UnityEngine;

/// <summary>
/// The tap gesture: a hand that fades in over its target, presses it a number of times by shrinking
/// and growing back, then raises OnFinishedPlay.
/// </summary>
public class TutorialTapGesture : TutorialGesture
{
    [SerializeField] private UISprite handSprite;
    [SerializeField] private Vector2 pressedSize;
    [SerializeField] private int taps = 2;
    [SerializeField] private float fadeTime = 0.3f;
    [SerializeField] private float pressTime = 0.2f;

    private Vector2 normalSize;
    private int tapsLeft;

    protected override void Awake()
    {
        base.Awake();
        normalSize = handSprite.localSize;
        handSprite.alpha = 0.0f;
    }

    public override void ShowGesture(Transform target)
    {
        transform.position = target.position;
        IsOnScreen = true;
        FadeWidget(handSprite, handSprite.alpha, 1.0f, fadeTime, PlayGesture);
    }

    public override void PlayGesture()
    {
        tapsLeft = taps;
        Press();
    }

    private void Press()
    {
        if (tapsLeft > 0)
        {
            tapsLeft--;
            ScaleWidget(handSprite, normalSize, pressedSize, pressTime, () => ScaleWidget(handSprite, pressedSize, normalSize, pressTime, Press));
        }
        else if (OnFinishedPlay != null)
        {
            OnFinishedPlay();
        }
    }

    /// <summary>
    /// Fades the hand out from where it is; a gesture made from outside is destroyed at the end, one
    /// kept in its window is reset for its next use.
    /// </summary>
    public override void CloseGesture(bool destroy)
    {
        IsOnFadeOut = true;
        StopScaleWidget(handSprite);
        FadeWidget(handSprite, handSprite.alpha, 0.0f, fadeTime, () =>
        {
            ResetGesture();
            if (OutsideOnFadeOutFinished != null) OutsideOnFadeOutFinished();
            if (destroy) Destroy(gameObject);
        });
    }

    public override void ResetGesture()
    {
        StopScaleWidget(handSprite);
        StopFadeWidget(handSprite);
        handSprite.SetDimensions((int)normalSize.x, (int)normalSize.y);
        handSprite.alpha = 0.0f;
        IsOnScreen = false;
        IsOnFadeOut = false;
    }
}
