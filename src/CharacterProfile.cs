/// <summary>
/// The playable characters, one profile each; the player component is given the one it plays.
/// </summary>
public enum CharacterProfile
{
    Kuranosuke
}
