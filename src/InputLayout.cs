/// <summary>
/// How the player controls the game; Settings keeps it by name.
/// </summary>
public enum InputLayout
{
	Touch
}
