/// <summary>
/// The physics layers the scripts query. Every character, player or enemy, sits on the characters
/// layer.
/// </summary>
public static class BushidoCollision
{
    private const int CHARACTERS_LAYER = 9;

    /// <summary>
    /// Layer mask with only the characters layer set, for Physics.OverlapSphere and the like.
    /// </summary>
    public const int AllCharactersLayer = 1 << CHARACTERS_LAYER;
}
