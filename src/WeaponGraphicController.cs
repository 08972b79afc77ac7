/*
 * Shows a weapon's trail and fades it out. Awake remembers the trail's start colour and makes it
 * transparent, except on projectiles, whose trail is shown at full colour at once, and tints the
 * renderer when the root has a PlayerController. OnFxStart restores the colour and shows the
 * trail; OnFxEnd starts a fade that Update runs until alpha reaches zero, then hides the trail.
 */
using UnityEngine;

public class WeaponGraphicController : MonoBehaviour
{
    [SerializeField]
    private BushidoTrail trail;

    private Color trailColor;
    private Color targetColor;
    private bool trailFadeOut;
    private float trailFadeCurrentTime;

    public bool isProjectile;

    [SerializeField]
    private float trailFadeTime = 1.0f;

    private void Awake()
    {
        if (trail != null)
        {
            // Same colour with zero alpha; it is both the fade target and the hidden starting
            // state.
            targetColor = new Color(trail.startColor.r, trail.startColor.g, trail.startColor.b, 0.0f);
            trailColor = trail.startColor;
            trail.startColor = targetColor;
        }
        SetXrayColor();

        if (isProjectile && trail != null)
        {
            trail.gameObject.SetActive(true);
            trailFadeOut = false;
            trail.startColor = trailColor;
        }
    }

    private void SetXrayColor()
    {
        if (transform.root.GetComponent<PlayerController>() != null)
        {
            GetComponent<Renderer>().material.SetColor("_Color", new Color(0f, 191f/255f, 1.0f));
        }
    }
    
    public void OnFxStart()
    {
        Debug.Log(trail);
        if (trail != null)
        {
            trail.gameObject.SetActive(true);
            trailFadeOut = false;
            // Resetting the timer lets a new effect interrupt a fade in progress.
            trailFadeCurrentTime = 0.0f;
            trail.startColor = trailColor;
        }
    }

    public void OnFxEnd()
    {
        if (trail != null)
        {
            trailFadeOut = true;
        }
    }

    private void Update()
    {
        if (trailFadeOut)
        {
            // Lerp starts from the current alpha each frame with a growing fraction, so the fade
            // speeds up: from 1 over a one-second fade in 0.1s steps, alpha goes 0.9, 0.72 and so
            // on, reaching 0 by the full fade time. The trail is hidden on the frame after it hits
            // zero.
            if (trail.startColor.a > 0.0f)
            {
                trailFadeCurrentTime += Time.deltaTime;
                float alpha = Mathf.Clamp01(Mathf.Lerp(trail.startColor.a, targetColor.a, trailFadeCurrentTime / trailFadeTime));
                Color currentTrailColor = new Color(trail.startColor.r, trail.startColor.g, trail.startColor.b, alpha);
                trail.startColor = currentTrailColor;
            }
            else
            {
                trailFadeOut = false;
                trailFadeCurrentTime = 0.0f;
                trail.gameObject.SetActive(false);
            }
        }
    }
}
