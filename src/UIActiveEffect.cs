using UnityEngine;

/// <summary>
/// Icon of an active ki power or item effect in the HUD's active effects grid. It shows the
/// seconds left and removes itself from the grid when the effect's time is over.
/// </summary>
public class UIActiveEffect : MonoBehaviour
{
    /// <summary>
    /// The grid the icon joins. The template lives in the HUD, so its copies keep this reference.
    /// </summary>
    [Header("References:")]
    [SerializeField]
    private UIGrid activeEffectsGrid;
    [SerializeField]
    private UISprite iconSprite;
    [SerializeField]
    private UILabel timeLeftLabel;

    private float timeLeft;
    private bool running;

    void Update()
    {
        if (running)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft > 0f)
            {
                UpdateTimeLeftLabel();
            }
            else
            {
                running = false;
                // Hidden before the grid is laid out again, so the other icons close the gap
                // straight away; the object itself is destroyed at the end of the frame.
                gameObject.SetActive(false);
                activeEffectsGrid.Reposition();
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Shows spriteName from atlas, joins the grid and starts counting down targetTime seconds.
    /// Joining the grid keeps the icon's world scale, so the caller sets its local scale
    /// afterwards.
    /// </summary>
    public void Setup(UIAtlas atlas, string spriteName, float targetTime)
    {
        iconSprite.atlas = atlas;
        iconSprite.spriteName = spriteName;
        timeLeft = targetTime;
        running = true;
        UpdateTimeLeftLabel();
        // The grid lays itself out on its next update rather than now, since the caller may only
        // activate the icon after this, and the grid skips inactive children.
        transform.parent = activeEffectsGrid.transform;
        activeEffectsGrid.repositionNow = true;
    }

    /// <summary>
    /// Whole seconds rounded up, so 2.3 seconds left shows "3".
    /// </summary>
    private void UpdateTimeLeftLabel()
    {
        timeLeftLabel.text = Mathf.CeilToInt(timeLeft).ToString();
    }
}
