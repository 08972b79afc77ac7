using UnityEngine;
using Ui;

/// <summary>
/// The menu's side of its options window: the menu's options button opens the window, and its close
/// and its confirmed new game come back here.
/// </summary>
public class MenuController : MonoBehaviour
{
    /// <summary>
    /// The level a new game starts in.
    /// </summary>
    [SerializeField]
    private GameState.STATE firstLevel = GameState.STATE.Level_A_AkoCastle;

    public void ButtonOptionsOnClick()
    {
        // The handlers are assigned with "=", so opening the window again does not bind them twice.
        UIOptionsWindow optionsWindow = UIManager.Instance.ShowWindow(UIEnumIdentifier.UIOptionsWindow) as UIOptionsWindow;
        optionsWindow.OnOutsideCloseClick = OnOptionsCloseClick;
        optionsWindow.OnOutsideNewGameClick = OnOptionsNewGameClick;
    }

    private void OnOptionsCloseClick()
    {
        UIManager.Instance.CloseWindow(UIEnumIdentifier.UIOptionsWindow);
    }

    /// <summary>
    /// The saved state is lost, as the window's notice warns, and the first level is loaded.
    /// </summary>
    private void OnOptionsNewGameClick()
    {
        PersistenceManager.Instance.ClearStateData();
        GameState.state = firstLevel;
        LoadingSceneManager.Instance.LoadScene(GameState.state.ToString());
    }
}
