/// <summary>
/// Which interaction animation a character plays with a smart object. The game's files pass a value
/// on without naming one, so none is listed yet.
/// </summary>
public enum InteractionType
{
}
