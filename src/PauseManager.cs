/// <summary>
/// Keeps the pause menu's options that the rest of the game reads.
/// </summary>
public static class PauseManager
{
    /// <summary>
    /// True when the player chose the virtual stick over touch input. Off by default, as the game
    /// starts on touch input; readers check it each time, since the option can change at any time.
    /// </summary>
    public static bool virtualStickActivationStatus;
}
