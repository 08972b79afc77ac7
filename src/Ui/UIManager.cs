using UnityEngine;
using System.Collections.Generic;

namespace Ui
{
    /// <summary>
    /// The manager for the window based UI system. It manages showing and hiding Windows.
    /// </summary>
    public class UIManager : MonoBehaviour 
    {
        /// <summary>
        /// Singleton instance of the manager.
        /// </summary>
        public static UIManager Instance {  get { return instance; } }
        /// <summary>
        /// Set before a scene load so the next manager starts with a fade out from a full cover of
        /// the loading color; cleared after use.
        /// </summary>
        public static bool startFadeOutOnStart;

        public UIAtlas[] ItemAtlas { get { return itemAtlas; } }
        public UIAtlas[] IapProductAtlas { get { return iapProductAtlas; } }
        public UITexture NightmareTexture { get { return nightmareTexture; } }

        public UnityEngine.Camera UiCamera {  get { return uiCamera; } }

        private static UIManager instance = null;
        /// <summary>
        /// This is a structure to help changing the UIManager lists via inspector. For example, if you need to refer to a specific
        /// index, it will take longer than referring to a ThisAndThatData.
        /// <remarks>This is only used in the inspector.</remarks>
        /// </summary>
        [System.Serializable]
        private struct InspectorWindowData
        {
            public UIEnumIdentifier Id { get { return id; } }
            public GameObject TheWindowObject { get { return theWindowObject; } }

            [SerializeField]
            private UIEnumIdentifier id;
            [SerializeField]
            private GameObject theWindowObject;
        }

        /// <summary>
        /// Camera that is used for the UI.
        /// </summary>
        [SerializeField]
        private UnityEngine.Camera uiCamera;

        [SerializeField]
        private UIAtlas[] itemAtlas;
        [SerializeField]
        private UIAtlas[] iapProductAtlas;

        [Header("Main Setup")]
        [SerializeField]
        private List<InspectorWindowData> listOfWindowsAsPrefabs; //<! These are not in the UI hierarchy, they are instantiated on demand.

        [SerializeField]
        private List<InspectorWindowData> listOfWindowsOnHierarchy; //<! These are already in the UI hierarchy and they already exist in the scene.

        [Header("Test Windows Setup: use the Component's context menu!")]
        [SerializeField]
        private UIEnumIdentifier testWindowToOpen;

        [SerializeField]
        private TweenAlpha fadeInImageTweenAlpha;
        [SerializeField]
        private TweenAlpha fadeOutImageTweenAlpha;

        [SerializeField]
        private UITexture nightmareTexture;
        [SerializeField]
        private float initialNightmareFXValue;

        /// <summary>
        /// This terrible looking dictionary stores the set of windows(as prefabs) we have on the manager.
        /// </summary>
        private Dictionary<UIEnumIdentifier, GameObject> windowsAsPrefabs;

        /// <summary>
        /// This terrible looking dictionary stores the set of windows(already after their instantiation) we have on the manager.
        /// </summary>
        private Dictionary<UIEnumIdentifier, UIBaseWindow> windows;

        /// <summary>
        /// Acts as a stack: Escape calls only the callback registered most recently.
        /// </summary>
        private List<System.Action> backButtonCallbackList;

        /// <summary>
        /// The NGUI camera Start gave EasyTouch, which OnDestroy takes back.
        /// </summary>
        private Camera touchCamera;

        /// <summary>
        /// Money Format Const
        /// </summary>
        public const string MONEY_FORMAT = "#,###0";

        /// <summary>
        /// XP Number Format Const
        /// </summary>
        public const string XP_FORMAT = "#,###0";

        /// <summary>
        /// Initializes the singleton object of the UIManager.
        /// </summary>
        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                Debug.LogWarning("[UIManager] UIManager has multiple instances and it should have only one.", this);
            }

        
            windowsAsPrefabs = new Dictionary<UIEnumIdentifier, GameObject>();
            // Dictionary.Add throws on a duplicate id, so every id may appear only once in the
            // prefab list.
            listOfWindowsAsPrefabs.ForEach(item =>
            {
                windowsAsPrefabs.Add(item.Id, item.TheWindowObject);
            });

            windows = new Dictionary<UIEnumIdentifier, UIBaseWindow>();
            // Entries with no object are skipped; scene windows are initialized here during Awake.
            for(int i = 0; i < listOfWindowsOnHierarchy.Count; i++) {
                if(listOfWindowsOnHierarchy[i].TheWindowObject!=null){
                    RegisterWindow(listOfWindowsOnHierarchy[i].Id, listOfWindowsOnHierarchy[i].TheWindowObject);
                }
            }

            if (nightmareTexture != null)
            {
                nightmareTexture.material.SetFloat("_Intensity", initialNightmareFXValue);
            }

            backButtonCallbackList = new List<System.Action>();

        }

        void Start()
        {
			if (EasyTouch.instance != null) {
				// Adds the first NGUI camera so EasyTouch can see NGUI input; OnDestroy removes
				// that camera again.
				touchCamera = UICamera.list[0].GetComponent<Camera>();
				EasyTouch.instance.nGUICameras.Add(touchCamera);
			}

            if (startFadeOutOnStart)
            {
                // Starts fully covered in the load color, then fades out over 0.75 s after a 0.25
                // s delay.
                SetFadeOutColorAndAlpha(LoadingSceneManager.loadFadeColor, 1f);
                StartFade(false, 0.75f, 0.25f, null, LoadingSceneManager.loadFadeColor);
                startFadeOutOnStart = false;
            }
        }

        void OnDestroy()
		{
			if (EasyTouch.instance != null) {
				EasyTouch.instance.nGUICameras.Remove (touchCamera);
			}

			if (instance == this) {
				instance = null;
			}
        }

        /// <summary>
        /// Shows the window referenced through its identifier, if it exists.
        /// </summary>
        /// <param name="id">The identifier of the window class that will be handled.</param>
        public UIBaseWindow ShowWindow(UIEnumIdentifier id)
        {
            UIBaseWindow targetWindow = null;

            if (windows.ContainsKey(id)) //<! The window is currently instantiated in the hierarchy, which means we only need to show it.
            {
                windows[id].Show();
                targetWindow = windows[id];
            }
            else if (windowsAsPrefabs.ContainsKey(id)) //<! The window is not instantiated and is referenced only as a GameObject, which means we need to instantiate it first, and then show it.
            {
                // Prefab windows are instantiated on first show and cached in windows, so later
                // shows reuse the same instance.
                GameObject newWindow = Instantiate(windowsAsPrefabs[id]);
                // Zero local position and unit scale place the window correctly under the UI root.
                newWindow.transform.parent = gameObject.transform;
                newWindow.transform.localPosition = Vector3.zero;
                newWindow.transform.localScale = Vector3.one;
                RegisterWindow(id, newWindow);
                windows[id].Show();
                targetWindow = windows[id];
            }
            else
            {
                Debug.LogError("[UIManager] The game is trying to open a window that is not set in the UIManager(on/off hiearchy). The id is " + id);
            }

            return targetWindow;
        }

        /// <summary>
        /// Closes the window referenced through its identifier, if it exists.
        /// </summary>
        /// <param name="id">The identifier of the window class that will be handled.</param>
        public void CloseWindow(UIEnumIdentifier id)
        {
            if (windows.ContainsKey(id))
            {
                windows[id].Close();
            }
            else
            {
                Debug.LogError("[UIManager] The game is trying to close a window that is not set in the UIManager. The id is " + id);
            }
        }

        /// <summary>
        /// Assumes the window is in the UI hierarchy and register it into the UIManager list.
        /// This method is usually used when you need to show or hide a window.(to avoid searching through GameObject.Find(...))
        /// </summary>
        /// <param name="id">The identifier of the window class that will be handled.</param>
        /// <param name="obj">The GameObject representation of the window to handle.</param>
        private void RegisterWindow(UIEnumIdentifier id, GameObject obj)
        {
            // Initialize runs before the window is added, and Add throws if the id is already
            // registered.
            if (obj.GetComponent<UIBaseWindow>() != null)
            {
                obj.GetComponent<UIBaseWindow>().Initialize();
                windows.Add(id, obj.GetComponent<UIBaseWindow>());
            }
            else
            {
                Debug.LogError("[UIManager] There is a window in the hierarchy without the UIBaseWindow(derived) script attached. The window's id is " + id);
            }
        }

        /// <summary>
        /// This is not the best practice but it is convenient for the developers to see their windows in Unity UI, while the window is not yet
        /// integrated into the code.(Allowed to be used only when the application is running.)
        /// </summary>
        [ContextMenu("Open Test Window(unintegrated)")]
        public void OpenTestWindowUnintegrated()
        {
            // Called from the context menu; the dictionaries only exist after Awake, in play mode.
            if (Application.isPlaying)
            {
                ShowWindow(testWindowToOpen);
            }
            else
            {
                Debug.LogError("[UIManager] You are trying to test a window but the application is not running. You must run the project first.", this);
            }
                
        }

        public void SetFadeOutColorAndAlpha(Color color, float alpha)
        {
            UISprite sprite = fadeOutImageTweenAlpha.GetComponent<UISprite>();
            sprite.color = color;
            sprite.alpha = alpha;
            // Also sets the tween value, so a tween that starts later begins from this alpha.
            fadeOutImageTweenAlpha.value = alpha;
        }

        public void SetFadeInColorAndAlpha(Color color, float alpha)
        {
            UISprite sprite = fadeInImageTweenAlpha.GetComponent<UISprite>();
            sprite.color = color;
            sprite.alpha = alpha;
            fadeInImageTweenAlpha.value = alpha;
        }

        public void StartFade(bool fadeIn, float duration, float delayTime, EventDelegate.Callback callbackOnFinished, Color fadeColor)
        {
            TweenAlpha fadeTween;

            if (fadeIn)
            {
                fadeTween = fadeInImageTweenAlpha;
                // Only one fade overlay is active at a time; the other one is hidden.
                fadeOutImageTweenAlpha.gameObject.SetActive(false);
            }
            else
            {
                fadeTween = fadeOutImageTweenAlpha;
                fadeInImageTweenAlpha.gameObject.SetActive(false);
            }

            fadeTween.gameObject.SetActive(true);
            fadeTween.enabled = true;
            fadeTween.duration = duration;
            fadeTween.delay = delayTime;

            UISprite fadeSprite = fadeTween.GetComponent<UISprite>();
            // Setting the color also overwrites alpha, so the current alpha is saved and put back.
            var cachedAlpha = fadeSprite.alpha;
            fadeSprite.color = fadeColor;
            fadeSprite.alpha = cachedAlpha;

            // SetOnFinished replaces any earlier callback; a null callback clears it.
            fadeTween.SetOnFinished(callbackOnFinished);
            // Restarts from the start value, and delayTime seconds pass before it begins.
            fadeTween.ResetToBeginning();
            fadeTween.PlayForward();
        }

        /// <summary>
        /// Null callbacks are ignored. Registering the same delegate twice adds it twice.
        /// </summary>
        public void RegisterOnBackButtonCallback(System.Action callback = null)
        {
            if (callback != null)
            {
                backButtonCallbackList.Add(callback);
            }
        }

        /// <summary>
        /// Removes only the first matching entry.
        /// </summary>
        public void UnregisterOnBackButtonCallback(System.Action callback = null)
        {
            if (callback != null && backButtonCallbackList.Contains(callback))
            {
                backButtonCallbackList.Remove(callback);
            }
        }

        void Update()
        {
            // On Android the back button is reported as Escape.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (backButtonCallbackList.Count > 0)
                {
                    // The callback is not removed; it must unregister itself to pop.
                    backButtonCallbackList[backButtonCallbackList.Count - 1]();
                }
            }
        }

    }
}
