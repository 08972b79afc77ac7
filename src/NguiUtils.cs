/// <summary>
/// Helpers for the NGUI widgets shared by the windows.
/// </summary>
public static class NguiUtils
{
    /// <summary>
    /// Looks for the sprite in each atlas, in the order of the array, and returns the first atlas
    /// that holds it. Returns null when no atlas holds it, when the array is null or when an entry
    /// is missing, so callers can fall back to a placeholder.
    /// </summary>
    public static UIAtlas FindAtlasThatContainsSprite(string spriteName, UIAtlas[] atlases)
    {
        if (atlases != null)
        {
            for (int i = 0; i < atlases.Length; i++)
            {
                if (atlases[i] != null && atlases[i].GetSprite(spriteName) != null)
                {
                    return atlases[i];
                }
            }
        }
        return null;
    }
}
