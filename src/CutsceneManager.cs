/// <summary>
/// The cutscenes the cutscene window holds, by id.
/// </summary>
public static class CutsceneManager
{
    public enum CutsceneEnum
    {
        Intro,
        CastleNightmare,
        Ending
    }
}
