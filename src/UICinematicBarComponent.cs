using UnityEngine;

/// <summary>
/// Two letterbox bars, one at the top and one at the bottom of the HUD, that slide in for
/// cinematic moments and slide back out afterwards. Each bar moves with its own TweenPosition:
/// "from" is the place out of the screen and "to" the place on it.
/// </summary>
public class UICinematicBarComponent : MonoBehaviour
{
    [Header("Bars:")]
    [SerializeField]
    private TweenPosition topBarTween;
    [SerializeField]
    private TweenPosition bottomBarTween;

    /// <summary>
    /// The bars start out of the screen and still, whatever place they were left at.
    /// </summary>
    void Awake()
    {
        ResetBar(topBarTween);
        ResetBar(bottomBarTween);
    }

    /// <summary>
    /// Slides both bars in from where they are now, so calling this while they are sliding out
    /// turns them back.
    /// </summary>
    public void ShowCinematicBars()
    {
        topBarTween.gameObject.SetActive(true);
        bottomBarTween.gameObject.SetActive(true);
        topBarTween.PlayForward();
        bottomBarTween.PlayForward();
    }

    /// <summary>
    /// Slides both bars back out of the screen from where they are now.
    /// </summary>
    public void CloseCinematicBars()
    {
        topBarTween.PlayReverse();
        bottomBarTween.PlayReverse();
    }

    private void ResetBar(TweenPosition barTween)
    {
        barTween.ResetToBeginning();
        barTween.enabled = false;
    }
}
