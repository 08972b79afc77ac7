/// <summary>
/// Goes on to a game state behind the loading window: the state changes and LoadingSceneManager
/// loads its scene in the background, the next scene fading in from the load color.
/// </summary>
public static class LoadingWindowManager
{
    public static void StartLoadingWindow(GameState.STATE state)
    {
        GameState.state = state;
        LoadingSceneManager.Instance.LoadScene(EnumUtils.ParseToString(state));
    }
}
