using UnityEngine;

/// <summary>
/// Fades the material of the renderer on its object: PlayForward brings it to opaque and
/// PlayReverse to clear, a whole fade taking duration seconds, from the alpha it has when played.
/// </summary>
public class TweenAlphaComponent : MonoBehaviour
{
    [SerializeField]
    private float duration = 0.5f;

    private Material material;
    private float targetAlpha;
    private bool isPlaying;

    void Awake()
    {
        material = GetComponent<Renderer>().material;
    }

    void Update()
    {
        if (!isPlaying)
        {
            return;
        }

        Color color = material.color;
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        color.a = targetAlpha > color.a ? Mathf.Min(targetAlpha, color.a + step) : Mathf.Max(targetAlpha, color.a - step);
        material.color = color;
        isPlaying = color.a != targetAlpha;
    }

    public void PlayForward()
    {
        Play(1f);
    }

    public void PlayReverse()
    {
        Play(0f);
    }

    private void Play(float alpha)
    {
        targetAlpha = alpha;
        isPlaying = true;
    }
}
