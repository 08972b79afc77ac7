/*
 * Slides a set of spin buttons between their resting anchor offsets and a hidden layout by easing
 * each button's anchor offset toward a target array every frame. Awake captures the inspector
 * positions and builds the hidden layout from them. hideButtons and showButtons only swap the
 * target array, and Update performs the motion. The hidden flag guards the saved resting
 * positions.
 */
using System.Collections.Generic;
using UnityEngine;

public class EasyButtonAnimationController : MonoBehaviour
{
    public enum TopLeftButtons
    {
        NONE,
        ALL,
        PAUSE_AND_HACK,
        PLAYER_SHEET_AND_HACK,
        PLAYER_SHEET_AND_PAUSE,
        PLAYER_SHEET,
        PAUSE,
        HACK
    }
    #region Public Variables

    public bool topLeftButtonsHidden = false;
    public float velocityMultiplicator = 5.0f;

    #endregion

    #region SerializedFields

    [SerializeField] private ETCJoystick joystick;

    [SerializeField] private ETCButton pauseButton;
    [SerializeField] private ETCButton hackButton;
    [SerializeField] private ETCButton playerSheetButton;

    [SerializeField] private ETCButton skillButton;

    [SerializeField] List<ETCButton> spinButtons;
    #endregion

    #region Private Variables

    private TweenOffset playerButtonTweenOffset;

    /// <summary>
    /// Hidden layout built in Awake: entries 0 and 4 are shifted away from the captured positions,
    /// and the rest equal them.
    /// </summary>
    private Vector2[] originalOffsets;
    /// <summary>
    /// Current targets that MoveLerp eases the buttons toward.
    /// </summary>
    private Vector2[] offsets;
    /// <summary>
    /// Resting targets saved by hideButtons and restored by showButtons.
    /// </summary>
    private Vector2[] tempOldOffsets;
    private float velocity = 0.0F;

    private bool hidden = false;

    #endregion

    #region Getters&Setters

    public List<ETCButton> SpinButtons
    {
        get { return spinButtons; }
    }

    public ETCButton SkillButton
    {
        get { return skillButton; }
    }

    #endregion

    private void Awake()
    {
        // All three arrays have a fixed length of 5, so the copy loop below expects at most five
        // spin buttons; any slot beyond Count stays at the zero vector.
        originalOffsets = new Vector2[5];
        offsets = new Vector2[5];
        tempOldOffsets = new Vector2[5];
        for (int i = 0; i < spinButtons.Count; i++)
        {
            offsets[i] = spinButtons[i].anchorOffet;
            originalOffsets[i] = offsets[i];
            tempOldOffsets[i] = offsets[i];
        }
        if (originalOffsets.Length > 0)
        {
            // Entry 0 moves 125 units up, and the last entry sits 125 units right of the one
            // before it; with button 3 at (200, 40), slot 4 becomes (325, 40).
            originalOffsets[0] = new Vector2(offsets[0].x, offsets[0].y + 125.0f);
            originalOffsets[originalOffsets.Length - 1] = new Vector2(originalOffsets[originalOffsets.Length - 2].x + 125.0f, originalOffsets[originalOffsets.Length - 2].y);
        }
        else
        {
            Debug.LogWarning("[EasyButtonAnimation] originalOffsets list count is 0 and write to its elements is being tried.", this);
        }
    }
    // Update is called once per frame
    void Update()
    {
        // With the default multiplier 5 and a 0.02 s frame, t is 0.1, so each frame covers a tenth
        // of the remaining distance and the motion eases out instead of running at constant speed.
        velocity = velocityMultiplicator * Time.deltaTime;
        MoveLerp();
    }

    private void Spin()
    {
        for (int i = 0; i < spinButtons.Count; i++)
        {
            Vector3 origin = new Vector3(spinButtons[i].anchorOffet.x, spinButtons[i].anchorOffet.y, 0);
            Vector3 target = new Vector3(offsets[i].x, offsets[i].y, 0);
            // Slerp interpolates direction and length about the origin rather than along the
            // straight line that MoveLerp uses.
            Vector3 output = Vector3.Slerp(origin, target, velocity);

            spinButtons[i].anchorOffet = new Vector2(output.x, output.y);
        }
    }

    private void MoveLerp()
    {
        for (int i = 0; i < spinButtons.Count; i++)
        {
            Vector3 origin = new Vector3(spinButtons[i].anchorOffet.x, spinButtons[i].anchorOffet.y, 0);
            Vector3 target = new Vector3(offsets[i].x, offsets[i].y, 0);
            Vector3 output = Vector3.Lerp(origin, target, velocity);

            spinButtons[i].anchorOffet = new Vector2(output.x, output.y);
        }
    }

    private void OnPauseButtonMovementFinished() {
        pauseButton.activated = true;
    }

    public void resetTopLeftButtonsHided()
    {
        topLeftButtonsHidden = false;
    }

    public void hideButtons()
    {
        // Without this guard, a second hide without a show would save the hidden targets over the
        // resting ones.
        if (!hidden)
        {
            for (int i = 0; i < offsets.Length; i++)
            {
                tempOldOffsets[i] = offsets[i];
            }
            UpdateOffsetsList();
            hidden = true;
        }
    }

    public void showButtons()
    {
        if (hidden)
        {
            // Only the targets change here; the buttons travel back over the following frames in
            // Update.
            hidden = false;
            for (int i = 0; i < offsets.Length; i++)
            {
                offsets[i] = tempOldOffsets[i];
            }
        }
    }

    public bool isInOriginalPosition()
    {
        // Compares targets, not the buttons' actual anchor offsets, so it is true as soon as
        // showButtons runs, even while the buttons are still moving. While hidden, slot 0 differs
        // by 125, so it returns false.
        for (int i = 0; i < offsets.Length; i++)
        {
            if (offsets[i] != tempOldOffsets[i])
            {
                return false;
            }
        }
        return true;
    }

    public bool isHide()
    {
        return hidden;
    }

    private void UpdateOffsetsList()
    {
        for (int i = 0; i < offsets.Length; i++)
        {
            offsets[i] = originalOffsets[i];
        }
    }
}
