/// <summary>
/// The object tags the scripts compare against; EnumUtils.ParseToString turns a value into the
/// tag's name.
/// </summary>
public enum Tags
{
    Player,
    Enemy
}
