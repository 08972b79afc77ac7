/*
 * Shows a local save and a cloud save side by side and lets the player pick one, reporting the
 * choice through public callbacks. A caller fills both columns with PopulateLocalInfromations and
 * PopulateCloudInfromations. A keep button records which save to keep in chosenToKeep and opens a
 * replacement warning, and only the warning's confirm button fires OnKeepLocalSavedDataClick or
 * OnKeepCloudSavedDataClick. ShowNewerVersionConflict swaps the comparison for a second container
 * whose button reports through OnCloseAndUpdateClick. The window never acts on saves itself; every
 * outcome goes to whoever set the callbacks.
 */
using Ui;
using UnityEngine;

public class UISaveConflictWindow : UIBaseWindow
{
    #region MainConflictContainer
    [Header("Local save info")]
    [SerializeField] private GameObject containerSaveConflict;

    [SerializeField] private UILabel localNewerText;
    [SerializeField] private UILabel localSaveDate;
    [SerializeField] private UILabel localSavePlayedTime;
    [SerializeField] private UILabel localSaveProgress;
    [SerializeField] private UILabel localSaveCharLevel;
    [SerializeField] private UILabel localSaveMonAmount;

    [Header("Cloud save info")]
    [SerializeField] private UILabel cloudNewerText;
    [SerializeField] private UILabel cloudSaveDate;
    [SerializeField] private UILabel cloudSavePlayedTime;
    [SerializeField] private UILabel cloudSaveProgress;
    [SerializeField] private UILabel cloudSaveCharLevel;
    [SerializeField] private UILabel cloudSaveMonAmount;
    #endregion

    #region SaveReplacementWarning
    [Header("Save Replacement Warning")]
    [SerializeField] private GameObject containerSaveReplacementWarning;
    [SerializeField] private UILabel lblOriginText;
    [SerializeField] private UILabel lblReplacementText;
    #endregion

    #region NewerConflictContainer
    [Header("Save Replacement Warning")]
    [SerializeField] private GameObject containerNewerConflict;
    [SerializeField] private UIButton closeAndUpdateButton;
    #endregion

    /// <summary>
    /// Indexed from zero, so a DateTime month of 1 to 12 is cast after subtracting one: month 3
    /// becomes March, and the enum's name is what string formatting prints.
    /// </summary>
    public enum MonthNames
    {
        January,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }

    private enum SaveType
    {
        Local,
        Cloud,
    }

    /// <summary>
    /// Set by the keep buttons and read by ButtonConfirmReplacementOnClick; until a keep button is
    /// pressed it holds the enum default, Local.
    /// </summary>
    private SaveType chosenToKeep;

    public System.Action OnKeepLocalSavedDataClick;
    public System.Action OnKeepCloudSavedDataClick;
    public System.Action OnCloseAndUpdateClick;

    /// <summary>
    /// Leaves the window hidden and not clickable, the same end state as Close.
    /// </summary>
    public override void Initialize()
    {
        DisableInteraction();
        Panel.alpha = 0f;
        Deactivate();
    }

    /// <summary>
    /// Interaction is switched on last, after the panel is active and opaque, and Close undoes the
    /// steps in reverse order.
    /// </summary>
    public override void Show()
    {
        Activate();

        Panel.alpha = 1f;
        EnableInteraction();
    }

    public override void Close()
    {
        DisableInteraction();
        Panel.alpha = 0f;
        Deactivate();
    }

    public void PopulateLocalInfromations(System.DateTime saveDate, System.TimeSpan playedTime, string progress, int level, int mon)
    {
        // The hour is 24-hour and the minute is padded to two digits, so day 2 of month 3 at 14:05
        // shows as "March 2, <year> 14:05".
        localSaveDate.text = string.Format("{0} {1}, {2} {3}:{4:00}", (MonthNames)(saveDate.Month - 1), saveDate.Day, saveDate.Year, saveDate.Hour, saveDate.Minute);
        // Uses the whole hours, so 26 hours 10 minutes shows as "26h 10min".
        localSavePlayedTime.text = string.Format("{0}h {1}min", (int)playedTime.TotalHours, playedTime.Minutes);
        localSaveProgress.text = progress;
        localSaveCharLevel.text = level.ToString();
        // The group format inserts the culture's thousands separator, so 1234567 shows as
        // 1,234,567 in an English culture, and 0 shows as 0.
        localSaveMonAmount.text = mon.ToString("#,###0");
    }

    public void PopulateCloudInfromations(System.DateTime saveDate, System.TimeSpan playedTime, string progress, int level, int mon)
    {
        cloudSaveDate.text = string.Format("{0} {1}, {2} {3}:{4:00}", (MonthNames)(saveDate.Month - 1), saveDate.Day, saveDate.Year, saveDate.Hour, saveDate.Minute);
        cloudSavePlayedTime.text = string.Format("{0}h {1}min", (int)playedTime.TotalHours, playedTime.Minutes);
        cloudSaveProgress.text = progress;
        cloudSaveCharLevel.text = level.ToString();
        cloudSaveMonAmount.text = mon.ToString("#,###0");
    }

    #region SaveReplacementWarning
    /// <summary>
    /// The origin label gets the save that is not kept and the replacement label gets the one that
    /// is; nothing is reported until the warning is confirmed.
    /// </summary>
    public void ButtonKeepLocalSavedDataOnClick()
    {
        lblOriginText.text = "cloud";
        lblReplacementText.text = "local";
        chosenToKeep = SaveType.Local;

        ShowReplacementWarning();
    }

    public void ButtonKeepCloudSavedDataOnClick()
    {
        lblOriginText.text = "local";
        lblReplacementText.text = "cloud";
        chosenToKeep = SaveType.Cloud;

        ShowReplacementWarning();
    }

    public void ShowReplacementWarning()
    {
        containerSaveReplacementWarning.SetActive(true);
    }

    public void CloseReplacementWarning()
    {
        containerSaveReplacementWarning.SetActive(false);
    }

    public void ButtonCancelReplacementOnClick()
    {
        CloseReplacementWarning();
    }

    /// <summary>
    /// Fires only the callback matching chosenToKeep; if that callback is null, the click does
    /// nothing.
    /// </summary>
    public void ButtonConfirmReplacementOnClick()
    {
        if((OnKeepLocalSavedDataClick != null) && (chosenToKeep == SaveType.Local))
        {
            OnKeepLocalSavedDataClick();
        }
        else if((OnKeepCloudSavedDataClick != null) && (chosenToKeep == SaveType.Cloud))
        {
            OnKeepCloudSavedDataClick();
        }
    }
    #endregion
    #region NewerConflictContainer

    public void ButtonCloseAndUpdateOnClick()
    {
        if(OnCloseAndUpdateClick != null)
        {
            OnCloseAndUpdateClick();
        }
    }

    public void ShowNewerVersionConflict()
    {
        containerSaveConflict.SetActive(false);
        containerNewerConflict.SetActive(true);
    }

    #endregion
}
