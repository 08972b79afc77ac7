/// <summary>
/// The player sheet window. Its slot types name where an item comes from when the sheet or the
/// HUD asks for it to be used.
/// </summary>
public class UIPlayerSheetWindow
{
    /// <summary>
    /// The first letter of a member's name is the token that goes with a slot index, so
    /// E.ToString()[0] gives 'E'. E stands for the equipment slots, which hold the ready items.
    /// </summary>
    public enum PlayerSheetSlotTypeEnum
    {
        E
    }
}
