/// <summary>
/// The part of the game that is being played: the menu or one level.
/// </summary>
public static class GameState
{
	public enum STATE
	{
		Menu,
		Ako_Dojo,
		Level_A_AkoCastle
	}

	public static STATE state = STATE.Menu;
}
