using System.Collections;
using UnityEngine;

/// <summary>
/// Combat sprite, such as a critical hit or a stealth kill mark, shown over a character's head. It
/// pops in, holds, fades out, then destroys its own GameObject.
/// </summary>
public class UIHudCombatSprites : MonoBehaviour
{
    [Header("References:")]
    [SerializeField]
    private UISprite sprite;

    [Header("Animation:")]
    [SerializeField]
    private float popTime = 0.15f;
    [SerializeField]
    private float popScale = 1.5f;
    [SerializeField]
    private float holdTime = 0.6f;
    [SerializeField]
    private float fadeOutTime = 0.3f;

    private Coroutine animationCoroutine;
    private Vector3 normalScale;

    /// <summary>
    /// Shows the named sprite of the sprite's atlas and starts the animation. Calling it again
    /// restarts the animation with the new sprite.
    /// </summary>
    public void StartConfigureSprite(string spriteName)
    {
        sprite.spriteName = spriteName;
        sprite.alpha = 1f;
        if (animationCoroutine != null)
        {
            // The scale is put back first, so a restart during the pop does not keep the enlarged
            // scale as the normal one.
            StopCoroutine(animationCoroutine);
            transform.localScale = normalScale;
        }
        normalScale = transform.localScale;
        animationCoroutine = StartCoroutine(AnimateAndDestroy());
    }

    /// <summary>
    /// The scale starts at popScale times the current scale and shrinks back to it over popTime,
    /// so the sprite seems to hit the screen. The current scale is the one the caller set.
    /// </summary>
    private IEnumerator AnimateAndDestroy()
    {
        float timer = 0f;
        while (timer < popTime)
        {
            transform.localScale = Vector3.Lerp(normalScale * popScale, normalScale, timer / popTime);
            timer += Time.deltaTime;
            yield return null;
        }
        transform.localScale = normalScale;

        yield return new WaitForSeconds(holdTime);

        timer = 0f;
        while (timer < fadeOutTime)
        {
            sprite.alpha = 1f - timer / fadeOutTime;
            timer += Time.deltaTime;
            yield return null;
        }
        sprite.alpha = 0f;

        animationCoroutine = null;
        Destroy(gameObject);
    }
}
