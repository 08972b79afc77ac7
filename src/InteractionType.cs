/// <summary>
/// Which interaction animation a character plays with a smart object: the animator state of that
/// name.
/// </summary>
public enum InteractionType
{
    Praying,
    Talking
}
