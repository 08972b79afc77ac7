using UnityEngine;

/// <summary>
/// "+N" popup for money or charms earned. It appears on the resource label it is given, rises,
/// holds, fades out, then destroys its own GameObject.
/// </summary>
public class UIMoneyEarnedComponent : MonoBehaviour
{
    [Header("References:")]
    [SerializeField]
    private UILabel moneyLabel;

    /// <summary>
    /// Rise in local units per second, so it is measured in the container's space once the popup
    /// has been parented.
    /// </summary>
    [Header("Animation:")]
    [SerializeField]
    private float riseSpeed = 60f;
    [SerializeField]
    private float holdTime = 0.6f;
    [SerializeField]
    private float fadeOutTime = 0.4f;

    private bool started;
    private float elapsedTime;
    private float startAlpha;

    void Update()
    {
        if (started)
        {
            elapsedTime += Time.deltaTime;
            transform.localPosition += Vector3.up * riseSpeed * Time.deltaTime;

            // Full alpha while holding, then a linear fade: with a 0.4 s fade, 0.2 s into it the
            // label is at half its start alpha.
            if (elapsedTime > holdTime)
            {
                float fadeProgress = fadeOutTime > 0f ? (elapsedTime - holdTime) / fadeOutTime : 1f;
                moneyLabel.alpha = startAlpha * (1f - Mathf.Clamp01(fadeProgress));
            }

            if (elapsedTime >= holdTime + fadeOutTime)
            {
                started = false;
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Writes the text in the given colour and puts the popup on startTransform's world position,
    /// then starts the animation. The caller may parent the popup afterwards; the rise is applied
    /// in local space from the next frame on.
    /// </summary>
    public void PopulateMoneyText(string text, Color color, Transform startTransform)
    {
        moneyLabel.text = text;
        moneyLabel.color = color;
        startAlpha = color.a;
        transform.position = startTransform.position;
        elapsedTime = 0f;
        started = true;
    }
}
