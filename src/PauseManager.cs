/// <summary>
/// Keeps the pause menu's options that the rest of the game reads.
/// </summary>
public static class PauseManager
{
    /// <summary>
    /// True while the player uses the virtual stick rather than touch input. On until the player
    /// turns it off; readers check it each time, since the option can change at any time.
    /// </summary>
    public static bool virtualStickActivationStatus = true;
}
