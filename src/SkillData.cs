/// <summary>
/// The skills the player unlocks along the story, by id; the player keeps the ids of those it has
/// unlocked.
/// </summary>
public class SkillData
{
    public enum IdEnum
    {
        None,
        PerfectParry
    }
}
