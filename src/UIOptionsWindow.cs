using System;
using UnityEngine;
using UnityEngine.SceneManagement;


#if UNITY_IOS
using UnityEngine.SocialPlatforms.GameCenter;
#endif

public class UIOptionsWindow : Ui.UIBaseWindow
{
    [SerializeField]
    private UILabel optionsDynamicLabel;
    [SerializeField]
    private UIButton closeOptionsWindowsButton;

    [SerializeField]
    private UIButton watchCutscenesButton;
    [SerializeField]
    private UIButton closeCutscenesWindowButton;

    [SerializeField]
    private UIButton openCreditsButton;
    [SerializeField]
    private UIButton closeCreditsWindowButton;

    [SerializeField]
    private UIButton facebookConnectionButton;
    [SerializeField]
    private UILabel facebookConnectionDynamicLabel;

    [SerializeField]
    private UIButton newGameButton;

    [SerializeField]
    private GameObject generalOptionsContainer;
    [SerializeField]
    private GameObject socialMediaIconsContainer;
    [SerializeField]
    private GameObject cutsceneContainer;
    [SerializeField]
    private GameObject creditsContainer;

    [SerializeField]
    [Header("New Game save data loss warning")]
    private GameObject containerDataLossNotification = null;
    [SerializeField]
    private UIButton confirmNewGameButton = null;
    [SerializeField]
    private UIButton cancelNewGameButton = null;

    [SerializeField]
    [Header("Social media icon")]
    private UIButton facebookIconButton = null;
    [SerializeField]
    private UIButton twitterIconButton = null;
    [SerializeField]
    private UIButton youtubeIconButton = null;

    [Header("Privacy Policy")]
    [SerializeField]
    private UIButton privacyPolicyButton = null;
    [SerializeField]
    private GameObject privacyContainer = null;
    [SerializeField]
    private UIButton closeprivacyPolicyButton = null;

    //Outside Controller Signals
    public Action OnOutsideNewGameClick;
    public Action OnOutsideCloseClick;

    public override void Initialize()
    {
        DisableInteraction();
        Panel.alpha = 0;

        Deactivate();
    }

    public override void Show()
    {
        Activate();

        Panel.alpha = 1;

        EnableInteraction();
    }

    public override void Close()
    {
        DisableInteraction();
        Panel.alpha = 0;
        Deactivate();
    }

    public void ChangeFacebookButton(bool isConnected)
    {
        if (isConnected)
        {
            facebookConnectionDynamicLabel.text = "Disconnect from Facebook";
        }
        else
        {
            facebookConnectionDynamicLabel.text = "Connect with Facebook";
        }
    }

    public void ButtonCloseOptionsWindowOnClick()
    {
        if (OnOutsideCloseClick != null)
        {
            OnOutsideCloseClick();
        }
    }

    public void ButtonWatchCutscenesOnClick()
    {
        optionsDynamicLabel.text = "Cutscenes";

        cutsceneContainer.SetActive(true);
        closeCutscenesWindowButton.gameObject.SetActive(true);

        closeOptionsWindowsButton.gameObject.SetActive(false);

        generalOptionsContainer.SetActive(false);
        socialMediaIconsContainer.SetActive(false);
    }

    public void ButtonCloseCutscenesWindowOnClick()
    {
        optionsDynamicLabel.text = "Options";

        cutsceneContainer.SetActive(false);
        closeCutscenesWindowButton.gameObject.SetActive(false);

        closeOptionsWindowsButton.gameObject.SetActive(true);

        generalOptionsContainer.SetActive(true);
        socialMediaIconsContainer.SetActive(true);
    }

    public void ButtonGoToPrivacyPolicyPageOnClick()
    {
        Application.OpenURL("https://www.examplestudio.example/privacy_policy.html");
    }

    public void ButtonNewGameOnClick()
    {
        containerDataLossNotification.gameObject.SetActive(true);
    }

    public void ButtonNewGameConfirmation()
    {
        AnalyticsManager.Instance.TrackInitialCodeFlow(10, "10) Button of New Game on MAIN MENU Clicked.");
        StartNewGameExecution();
    }

    public void StartNewGameExecution()
    {
        if (OnOutsideNewGameClick != null)
        {
            OnOutsideNewGameClick();
        }        
    }

    public void ButtonNewGameCancelOnClick()
    {
        containerDataLossNotification.gameObject.SetActive(false);
    }

    public void ButtonOpenCreditsOnClick()
    {
        optionsDynamicLabel.text = "Credits";

        creditsContainer.SetActive(true);
        closeCreditsWindowButton.gameObject.SetActive(true);

        closeOptionsWindowsButton.gameObject.SetActive(false);

        generalOptionsContainer.SetActive(false);
        socialMediaIconsContainer.SetActive(false);
    }

    public void ButtonCloseCreditsOnClick()
    {
        optionsDynamicLabel.text = "Options";

        creditsContainer.SetActive(false);
        closeCreditsWindowButton.gameObject.SetActive(false);

        closeOptionsWindowsButton.gameObject.SetActive(true);

        generalOptionsContainer.SetActive(true);
        socialMediaIconsContainer.SetActive(true);
    }

    public void ButtonFacebookConnectionOnClick()
    {
        if (FacebookIntegrationManager.Instance.IsLoggedIn())
        {
            FacebookIntegrationManager.Instance.Logout();
            ChangeFacebookButton(false);
        }
        else
        {
            FacebookIntegrationManager.Instance.Login();
            FacebookIntegrationManager.Instance.OnFacebookLogin += OnFacebookLogin;
            FacebookIntegrationManager.Instance.OnFacebookLoginCancelled += OnFacebookLoginCancelled;
        }
    }

    private void OnFacebookLogin()
    {
        ChangeFacebookButton(FacebookIntegrationManager.Instance.IsLoggedIn());
        FacebookIntegrationManager.Instance.OnFacebookLogin -= OnFacebookLogin;
        FacebookIntegrationManager.Instance.OnFacebookLoginCancelled -= OnFacebookLoginCancelled;
    }

    private void OnFacebookLoginCancelled()
    {
        FacebookIntegrationManager.Instance.OnFacebookLoginCancelled -= OnFacebookLoginCancelled;
        FacebookIntegrationManager.Instance.OnFacebookLogin -= OnFacebookLogin;
    }

    public void ButtonFacebookPageOnClick()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio/");
    }

    public void ButtonTwitterPageOnClick()
    {
        Application.OpenURL("https://twitter.com/examplestudio");
    }

    public void ButtonYoutubeChannelOnClick()
    {
        Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
    }
}
