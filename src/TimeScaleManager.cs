using System.Collections;
using UnityEngine;

/// <summary>
/// Single scene instance that plays the game at another time scale for a while (slow motion), then
/// brings back the time scale it found. Its own timing runs on real time, so the alternate scale
/// does not stretch it.
/// </summary>
public class TimeScaleManager : MonoBehaviour
{
    public static TimeScaleManager Instance
    {
        get
        {
            return instance;
        }
    }
    private static TimeScaleManager instance;

    /// <summary>
    /// Real seconds an eased change of the time scale takes.
    /// </summary>
    [SerializeField]
    private float transitionDuration = 0.25f;

    private float normalTimeScale = 1f;
    private Coroutine alternateTimeScaleCoroutine;

    /// <summary>
    /// The first instance wins; later ones only log an error and leave the static reference
    /// unchanged.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogError("[TimeScaleManager] TimeScaleManager has multiple instances and it should have only one.", this);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Goes to the alternate time scale, at once or eased, keeps it for duration real seconds, then
    /// goes back, at once or eased. A new call replaces the one in course and goes back to the same
    /// normal scale.
    /// </summary>
    public void StartAlternateTimeScale(float duration, float alternateTimeScale, bool immediate, bool transitionFromAlternateImmediate)
    {
        if (alternateTimeScaleCoroutine != null)
        {
            StopCoroutine(alternateTimeScaleCoroutine);
        }
        else
        {
            normalTimeScale = Time.timeScale;
        }

        alternateTimeScaleCoroutine = StartCoroutine(AlternateTimeScale(duration, alternateTimeScale, immediate, transitionFromAlternateImmediate));
    }

    IEnumerator AlternateTimeScale(float duration, float alternateTimeScale, bool immediate, bool transitionFromAlternateImmediate)
    {
        yield return ChangeTimeScale(alternateTimeScale, immediate);

        for (float elapsed = 0f; elapsed < duration; elapsed += Time.unscaledDeltaTime)
        {
            yield return null;
        }

        yield return ChangeTimeScale(normalTimeScale, transitionFromAlternateImmediate);
        alternateTimeScaleCoroutine = null;
    }

    IEnumerator ChangeTimeScale(float timeScale, bool immediate)
    {
        float from = Time.timeScale;

        if (!immediate)
        {
            for (float elapsed = 0f; elapsed < transitionDuration; elapsed += Time.unscaledDeltaTime)
            {
                Time.timeScale = Mathf.Lerp(from, timeScale, elapsed / transitionDuration);
                yield return null;
            }
        }

        Time.timeScale = timeScale;
    }
}
