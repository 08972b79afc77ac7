namespace Ui
{
    /// <summary>
    /// The id of each window that a scene registers in the UIManager, on or off its hierarchy.
    /// </summary>
    public enum UIEnumIdentifier
    {
        UIHudWindow,
        UIDebugWindow,
        UIPreObbDownloaderWindow,
        UIOptionsWindow,
        UICreditsWindow,
        UISaveConflictWindow,
        UICutsceneWindow,
        UIOfferWindow,
        UITimedRewardWindow,
        UIPlayerSheetWindow,
        UIShopWindow,
        UIShopUpgradeWindow,
        UIPlayerStorageWindow
    }
}
