// The scenes of the start, built the way the engine loads a scene file: objects made inactive, their
// serialized fields filled, then the roots activated in order, so every Awake finds its fields in place.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EventsSystem;
using KiPowers;
using Ui;
using UnityEngine;
using UnityEngine.AI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The scene Program.Main loads when no scene name is given on the command line. It has to
        /// be a key of builders; otherwise Build logs the missing-scene error and makes nothing.
        /// </summary>
        public const string StartScene = "Boot";

        /// <summary>
        /// Maps every scene name that SceneManager.LoadScene can reach to its builder. Build
        /// matches names exactly, case included. The level's builder also runs the fight, the HUD
        /// and the other builders from inside it.
        /// </summary>
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
        {
            { "Boot", BuildBoot },
            { "Menu", BuildMenu },
            { "Level_A_AkoCastle", BuildLevel },
        };

        /// <summary>
        /// Roots made by Make with no parent since the last ActivateRoots, in the order they were
        /// made; each stays inactive while it is listed. Every builder shares this list, so
        /// ActivateRoots turns on together everything made before it was called.
        /// </summary>
        private static readonly List<GameObject> roots = new List<GameObject>();

        /// <summary>
        /// Program.Run sets Engine.SceneBuilder to this method, so each LoadScene ends up here with
        /// the scene's name.
        /// </summary>
        public static void Build(string name)
        {
            Action build;
            // An unknown name makes nothing and leaves roots untouched, so the scene stays empty
            // and the log reads as it does for a scene left out of the build.
            if (!builders.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            // The builder only makes inactive roots and children and fills their fields. Nothing
            // in the new scene is active until the next line, so within a builder only the order
            // in which roots are made matters to the game's Awake calls.
            build();
            // Activation happens after the whole builder has run. Every root's fields, and every
            // other root it points at, are therefore in place before the first of them wakes.
            ActivateRoots();
            // This is printed after activation, so it follows any log lines written by the roots'
            // Awake and OnEnable.
            Console.WriteLine("[host] scene " + name + " loaded");
        }

        // ---- building blocks, for the scenes and the tests ----

        /// <summary>Activates, in the order they were made, the roots made since the last call.</summary>
        public static void ActivateRoots()
        {
            // The list is copied and cleared before anything is activated. A root made with Make
            // during an activation then lands in the empty list and waits for the next call,
            // instead of changing the list being walked.
            GameObject[] made = roots.ToArray();
            roots.Clear();
            // Roots are activated in the order they were made. A root's Awake can therefore rely
            // on roots made before it being live already, but not on roots made after it.
            foreach (GameObject root in made) root.SetActive(true);
        }

        /// <summary>Makes an object at a local position: a root stays inactive until ActivateRoots, a child joins its parent.</summary>
        public static GameObject Make(string name, Vector3 position, Transform parent = null)
        {
            var go = new GameObject(name);
            // Only roots are held back. A child joins a parent that is either inactive or already
            // live and takes that parent's state, so it is never listed.
            if (parent == null)
            {
                // Deactivation comes before any component is added. The components a builder adds
                // later are therefore not woken until ActivateRoots.
                go.SetActive(false);
                roots.Add(go);
            }
            else
            {
                // Passing false for worldPositionStays keeps the position local, so the
                // localPosition set next is relative to the parent. For example,
                // Make("PlayerHead", (0, 1.8, 0), player) puts the head 1.8 above the player,
                // wherever the player stands.
                go.transform.SetParent(parent, false);
            }
            // For a root, the local position is also its world position.
            go.transform.localPosition = position;
            return go;
        }

        /// <summary>
        /// An inactive root at the origin, listed for the next ActivateRoots.
        /// </summary>
        public static GameObject Make(string name) { return Make(name, Vector3.zero); }

        /// <summary>Adds a component and fills its serialized fields: name, value, name, value...</summary>
        public static T Add<T>(GameObject go, params object[] fields) where T : Component
        {
            // On an inactive object, AddComponent holds off Awake. The fields filled below are
            // therefore in place when the root is activated.
            var component = go.AddComponent<T>();
            // Fields come in pairs, so the count must be even: an odd count reads past the end and
            // throws, and a name that isn't a string fails the cast. For example,
            // Add<TimerGameAction>(wait, "seconds", 2f) runs once and sets seconds to 2.
            for (int i = 0; i < fields.Length; i += 2) Engine.SetField(component, (string)fields[i], fields[i + 1]);
            return component;
        }

        /// <summary>
        /// A trigger box (true) reports overlaps, as the composer's and the pressure plate's do. A
        /// solid box (false) is used for characters, buttons and the gate. The centre is left at
        /// its default.
        /// </summary>
        public static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
        {
            var box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }

        /// <summary>A value of a serializable type declared inside another, with its fields: name, value...</summary>
        public static object Data(Type declaring, string nested, params object[] fields)
        {
            // With both binding flags, GetNestedType also finds private nested types. A wrong name
            // gives null and CreateInstance then throws, and the nested type needs a parameterless
            // constructor. Fields are the same name-value pairs as in Add; for example,
            // Data(typeof(UICutsceneWindow), "Frame", ...) builds one cutscene frame.
            object data = Activator.CreateInstance(declaring.GetNestedType(nested, BindingFlags.Public | BindingFlags.NonPublic));
            for (int i = 0; i < fields.Length; i += 2) Engine.SetField(data, (string)fields[i], fields[i + 1]);
            return data;
        }

        /// <summary>A button that calls the target's method when tapped, as a prefab wires it.</summary>
        public static UIButton Button(string name, Transform parent, MonoBehaviour target, string method)
        {
            // The button is always a child of parent, never a root. Its delegate holds the target
            // and a method name, the way a prefab's wiring does, so the name has to match a method
            // of target.
            var button = Make(name, Vector3.zero, parent).AddComponent<UIButton>();
            button.onClick.Add(new EventDelegate(target, method));
            return button;
        }

        public static T Widget<T>(string name, Transform parent) where T : Component
        {
            // A bare child component with nothing filled in. It is used for widgets that exist
            // only to be referenced by another component's field.
            return Make(name, Vector3.zero, parent).AddComponent<T>();
        }

        /// <summary>The UI root: the UI camera, the two fade overlays, and the UIManager with the windows
        /// made under it by the given builder, registered as on its hierarchy.</summary>
        public static UIManager UiRoot(params Func<Transform, object[]>[] windows)
        {
            // The UI root is a root, so it stays inactive until ActivateRoots. The camera, the
            // overlays and every window built below are its children and wake with it.
            GameObject root = Make("UI Root");
            GameObject cameraObject = Make("UICamera", Vector3.zero, root.transform);
            // The camera is orthographic and carries the UICamera component on the same object.
            // UIManager later receives this Camera through its uiCamera field.
            cameraObject.AddComponent<Camera>().orthographic = true;
            cameraObject.AddComponent<UICamera>();
            var fadeIn = Widget<UISprite>("FadeIn", root.transform).gameObject.AddComponent<TweenAlpha>();
            var fadeOut = Widget<UISprite>("FadeOut", root.transform).gameObject.AddComponent<TweenAlpha>();
            // fadeIn runs alpha from 0 to 1 and fadeOut from 1 to 0. Both tweens are disabled and
            // their objects hidden just below, so nothing fades when the root is activated.
            Engine.SetField(fadeIn, "from", 0f);
            Engine.SetField(fadeIn, "to", 1f);
            Engine.SetField(fadeOut, "from", 1f);
            Engine.SetField(fadeOut, "to", 0f);
            fadeIn.enabled = fadeOut.enabled = false;
            fadeIn.gameObject.SetActive(false);
            fadeOut.gameObject.SetActive(false);
            // Each window builder runs now with the root as parent and returns its name-value
            // pairs. The manager is added only after every window exists, so the list it receives
            // is complete.
            var entries = new List<object>();
            foreach (var window in windows) entries.Add(window(root.transform));
            // UIManager is added to the root itself, last of its components, after all children
            // are in place.
            var manager = root.AddComponent<UIManager>();
            Engine.SetField(manager, "uiCamera", cameraObject.GetComponent<Camera>());
            Engine.SetField(manager, "fadeInImageTweenAlpha", fadeIn);
            Engine.SetField(manager, "fadeOutImageTweenAlpha", fadeOut);
            // Each pair list becomes one InspectorWindowData, and the array keeps the order the
            // windows were passed in. For example, the menu's four windows give an array of four
            // entries with the options window first.
            Engine.SetField(manager, "listOfWindowsOnHierarchy", entries.Select(e => Data(typeof(UIManager), "InspectorWindowData", (object[])e)).ToArray());
            return manager;
        }

        private static Func<Transform, object[]> Window(UIEnumIdentifier id, Func<Transform, GameObject> build)
        {
            // The build is deferred: the window object is made only when UiRoot calls this with
            // its root. The pairs fill InspectorWindowData's id and theWindowObject fields.
            return parent => new object[] { "id", id, "theWindowObject", build(parent) };
        }

        public static GameAction Step<T>(string name, params object[] fields) where T : Component
        {
            // Each step is a root of its own, so it is activated along with the scene's other
            // roots and can be referenced by a button or a chain.
            GameObject go = Make(name);
            Add<T>(go, fields);
            // The only component added is T. GetComponent<GameAction> therefore returns that T
            // when T is a GameAction, and null otherwise.
            return go.GetComponent<GameAction>();
        }

        /// <summary>A root made for the scene being built, by name.</summary>
        public static GameObject Root(string name)
        {
            // Only roots not yet activated are searched, because ActivateRoots clears the list.
            // First throws when no such root exists, and when two roots share a name it returns
            // the older one.
            return roots.First(r => r.name == name);
        }

        /// <summary>
        /// Puts the steps under the composer as its chain: its first child, a bare GameAction, starts the
        /// first step, each step's end starts the next, and the last one's end is the chain's.
        /// </summary>
        public static void Chain(GameObject composer, params GameAction[] steps)
        {
            // The chain object is a child of the composer, named after it; for example,
            // "GateComposer" gets "GateComposerSteps".
            GameAction chain = Make(composer.name + "Steps", Vector3.zero, composer.transform).AddComponent<GameAction>();
            // At least one step is needed: with none, activating the chain reads steps[0] and
            // throws.
            chain.OnActivate += a => steps[0].Activate();
            for (int i = 0; i < steps.Length; i++)
            {
                // next is declared inside the loop, so each closure keeps its own step. With three
                // steps, step 0's end starts step 1, step 1's end starts step 2, and step 2's end
                // calls chain.Done.
                GameAction next = i + 1 < steps.Length ? steps[i + 1] : null;
                steps[i].OnDone += a => { if (next != null) next.Activate(); else chain.Done(); };
            }
        }

        // ---- the boot ----

        /// <summary>
        /// The boot: the managers that live from here on, and the downloader that asks for the
        /// expansion file when it is missing, else goes on to the menu.
        /// </summary>
        private static void BuildBoot()
        {
            // The boot's version controller is the one that sets useExpansionFiles to true; the
            // level's version controller leaves it out.
            Add<VersionController>(Make("VersionController"), "bundleVersion", "1.0.0", "bundleIdentifier", "com.example.game", "useExpansionFiles", true, "date", "2026-12-13");
            Add<AnalyticsManager>(Make("AnalyticsManager"));
            Add<InternetConnectionManager>(Make("InternetConnectionManager"));
            Add<LoadingSceneManager>(Make("LoadingSceneManager"));
            // EasyTouch is made as its own root at boot, before the UI root.
            Add<EasyTouch>(Make("EasyTouch"));
            // UiRoot makes its root here, between the managers and the downloader, with only the
            // pre-download window registered.
            UiRoot(Window(UIEnumIdentifier.UIPreObbDownloaderWindow, PreObbDownloaderWindow));
            // The downloader is made last, so its root is activated after the UI root and every
            // manager above, and its Awake finds all of them live.
            Add<BushidoObbDownloader>(Make("ObbDownloader"));
        }

        private static GameObject PreObbDownloaderWindow(Transform parent)
        {
            GameObject go = Make("UIPreObbDownloaderWindow", Vector3.zero, parent);
            var window = go.AddComponent<UIPreObbDownloaderWindow>();
            // Three subpanels, each a UIPanel child of the window, are handed to the window by
            // field name just below.
            var popup = Widget<UIPanel>("PopupMessage", go.transform);
            var noInternet = Widget<UIPanel>("NoInternetConnection", go.transform);
            var wantToDownload = Widget<UIPanel>("WantToDownload", go.transform);
            Engine.SetField(window, "subpanelPopupMessage", popup);
            // The popup label sits inside the popup panel, so hiding that panel hides the label
            // with it.
            Engine.SetField(window, "labelPopupMessage", Widget<UILabel>("PopupMessageLabel", popup.transform));
            Engine.SetField(window, "subpanelNoInternetConnection", noInternet);
            Engine.SetField(window, "subpanelWantToDownload", wantToDownload);
            // The retry button sits in the no-connection panel, and the yes and no buttons sit in
            // the download question. Hiding a panel therefore hides its buttons too.
            Button("Retry", noInternet.transform, window, "InternetConnectionRetryClicked");
            Button("Yes", wantToDownload.transform, window, "DownloadYesClicked");
            Button("No", wantToDownload.transform, window, "DownloadNoClicked");
            return go;
        }

        // ---- the menu ----

        /// <summary>
        /// The menu: the UIManager with the options, credits, save conflict and cutscene windows, the
        /// menu controller with its options button, the persistence manager, the sign-in service, and
        /// the menu's widgets.
        /// </summary>
        private static void BuildMenu()
        {
            // The menu's first root, so it is activated before the UI root and the other managers.
            Add<FacebookIntegrationManager>(Make("FacebookIntegrationManager"));
            // Four windows are registered, in this order: options, credits, save conflict,
            // cutscene.
            UIManager manager = UiRoot(Window(UIEnumIdentifier.UIOptionsWindow, OptionsWindow),
                Window(UIEnumIdentifier.UICreditsWindow, CreditsWindow),
                Window(UIEnumIdentifier.UISaveConflictWindow, SaveConflictWindow),
                Window(UIEnumIdentifier.UICutsceneWindow, CutsceneWindow));
            Add<PersistenceManager>(Make("PersistenceManager"));
            // The MenuController root is made while the arguments are evaluated, before the
            // button. The button itself is a child of the UI root and calls that controller's
            // ButtonOptionsOnClick.
            Button("OptionsButton", manager.transform, Add<MenuController>(Make("MenuController")), "ButtonOptionsOnClick");
            // Two FPS displays, each a UILabel child of the UI root with its counter component on
            // the same object.
            Add<UIHudFps>(Widget<UILabel>("FpsLabel", manager.transform).gameObject);
            Add<HUDFPS_Bushido>(Widget<UILabel>("FpsCounter", manager.transform).gameObject);
            // The tutorial board is a sprite under the UI root with two labels and its own
            // controller. Its button, a child of the board, calls the controller's clicked method.
            GameObject board = Widget<UISprite>("TutorialBoard", manager.transform).gameObject;
            Widget<UILabel>("Title", board.transform);
            Widget<UILabel>("Text", board.transform);
            Button("TutorialBoardButton", board.transform, Add<TutorialBoardController>(board), "clicked");
            GameObject map = Make("WorldMap", Vector3.zero, manager.transform);
            var scroll = map.AddComponent<UIScrollView>();
            GameObject mapTexture = Widget<UITexture>("MapTexture", map.transform).gameObject;
            // The pinch component gets the texture's transform as the map to scale, limited to
            // between 0.5 and 2 on each axis and starting at 1. The scroll view, a drag view added
            // inline and a debug label all sit on the same map object.
            Add<MapPinchComponent>(map, "map", mapTexture.transform, "scrollView", scroll, "dragScrollView", map.AddComponent<UIDragScrollView>(), "minScale", new Vector2(0.5f, 0.5f),
                "maxScale", new Vector2(2f, 2f), "currentScale", Vector2.one, "debug", Widget<UILabel>("MapDebug", map.transform));
            // A 1 by 1 texture named MapBlend, given to the component on the map texture.
            Add<TempBlendTeste>(mapTexture, "tex", new Texture2D(1, 1) { name = "MapBlend" });
        }

        private static GameObject OptionsWindow(Transform parent)
        {
            GameObject go = Make("UIOptionsWindow", Vector3.zero, parent);
            var window = go.AddComponent<UIOptionsWindow>();
            Transform t = go.transform;
            GameObject general = Make("GeneralOptions", Vector3.zero, t);
            GameObject social = Make("SocialMediaIcons", Vector3.zero, t);
            GameObject cutscenes = Make("Cutscenes", Vector3.zero, t);
            GameObject credits = Make("Credits", Vector3.zero, t);
            GameObject dataLoss = Make("DataLossNotification", Vector3.zero, t);
            GameObject privacy = Make("Privacy", Vector3.zero, t);
            // The cutscene, credits, data-loss and privacy containers start hidden. Only the
            // general options and the social icons are active under the window.
            foreach (GameObject hidden in new[] { cutscenes, credits, dataLoss, privacy }) hidden.SetActive(false);
            UIButton closeCutscenes = Button("CloseCutscenes", t, window, "ButtonCloseCutscenesWindowOnClick");
            UIButton closeCredits = Button("CloseCredits", t, window, "ButtonCloseCreditsOnClick");
            // Both close buttons start hidden, like the cutscene and credits containers they
            // close.
            closeCutscenes.gameObject.SetActive(false);
            closeCredits.gameObject.SetActive(false);
            // The list's entry of the intro, as a prefab wires it: it opens the cutscene window on the intro.
            Make("WatchIntro", Vector3.zero, cutscenes.transform).AddComponent<UIButton>().onClick.Add(new EventDelegate(() =>
                ((UICutsceneWindow)UIManager.Instance.ShowWindow(UIEnumIdentifier.UICutsceneWindow)).StartCutscene(CutsceneManager.CutsceneEnum.Intro, false, false)));
            // The title label is a direct child of the window.
            Engine.SetField(window, "optionsDynamicLabel", Widget<UILabel>("Title", t));
            var facebookLabel = Widget<UILabel>("FacebookLabel", general.transform);
            // The connection label gets its starting text here, before activation.
            facebookLabel.text = "Connect with Facebook";
            Engine.SetField(window, "facebookConnectionDynamicLabel", facebookLabel);
            Engine.SetField(window, "generalOptionsContainer", general);
            Engine.SetField(window, "socialMediaIconsContainer", social);
            Engine.SetField(window, "cutsceneContainer", cutscenes);
            Engine.SetField(window, "creditsContainer", credits);
            Engine.SetField(window, "containerDataLossNotification", dataLoss);
            Engine.SetField(window, "privacyContainer", privacy);
            Engine.SetField(window, "closeCutscenesWindowButton", closeCutscenes);
            Engine.SetField(window, "closeCreditsWindowButton", closeCredits);
            // Each line makes a button under the window or one of its containers, wires it to the
            // window by method name, and stores it in the named field.
            Engine.SetField(window, "closeOptionsWindowsButton", Button("Close", t, window, "ButtonCloseOptionsWindowOnClick"));
            Engine.SetField(window, "watchCutscenesButton", Button("WatchCutscenes", general.transform, window, "ButtonWatchCutscenesOnClick"));
            Engine.SetField(window, "openCreditsButton", Button("OpenCredits", general.transform, window, "ButtonOpenCreditsOnClick"));
            Engine.SetField(window, "facebookConnectionButton", Button("FacebookConnection", general.transform, window, "ButtonFacebookConnectionOnClick"));
            Engine.SetField(window, "newGameButton", Button("NewGame", general.transform, window, "ButtonNewGameOnClick"));
            // Confirm and cancel sit in the data-loss container, so they stay hidden while that
            // container is hidden.
            Engine.SetField(window, "confirmNewGameButton", Button("ConfirmNewGame", dataLoss.transform, window, "ButtonNewGameConfirmation"));
            Engine.SetField(window, "cancelNewGameButton", Button("CancelNewGame", dataLoss.transform, window, "ButtonNewGameCancelOnClick"));
            Engine.SetField(window, "privacyPolicyButton", Button("PrivacyPolicy", general.transform, window, "ButtonGoToPrivacyPolicyPageOnClick"));
            // The three page buttons are children of the social icons container.
            Engine.SetField(window, "facebookIconButton", Button("FacebookPage", social.transform, window, "ButtonFacebookPageOnClick"));
            Engine.SetField(window, "twitterIconButton", Button("TwitterPage", social.transform, window, "ButtonTwitterPageOnClick"));
            Engine.SetField(window, "youtubeIconButton", Button("YoutubeChannel", social.transform, window, "ButtonYoutubeChannelOnClick"));
            return go;
        }

        private static GameObject CreditsWindow(Transform parent)
        {
            GameObject go = Make("UICreditsWindow", Vector3.zero, parent);
            // The content widget is made first, so Add can take it and the text label inside it as
            // field values.
            var content = Widget<UIWidget>("CreditsContent", go.transform);
            // Fields: the content and its text label, a scroll end position of y 10, and a scroll
            // speed of 5.
            Add<UICreditsWindow>(go, "containerContent", content, "labelCreditsText", Widget<UILabel>("CreditsText", content.transform),
                "scrollEndPosition", new Vector3(0f, 10f, 0f), "scrollSpeed", 5f);
            return go;
        }

        private static GameObject SaveConflictWindow(Transform parent)
        {
            GameObject go = Make("UISaveConflictWindow", Vector3.zero, parent);
            var window = go.AddComponent<UISaveConflictWindow>();
            GameObject conflict = Make("SaveConflict", Vector3.zero, go.transform);
            GameObject warning = Make("SaveReplacementWarning", Vector3.zero, go.transform);
            GameObject newer = Make("NewerConflict", Vector3.zero, go.transform);
            // Only the conflict container starts active; the replacement warning and the
            // newer-save container start hidden.
            warning.SetActive(false);
            newer.SetActive(false);
            Engine.SetField(window, "containerSaveConflict", conflict);
            Engine.SetField(window, "containerSaveReplacementWarning", warning);
            Engine.SetField(window, "containerNewerConflict", newer);
            // Twelve labels, one for each side and item. The field name is the side plus the item,
            // so "local" and "SaveDate" give localSaveDate, and the window's field names have to
            // follow that pattern. All twelve sit in the conflict container.
            foreach (string side in new[] { "local", "cloud" })
            {
                foreach (string label in new[] { "NewerText", "SaveDate", "SavePlayedTime", "SaveProgress", "SaveCharLevel", "SaveMonAmount" })
                {
                    Engine.SetField(window, side + label, Widget<UILabel>(side + label, conflict.transform));
                }
            }
            // The warning's two labels live inside the warning container.
            Engine.SetField(window, "lblOriginText", Widget<UILabel>("OriginText", warning.transform));
            Engine.SetField(window, "lblReplacementText", Widget<UILabel>("ReplacementText", warning.transform));
            // Keep local and keep cloud are in the conflict container, and confirm and cancel are
            // in the warning. None of these four is stored in a field.
            Button("KeepLocal", conflict.transform, window, "ButtonKeepLocalSavedDataOnClick");
            Button("KeepCloud", conflict.transform, window, "ButtonKeepCloudSavedDataOnClick");
            Button("ConfirmReplacement", warning.transform, window, "ButtonConfirmReplacementOnClick");
            Button("CancelReplacement", warning.transform, window, "ButtonCancelReplacementOnClick");
            // Only the close-and-update button is kept in a field, and it sits in the newer-save
            // container.
            Engine.SetField(window, "closeAndUpdateButton", Button("CloseAndUpdate", newer.transform, window, "ButtonCloseAndUpdateOnClick"));
            return go;
        }

        /// <summary>The cutscene window with the intro: a nightmare cutscene of two frames.</summary>
        public static GameObject CutsceneWindow(Transform parent)
        {
            GameObject go = Make("UICutsceneWindow", Vector3.zero, parent);
            // The intro's music, a blank placeholder: art and sound are not shipped.
            Engine.AddResource("Music/intro_theme", new AudioClip { name = "intro_theme" });
            // The AudioSource goes on the window object before the window component is added.
            go.AddComponent<AudioSource>();
            var window = go.AddComponent<UICutsceneWindow>();
            Transform t = go.transform;
            GameObject general = Make("GeneralCutscene", Vector3.zero, t);
            GameObject asano = Make("AsanoCutscene", Vector3.zero, t);
            // Both cutscene containers start hidden.
            general.SetActive(false);
            asano.SetActive(false);
            var generalText = Widget<UILabel>("GeneralText", general.transform);
            // The two text tweens start disabled, each with from set to 0.
            generalText.gameObject.AddComponent<TweenAlpha>().enabled = false;
            Engine.SetField(generalText.GetComponent<TweenAlpha>(), "from", 0f);
            var asanoText = Widget<UILabel>("AsanoText", asano.transform);
            asanoText.gameObject.AddComponent<TweenAlpha>().enabled = false;
            Engine.SetField(asanoText.GetComponent<TweenAlpha>(), "from", 0f);
            // The fade sits in the general container, runs from 1 to 0, and starts disabled.
            var fade = Widget<UITexture>("CutsceneFade", general.transform).gameObject.AddComponent<TweenAlpha>();
            Engine.SetField(fade, "from", 1f);
            Engine.SetField(fade, "to", 0f);
            fade.enabled = false;
            // The general image and the wall each carry a disabled TweenPosition. The window
            // receives both the tween and, through GetComponent, the texture on the same object.
            var parallax = Widget<UITexture>("GeneralImage", general.transform).gameObject.AddComponent<TweenPosition>();
            parallax.enabled = false;
            var wall = Widget<UITexture>("Wall", asano.transform).gameObject.AddComponent<TweenPosition>();
            wall.enabled = false;
            // The loading screen starts hidden, with a status child that holds the game status
            // label.
            GameObject loading = Make("LoadingScreen", Vector3.zero, t);
            loading.SetActive(false);
            GameObject status = Make("Status", Vector3.zero, loading.transform);
            GameObject skip = Make("SkipButton", Vector3.zero, t);
            // The skip object has a solid box and a button that calls SkipCutscene. The window's
            // skipButton field receives the collider, not the button.
            var skipCollider = Box(skip, Vector3.one, false);
            skip.AddComponent<UIButton>().onClick.Add(new EventDelegate(window, "SkipCutscene"));
            // A second skip, wired to OnTextSkiped, sits directly under the window.
            Button("TextSkip", t, window, "OnTextSkiped");
            // Two frames: the first holds two lines and ends at 40; the second holds one line,
            // ends at 20 and sets parallaxY.
            object frame1 = Data(typeof(UICutsceneWindow), "Frame", "imageFilename", "intro_castle", "startPosition", 0f, "endPosition", 40f,
                "texts", new[] { "The castle sleeps.", "Its lord does not." });
            object frame2 = Data(typeof(UICutsceneWindow), "Frame", "imageFilename", "intro_gate", "startPosition", 0f, "endPosition", 20f,
                "parallaxY", true, "texts", new[] { "Someone waits at the gate." });
            // A single cutscene, the intro, marked as a nightmare cutscene, with both frames in
            // order. allCutscene holds only this one.
            object intro = Data(typeof(UICutsceneWindow), "Cutscene", "id", CutsceneManager.CutsceneEnum.Intro, "isNightmareCutscene", true,
                "audioFilename", "intro_theme", "backgroundFilename", "intro_sky", "frames", new[] { frame1, frame2 });
            Engine.SetField(window, "allCutscene", new[] { intro });
            Engine.SetField(window, "containerGeneralCutscene", general);
            Engine.SetField(window, "currentGeneralImage", parallax.GetComponent<UITexture>());
            Engine.SetField(window, "backgroundImage", Widget<UITexture>("Background", t));
            Engine.SetField(window, "currentGeneralText", generalText);
            Engine.SetField(window, "cutsceneFadeTweenAlpha", fade);
            Engine.SetField(window, "parallaxTweenPositon", parallax);
            Engine.SetField(window, "containerAsanoCutscene", asano);
            Engine.SetField(window, "currentAsanoImage", Widget<UITexture>("AsanoImage", asano.transform));
            Engine.SetField(window, "currentAsanoText", asanoText);
            Engine.SetField(window, "wallTweenPosition", wall);
            Engine.SetField(window, "wallTexture", wall.GetComponent<UITexture>());
            Engine.SetField(window, "loadingScreen", loading);
            Engine.SetField(window, "statusGameObject", status);
            Engine.SetField(window, "gameStatusLabel", Widget<UILabel>("GameStatus", status.transform));
            Engine.SetField(window, "skipButton", skipCollider);
            return go;
        }

        // ---- the fight ----

        /// <summary>A character on the characters' layer, with its collider, agent and animator.</summary>
        public static GameObject MakeCharacter(string name, string tag, Vector3 position)
        {
            // The character is a root at the given position and stays inactive until
            // ActivateRoots.
            GameObject go = Make(name, position);
            go.tag = tag;
            go.layer = 9;
            // A solid 0.8 by 1.8 by 0.8 box centred on the object.
            Box(go, new Vector3(0.8f, 1.8f, 0.8f), false);
            var animator = go.AddComponent<Animator>();
            // Three animator states. Only Attack gets a second argument, and Death's last argument
            // is 2 where the other two have 1.
            animator.DefineState("Idle", null, 1f);
            animator.DefineState("Attack", "Attack", 1f);
            animator.DefineState("Death", null, 2f);
            return go;
        }

        /// <summary>A one-handed sword: its item data and wear, and its graphic.</summary>
        public static MeleeWeapon MakeSword(string name, Transform parent, float damage, float durability)
        {
            GameObject go = Make(name, Vector3.zero, parent);
            // The graphic is a child of the sword and carries a MeshRenderer with a single
            // Standard material.
            var graphic = Make(name + "Graphic", Vector3.zero, go.transform).AddComponent<WeaponGraphicController>();
            graphic.gameObject.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Standard")) };
            // Item comes before MeleeWeapon, and its data is filled through its ItemData,
            // WeaponData and AttritionData objects.
            var item = go.AddComponent<Item>();
            Engine.SetField(item.ItemData, "id", name);
            Engine.SetField(item.ItemData, "name", name);
            Engine.SetField(item.ItemData, "hasAttrition", true);
            Engine.SetField(item.WeaponData, "weaponClass", WeaponData.ClassEnum.OneHandedSwift);
            Engine.SetField(item.WeaponData, "damage", damage);
            // Current durability starts equal to durability, so a new sword is at full wear; the
            // katana, for example, starts at 40 of 40. The break point is 0.1.
            Engine.SetField(item.AttritionData, "durability", durability);
            Engine.SetField(item.AttritionData, "currentDurability", durability);
            Engine.SetField(item.AttritionData, "breakPoint", 0.1f);
            // MeleeWeapon is added last, with the graphic as the only element of graphicObjects.
            return Add<MeleeWeapon>(go, "graphicObjects", new[] { graphic });
        }

        /// <summary>A stack of a ready item, used one at a time from the HUD: its id, icon and quantity.</summary>
        public static Item MakeReadyItem(string name, Transform parent, string id, string icon, int quantity)
        {
            // The stack is a child of parent, with its Item component and nothing else.
            var item = Make(name, Vector3.zero, parent).AddComponent<Item>();
            Engine.SetField(item.ItemData, "id", id);
            Engine.SetField(item.ItemData, "name", name);
            Engine.SetField(item.ItemData, "spriteIconName", icon);
            Engine.SetField(item.ItemData, "stackable", true);
            Engine.SetField(item.ItemData, "useQuantity", true);
            // Quantity is set through the property after the fields, for example 2 for the rice
            // balls in BuildFight.
            item.ItemData.Quantity = quantity;
            return item;
        }

        /// <summary>
        /// What a fight needs: the game, combat, camera and particle managers, the player with two swords and a
        /// stack of ready items in its equipment, an enemy worth a level, the touch controls wired to the player, a composer
        /// the player walks into, and the HUD.
        /// </summary>
        private static void BuildFight()
        {
            // The managers are roots made first, so they are activated before the player and the
            // enemy.
            Add<GameManager>(Make("GameManager"));
            Add<CombatAnimationController>(Make("CombatAnimationController"));
            Add<TouchMoveListener>(Make("TouchMoveListener"));
            // The level-up effect, a blank placeholder: art is not shipped.
            Add<ParticlesController>(Make("ParticlesController"), "particles", new[] { Data(typeof(ParticlesController), "ParticleData",
                "type", ParticlesController.ParticleType.LEVELUP, "prefab", Engine.CreatePrefab("LevelUpFX"), "lifetime", 1.5f) });
            // The player stands at (0, 0, -6).
            GameObject player = MakeCharacter("Player", "Player", new Vector3(0f, 0f, -6f));
            // The player starts with 1250 mon. The head pivot is a child 1.8 above the player's
            // feet, so it follows the player.
            Add<PlayerComponent>(player, "mon", 1250, "headPivot", Make("PlayerHead", new Vector3(0f, 1.8f, 0f), player.transform).transform);
            player.AddComponent<Backpack>();
            // Both swords are children of the player: 12 damage and 40 durability, and 8 damage
            // and 30 durability.
            MeleeWeapon katana = MakeSword("Katana", player.transform, 12f, 40f);
            MeleeWeapon wakizashi = MakeSword("Wakizashi", player.transform, 8f, 30f);
            Item riceBalls = MakeReadyItem("RiceBalls", player.transform, "I_RiceBall", "GUI_item_riceball", 2);
            // Slot order matters here: two swords, an empty third slot, then the rice balls in
            // slot 3. HudSelectors gives that same 3 as firstReadyItemSlot.
            Add<EquipmentManager>(player, "startingItems", new[] { katana.GetComponent<Item>(), wakizashi.GetComponent<Item>(), null, riceBalls });
            // PlayerController is added after EquipmentManager on the same object. Its ki powers
            // holder is a child of the player.
            var playerController = Add<PlayerController>(player, "specialAttacksAndKiPowersHolder", Make("KiPowersHolder", Vector3.zero, player.transform).transform);
            player.AddComponent<SmartObjects.SmartObjectsInteractor>();
            // The camera root sits 6 behind and 2 above the player: (0, 2, -12) against (0, 0,
            // -6).
            GameObject gameCamera = Make("MainCamera", new Vector3(0f, 2f, -12f));
            gameCamera.tag = "MainCamera";
            gameCamera.AddComponent<Camera>();
            // CameraController follows the player. Its third-person target is a child at the
            // player's origin.
            Add<CameraController>(gameCamera, "followTarget", player.transform, "thirdPersonCameraTarget", Make("ThirdPersonTarget", Vector3.zero, player.transform).transform);
            // The stick listener is a root of its own; both joysticks below are wired to its
            // methods.
            var stickListener = Add<OneJoystickMoveListener>(Make("OneJoystickMoveListener"));

            // The enemy stands 1.5 units in front of the player: z -4.5 against -6.
            GameObject ronin = MakeCharacter("Ronin", "Enemy", new Vector3(0f, 0f, -4.5f));
            // Defeating it gives 25 mon and 100 experience. Its head pivot is a child 1.8 up.
            Add<EnemyComponent>(ronin, "monReward", 25, "experienceReward", 100, "headPivot", Make("RoninHead", new Vector3(0f, 1.8f, 0f), ronin.transform).transform);
            Add<AbstractCharacterController>(ronin);
            // The enemy's sword is its child, with 8 damage and 40 durability.
            MakeSword("RoninSword", ronin.transform, 8f, 40f);

            // The controls root holds the button group and both sticks, and is handed to the HUD
            // as its input canvas.
            GameObject controls = Make("VirtualControls");
            GameObject buttons = Make("VirtualButtons", Vector3.zero, controls.transform);
            // onDown is assigned a method of the player controller directly, replacing any earlier
            // handler, rather than set by name.
            Add<ETCButton>(Make("AttackButton", Vector3.zero, buttons.transform)).onDown = playerController.VirtualAttackButton;
            Add<ETCButton>(Make("DodgeButton", Vector3.zero, buttons.transform)).onDown = playerController.VirtualDodgeButton;
            Add<ETCButton>(Make("ParryButton", Vector3.zero, buttons.transform)).onDown = playerController.VirtualParryButton;
            // Each stick gets its move and move-end handlers from the same listener, left to left
            // and right to right.
            var leftStick = Add<ETCJoystick>(Make("LeftStick", Vector3.zero, controls.transform));
            leftStick.onMove = stickListener.OnLeftJoystickMove;
            leftStick.onMoveEnd = stickListener.OnLeftJoystickMoveEnd;
            var rightStick = Add<ETCJoystick>(Make("RightStick", Vector3.zero, controls.transform));
            rightStick.onMove = stickListener.OnRightJoystickMove;
            rightStick.onMoveEnd = stickListener.OnRightJoystickMoveEnd;

            // A cinematic the player walks into on the way to the gate: its one step waits two seconds.
            GameObject composer = Make("GateComposer", new Vector3(6f, 0f, -6f));
            // A 2 by 2 by 2 trigger at (6, 0, -6), six units to the player's right at the same
            // depth.
            Box(composer, new Vector3(2f, 2f, 2f), true);
            GameObject wait = Make("GateComposerWait", Vector3.zero, composer.transform);
            // The two-second timer is a child made before the composer's component is added, so it
            // already exists under the composer at that point.
            Add<TimerGameAction>(wait, "seconds", 2f);
            Add<GameActionsComposer>(composer, "activateOnTriggerEnter", true);

            // The HUD is built last and receives the controls, the two stick objects and the
            // button group.
            BuildHud(controls, leftStick.gameObject, rightStick.gameObject, buttons);
        }

        // ---- the HUD ----

        /// <summary>The layer of the UI: its camera and the prefabs copied into the HUD, so a floating
        /// text finds the UI camera for its layer.</summary>
        private const int UiLayer = 5;

        /// <summary>
        /// The HUD: the UI root with the HUD and debug windows and the item atlas the ready items take
        /// their icons from, the managers HudManager calls (statistics with the level's three
        /// challenges, world map, player sheet with the equipped ki powers, ki powers, input, offers,
        /// timed rewards), and last the HudManager, whose Awake opens the HUD.
        /// </summary>
        private static void BuildHud(GameObject controls, GameObject leftStick, GameObject rightStick, GameObject buttons)
        {
            // Eight windows are registered, the HUD window first.
            UIManager manager = UiRoot(Window(UIEnumIdentifier.UIHudWindow, HudWindow), Window(UIEnumIdentifier.UIDebugWindow, DebugWindow),
                Window(UIEnumIdentifier.UIShopWindow, ShopWindow), Window(UIEnumIdentifier.UIShopUpgradeWindow, ShopUpgradeWindow), Window(UIEnumIdentifier.UIOfferWindow, OfferWindow),
                Window(UIEnumIdentifier.UITimedRewardWindow, DailyRewardsWindow), Window(UIEnumIdentifier.UIPlayerStorageWindow, PlayerStorageWindow),
                Window(UIEnumIdentifier.UIPlayerSheetWindow, PlayerSheetWindow));
            // The UI camera is moved onto UiLayer, the same layer UiPrefab gives the HUD's
            // prefabs.
            manager.UiCamera.gameObject.layer = UiLayer;
            // This is called after UiRoot because it looks up the HUD window among the UI root's
            // children.
            PausePanel(manager.transform);
            // One atlas holding two sprite names, one of which is the rice balls' icon from
            // MakeReadyItem.
            Engine.SetField(manager, "itemAtlas", new[] { Atlas("ItemsAtlas", "GUI_inventory_none", "GUI_item_riceball") });
            // One statistics entry for the castle level, with three statistics. Only CollectItems
            // sets XpUnit (10), with a count of 3.
            object challenges = Data(typeof(StatisticsManager), "GameStateStatistics", "gameState", GameState.STATE.Level_A_AkoCastle, "statistics", new[]
            {
                new StatisticData { Name = "DefeatEnemies", Count = 1 }, new StatisticData { Name = "CollectItems", Count = 3, XpUnit = 10 }, new StatisticData { Name = "CompleteLevel", Count = 1 }
            });
            // Each manager from here on is a root of its own, activated in the order made.
            Add<StatisticsManager>(Make("StatisticsManager"), "gameStatesStatistics", new[] { challenges });
            Add<WorldMapManager>(Make("WorldMapManager"));
            Add<KiPowersManager>(Make("KiPowersManager"), "kiPowersSetup", KiPowersSetup());
            Add<PlayerSheetManager>(Make("PlayerSheetManager"), "equipedKiPowers", EquipedKiPowers());
            // InputManager takes the two stick objects, not their ETCJoystick components.
            Add<InputManager>(Make("InputManager"), "virtualJoysticks", new[] { leftStick, rightStick });
            Add<OfferManager>(Make("OfferManager"));
            Add<TimedRewardManager>(Make("TimedRewardManager"));
            Add<HudManager>(Make("HudManager"), "inputCanvas", controls, "leftJoystick", leftStick, "virtualButtons", buttons, "healthAddedFloatingColor", Color.green);
        }

        /// <summary>An atlas asset holding the named sprites.</summary>
        private static UIAtlas Atlas(string name, params string[] sprites)
        {
            // The atlas sits on an object from Engine.CreatePrefab, not from Make. It is never
            // added to roots, so ActivateRoots leaves it alone.
            var atlas = Engine.CreatePrefab(name).AddComponent<UIAtlas>();
            atlas.spriteList = new List<string>(sprites);
            return atlas;
        }

        /// <summary>A prefab on the UI layer.</summary>
        private static GameObject UiPrefab(string name)
        {
            GameObject prefab = Engine.CreatePrefab(name);
            // The layer is set on the prefab itself, so every copy of it starts on UiLayer.
            prefab.layer = UiLayer;
            return prefab;
        }

        /// <summary>Falling Leafs: a boost of attack and move speed for six seconds,
        /// for 20 ki.</summary>
        private static FallingLeafs FallingLeafsPrefab()
        {
            // kiCost, duration and both multipliers are one-element arrays: 20 ki, 6 seconds, 1.5
            // times attack speed and 1.25 times move speed. invokationTime is a plain 6. The
            // prefab comes from Engine.CreatePrefab, not from Make.
            return Add<FallingLeafs>(Engine.CreatePrefab("FallingLeafs"), "id", KiPowerBase.IdEnum.FallingLeafs, "activeSpriteName", "GUI_kipower_fallingleafs_on",
                "inactiveSpriteName", "GUI_kipower_fallingleafs_off", "kiCost", new[] { 20 }, "invokationTime", 6f, "duration", new[] { 6f },
                "attackSpeedMultiplier", new[] { 1.5f }, "moveSpeedMultiplier", new[] { 1.25f });
        }

        private static GameObject DebugWindow(Transform parent)
        {
            GameObject go = Make("UIDebugWindow", Vector3.zero, parent);
            go.AddComponent<UIDebugWindow>();
            return go;
        }

        /// <summary>The player sheet: the player's level, mon and ki, and the items equipped.</summary>
        private static GameObject PlayerSheetWindow(Transform parent)
        {
            GameObject go = Make("UIPlayerSheetWindow", Vector3.zero, parent);
            Transform t = go.transform;
            // All four labels are direct children of the window.
            Add<UIPlayerSheetWindow>(go, "levelLabel", Widget<UILabel>("SheetLevel", t), "monLabel", Widget<UILabel>("SheetMon", t), "kiLabel", Widget<UILabel>("SheetKi", t),
                "equipmentLabel", Widget<UILabel>("SheetEquipment", t));
            return go;
        }

        /// <summary>The pause menu's panel, hidden until the HUD's pause: its resume button and its virtual stick
        /// button, whose label is the HUD window's, naming the other mode.</summary>
        private static void PausePanel(Transform parent)
        {
            // The panel is a child of the UI root. The PauseManager is a separate root that holds
            // the panel in its field.
            GameObject panel = Make("PausePanel", Vector3.zero, parent);
            var pauseManager = Add<PauseManager>(Make("PauseManager"), "pausePanel", panel);
            // Both pause buttons are TapButtons with colliders and call the pause manager.
            TapButton("ResumeButton", panel.transform, pauseManager, "ButtonResumeOnClick");
            // The status label is a child of the virtual stick button; its starting text is set on
            // the next line.
            UILabel label = Widget<UILabel>("VirtualStickStatus", TapButton("VirtualStickButton", panel.transform, pauseManager, "ButtonVirtualStickOnClick").transform);
            label.text = "Enable Touch Input";
            // Passing true also searches inactive objects, and before activation every child of
            // the UI root is inactive in the hierarchy.
            Engine.SetField(parent.GetComponentInChildren<UIHudWindow>(true), "currentVirtualStickStatusLabel", label);
            // The panel is hidden only after its buttons and label are made under it.
            panel.SetActive(false);
        }

        /// <summary>The HUD window: resources, buttons, combat, strike counter, selectors, dialogues,
        /// effects and vendors.</summary>
        private static GameObject HudWindow(Transform parent)
        {
            GameObject go = Make("UIHudWindow", Vector3.zero, parent);
            var window = go.AddComponent<UIHudWindow>();
            // Each helper adds children under the window and fills its fields by name.
            HudResources(window);
            HudButtons(window);
            HudCombat(window);
            HudStrikeCounter(window);
            HudSelectors(window);
            HudDialogues(window);
            HudEffects(window);
            HudVendors(window);
            return go;
        }

        /// <summary>The resources panel that slides in while the player stands still: money, charms, the
        /// level's stars, and the "+N" popups.</summary>
        private static void HudResources(UIHudWindow window)
        {
            // The panel starts at its tween's from point, 120 above its place. Once enabled, it
            // slides to the origin in 0.3 seconds.
            var resources = Make("Resources", new Vector3(0f, 120f, 0f), window.transform).AddComponent<TweenPosition>();
            resources.from = new Vector3(0f, 120f, 0f);
            resources.to = Vector3.zero;
            resources.duration = 0.3f;
            resources.enabled = false;
            Transform t = resources.transform;
            // The money-earned popup is a prefab on UiLayer with a label, not a child of the
            // window.
            GameObject moneyEarned = UiPrefab("MoneyEarned");
            Add<UIMoneyEarnedComponent>(moneyEarned, "moneyLabel", moneyEarned.AddComponent<UILabel>());
            GameObject progress = Make("MissionProgress", Vector3.zero, t);
            Engine.SetField(window, "containerResources", resources);
            Engine.SetField(window, "labelMoney", Widget<UILabel>("MoneyLabel", t));
            Engine.SetField(window, "labelCharm", Widget<UILabel>("CharmLabel", t));
            Engine.SetField(window, "moneyEarnedContainer", Widget<UIWidget>("MoneyEarnedContainer", t));
            Engine.SetField(window, "moneyEarnedPrefab", moneyEarned);
            Engine.SetField(window, "containerProgress", progress);
            // The three star fields are filled in order, each with a hidden sprite (Star1 to
            // Star3) inside the progress container.
            string[] stars = { "firstStarReachedSprite", "secondStarReachedSprite", "thirdStarReachedSprite" };
            for (int i = 0; i < stars.Length; i++)
            {
                UISprite star = Widget<UISprite>("Star" + (i + 1), progress.transform);
                star.gameObject.SetActive(false);
                Engine.SetField(window, stars[i], star);
            }
        }

        /// <summary>A button with a collider to be tapped on.</summary>
        private static UIButton TapButton(string name, Transform parent, MonoBehaviour target, string method)
        {
            UIButton button = Button(name, parent, target, method);
            // The box goes on the button's own object, so GetComponent<Collider> on the button
            // finds it, as HudButtons relies on.
            Box(button.gameObject, Vector3.one, false);
            return button;
        }

        /// <summary>The HUD's buttons, each wired to the window's handler; the offer popup and the FPS label.</summary>
        private static void HudButtons(UIHudWindow window)
        {
            Transform t = window.transform;
            // These two are made first so that both the button and its collider can be stored
            // below.
            UIButton changeWeapon = TapButton("ChangeWeaponButton", t, window, "OnChangeWeaponButtonClick");
            UIButton exitCombat = TapButton("ExitCombatButton", t, window, "OnExitCombatButtonClicked");
            GameObject offerPopup = Make("OfferPopup", Vector3.zero, t);
            // The offer popup and the FPS label start hidden.
            offerPopup.SetActive(false);
            GameObject fps = Widget<UILabel>("HudFps", t).gameObject;
            fps.SetActive(false);
            // For these three only the collider is stored; the buttons stay wired to the window by
            // method name.
            Engine.SetField(window, "buttonPlayerSheetCollider", TapButton("PlayerBustButton", t, window, "ButtonPlayerBustOnClick").GetComponent<Collider>());
            Engine.SetField(window, "buttonPauseCollider", TapButton("HudPauseButton", t, window, "ButtonPauseOnClick").GetComponent<Collider>());
            Engine.SetField(window, "buttonHackCollider", TapButton("HackButton", t, window, "ButtonHackOnClick").GetComponent<Collider>());
            Engine.SetField(window, "buttonChangeWeapon", changeWeapon);
            Engine.SetField(window, "buttonChangeWeaponCollider", changeWeapon.GetComponent<Collider>());
            Engine.SetField(window, "buttonExiteCombat", exitCombat);
            Engine.SetField(window, "buttonExitCombatCollider", exitCombat.GetComponent<Collider>());
            // The offer popup button is a sibling of the popup, not inside it, so it stays active
            // while the popup is hidden.
            Engine.SetField(window, "buttonOfferPopup", TapButton("OfferPopupButton", t, window, "OnOfferPopupButtonClick"));
            Engine.SetField(window, "offerPopup", offerPopup);
            Engine.SetField(window, "fps", fps);
        }

        /// <summary>The combat layer: the container of the parry icons and their prefab, the block icon, the
        /// floating texts and combat sprites over a character's head, and the interaction and item icons.</summary>
        private static void HudCombat(UIHudWindow window)
        {
            Transform t = window.transform;
            // Every prefab here comes from UiPrefab and sits on UiLayer. None of them is a child
            // of the window.
            GameObject parryIcon = UiPrefab("ParryIcon");
            Box(parryIcon, Vector3.one, false);
            // The parry icon gets a collider, its sprite and two sprite names.
            Add<UIParryIcon>(parryIcon, "iconSprite", parryIcon.AddComponent<UISprite>(), "perfectSpriteName", "GUI_parry_perfect", "confirmedSpriteName", "GUI_parry_confirmed");
            // The block icon starts hidden.
            UIBlockIcon blockIcon = Widget<UISprite>("BlockIcon", t).gameObject.AddComponent<UIBlockIcon>();
            blockIcon.gameObject.SetActive(false);
            GameObject floatingText = UiPrefab("FloatingText");
            // The floating text's speeds are capped at 0.5 on X and 1 on Y.
            Add<UIHudFloatingText>(floatingText, "label", floatingText.AddComponent<UILabel>(), "maxSpeedX", 0.5f, "maxSpeedY", 1f);
            GameObject combatSprite = UiPrefab("CombatSprite");
            Add<UIHudCombatSprites>(combatSprite, "sprite", combatSprite.AddComponent<UISprite>());
            GameObject smartObjectIcon = UiPrefab("SmartObjectIcon");
            smartObjectIcon.AddComponent<UISmartObjectIcon>();
            GameObject itemIcon = UiPrefab("ItemIcon");
            Add<UI3dItemIcon>(itemIcon, "itemSprite", itemIcon.AddComponent<UISprite>());
            Engine.SetField(window, "containerCombat", Widget<UIWidget>("CombatContainer", t));
            Engine.SetField(window, "parryIconPrefab", parryIcon);
            Engine.SetField(window, "blockIcon", blockIcon);
            Engine.SetField(window, "floatingTextPrefab", floatingText);
            Engine.SetField(window, "combatSpritePrefab", combatSprite);
            Engine.SetField(window, "spriteOffset", 0.1f);
            Engine.SetField(window, "criticalSpriteName", "GUI_combat_critical");
            Engine.SetField(window, "stealthSpriteName", "GUI_combat_stealth");
            Engine.SetField(window, "containerInteractionIcons", Widget<UIWidget>("InteractionIcons", t));
            Engine.SetField(window, "container3dItemIcons", Widget<UIWidget>("ItemIcons", t));
            Engine.SetField(window, "smartObjectIconPrefab", smartObjectIcon);
            Engine.SetField(window, "ui3dItemIconPrefab", itemIcon);
        }

        /// <summary>The strike counter: two digits over a background, and a word for some counts; all
        /// hidden until the first strike, and faded out by their tweens.</summary>
        private static void HudStrikeCounter(UIHudWindow window)
        {
            GameObject counter = Make("StrikeCounter", Vector3.zero, window.transform);
            UIWidget characters = Widget<UIWidget>("StrikeCharacters", counter.transform);
            UISprite background = Widget<UISprite>("StrikeBackground", counter.transform);
            UILabel text = Widget<UILabel>("StrikeText", counter.transform);
            // Each of the three parts gets a FadeOut, which also sets its alpha to 0 at build
            // time.
            Engine.SetField(window, "strikeCounterCaracterContainer", characters);
            Engine.SetField(window, "strikeCounterBackground", background);
            Engine.SetField(window, "strikeCounterTextLabel", text);
            Engine.SetField(window, "strikeCounterCaracterContainerTweenAlpha", FadeOut(characters));
            Engine.SetField(window, "strikeCounterBackgroundTweenAlpha", FadeOut(background));
            Engine.SetField(window, "strikeCounterTextTweenAlpha", FadeOut(text));
            // Two digits 40 apart, at x -20 and 20 within the characters widget.
            Engine.SetField(window, "firstCaracter", Make("FirstCharacter", new Vector3(-20f, 0f, 0f), characters.transform).AddComponent<UISprite>());
            Engine.SetField(window, "secondCaracter", Make("SecondCharacter", new Vector3(20f, 0f, 0f), characters.transform).AddComponent<UISprite>());
            // Ten names, GUI_number_0 to GUI_number_9, so index n holds the sprite for digit n.
            Engine.SetField(window, "numberSpriteName", Enumerable.Range(0, 10).Select(n => "GUI_number_" + n).ToArray());
            // These two arrays run in parallel, three entries each: 5 pairs with Good, 10 with
            // Great and 20 with Bushido. Changing one means changing the other.
            Engine.SetField(window, "strikeCounterTextNumbers", new[] { 5, 10, 20 });
            Engine.SetField(window, "strikeCounterTexts", new[] { "Good", "Great", "Bushido" });
        }

        /// <summary>A fade of the widget from full to nothing, still until played; the widget starts hidden.</summary>
        private static TweenAlpha FadeOut(UIWidget widget)
        {
            var fade = widget.gameObject.AddComponent<TweenAlpha>();
            fade.from = 1f;
            fade.to = 0f;
            fade.duration = 0.5f;
            fade.enabled = false;
            // Alpha 0 keeps the widget invisible until it is raised, even though the tween's from
            // value is 1.
            widget.alpha = 0f;
            return fade;
        }

        /// <summary>The selectors: the ready items (slid out from their button, or always open with the
        /// virtual stick), from the equipment slot after the three weapons, and the ki powers, the
        /// equipped ones on.</summary>
        private static void HudSelectors(UIHudWindow window)
        {
            Transform t = window.transform;
            // Three containers, each a child of the window.
            GameObject readyItems = Make("ReadyItemsContainer", Vector3.zero, t);
            GameObject fixedReadyItems = Make("FixedReadyItemsContainer", Vector3.zero, t);
            GameObject kiPowers = Make("KiPowersContainer", Vector3.zero, t);
            // The ki atlas lists every "_on" sprite name, followed by every "_off" one.
            UIAtlas kiPowersAtlas = Atlas("KiPowersAtlas", KiPowerSprites("_on").Concat(KiPowerSprites("_off")).ToArray());
            Engine.SetField(window, "readyItemsContainer", readyItems);
            // The ready items slide, with no atlas and no starting icons, so they get four hidden
            // options.
            Engine.SetField(window, "readyItemsSlidableButton", Slidable("ReadyItem", readyItems.transform, false, null));
            Engine.SetField(window, "fixedReadyItemsContainer", fixedReadyItems);
            // The fixed ready items are always open, so they get no main button and no slide
            // tween.
            Engine.SetField(window, "fixedReadyItemsButton", Slidable("FixedReadyItem", fixedReadyItems.transform, true, null));
            // Slot 3 matches the rice balls' place in the player's starting equipment.
            Engine.SetField(window, "firstReadyItemSlot", 3);
            Engine.SetField(window, "kiPowersContainer", kiPowers);
            // Only the "_on" names are passed as starting icons. Their count sets how many options
            // are active, each showing its on sprite.
            Engine.SetField(window, "kipowersSlidableButton", Slidable("KiPower", kiPowers.transform, false, kiPowersAtlas, KiPowerSprites("_on")));
            Engine.SetField(window, "kipowersAtlas", kiPowersAtlas);
        }

        /// <summary>
        /// A slidable button of four options NAME0..NAME3, or one for each starting icon (an icon, a quantity and a cooldown veil each),
        /// opened by NAMEsButton unless always open; the first options start on with the given icons.
        /// </summary>
        private static UISlidableButton Slidable(string name, Transform parent, bool alwaysOpen, UIAtlas atlas, params string[] startingIcons)
        {
            GameObject go = Make(name + "s", Vector3.zero, parent);
            // The options' parent tween moves them to (0, 100, 0) in 0.2 seconds; from is left at
            // its default.
            var slide = Make(name + "Options", Vector3.zero, go.transform).AddComponent<TweenPosition>();
            slide.to = new Vector3(0f, 100f, 0f);
            slide.duration = 0.2f;
            slide.enabled = false;
            // There are always at least four options: no icons give four, and six icons give six.
            var options = new object[Math.Max(4, startingIcons.Length)];
            for (int i = 0; i < options.Length; i++)
            {
                // Option i sits at y 80 times i, so four options sit at 0, 80, 160 and 240.
                GameObject option = Make(name + i, new Vector3(0f, 80f * i, 0f), slide.transform);
                Box(option, Vector3.one, false);
                var icon = option.AddComponent<UISprite>();
                icon.atlas = atlas;
                // Options beyond the given icons get an empty sprite name and start hidden.
                icon.spriteName = i < startingIcons.Length ? startingIcons[i] : "";
                option.SetActive(i < startingIcons.Length);
                // Each option pairs its UIButton and icon with a quantity label and a cooldown
                // sprite, all on or under the option.
                options[i] = Data(typeof(UISlidableButton), "SlidableOption", "button", option.AddComponent<UIButton>(), "iconSprite", icon,
                    "quantityLabel", Widget<UILabel>(name + i + "Quantity", option.transform), "cooldownWidget", Widget<UISprite>(name + i + "Cooldown", option.transform));
            }
            UIButton main = null;
            // When always open, no main button is made and the tween passed is null, though the
            // tween's object is still made as the options' parent.
            if (!alwaysOpen)
            {
                main = Make(name + "sButton", Vector3.zero, go.transform).AddComponent<UIButton>();
                Box(main.gameObject, Vector3.one, false);
            }
            // mainButton is null when the options are always open.
            return Add<UISlidableButton>(go, "mainButton", main, "optionsSlideTween", alwaysOpen ? null : slide, "optionsAlwaysOpen", alwaysOpen, "options", options);
        }

        /// <summary>The simple dialogues' panel and prefab, and the extended dialogue box, hidden until it plays.</summary>
        private static void HudDialogues(UIHudWindow window)
        {
            Transform t = window.transform;
            GameObject extended = Make("ExtendedDialogue", Vector3.zero, t);
            // The extended dialogue box gets a collider, its text, two speaker containers and a
            // tap-to-continue icon. It is hidden after its component's fields are set.
            Box(extended, Vector3.one, false);
            Add<UIHudExtendedDialogueComponent>(extended, "dialogueTextLabel", Widget<UILabel>("ExtendedDialogueText", extended.transform),
                "leftSpeakerContainer", Make("LeftSpeaker", Vector3.zero, extended.transform), "rightSpeakerContainer", Make("RightSpeaker", Vector3.zero, extended.transform),
                "tapToContinueIcon", Widget<UISprite>("TapToContinue", extended.transform).gameObject);
            extended.SetActive(false);
            // simpleDialoguePanel receives the panel's transform, not its GameObject.
            Engine.SetField(window, "simpleDialoguePanel", Make("SimpleDialoguePanel", Vector3.zero, t).transform);
            Engine.SetField(window, "simpleDialoguePrefab", SimpleDialoguePrefab());
            Engine.SetField(window, "extendedDialogue", extended);
        }

        /// <summary>A speech bubble over its speaker: its background, tapped to skip a line, and its text.</summary>
        private static GameObject SimpleDialoguePrefab()
        {
            GameObject prefab = UiPrefab("SimpleDialogue");
            var dialogue = prefab.AddComponent<UIHudSimpleDialogueComponent>();
            UISprite bubble = Widget<UISprite>("Bubble", prefab.transform);
            Box(bubble.gameObject, Vector3.one, false);
            // The bubble's button calls the dialogue component on the prefab's root.
            bubble.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(dialogue, "OnTapToSkipToNextDialogue"));
            Engine.SetField(dialogue, "simpleDialogueBackground", bubble);
            // The bubble's offsets are the integers 20 and 12.
            Engine.SetField(dialogue, "simpleDialogueBackgroundOffsetX", 20);
            Engine.SetField(dialogue, "simpleDialogueBackgroundOffsetY", 12);
            // The text field receives the label's GameObject, not the label itself.
            Engine.SetField(dialogue, "simpleDialogueText", Widget<UILabel>("BubbleText", prefab.transform).gameObject);
            return prefab;
        }

        /// <summary>The active effects grid and the icon template its effects are copied from, the level-up
        /// notice, and the cinematic bars.</summary>
        private static void HudEffects(UIHudWindow window)
        {
            Transform t = window.transform;
            var grid = Make("ActiveEffects", Vector3.zero, t).AddComponent<UIGrid>();
            // The template is hidden and carries a UIActiveEffect wired to the grid; the window
            // receives it as the effect prefab.
            GameObject template = Make("ActiveEffectTemplate", Vector3.zero, t);
            template.SetActive(false);
            Add<UIActiveEffect>(template, "activeEffectsGrid", grid, "iconSprite", template.AddComponent<UISprite>(), "timeLeftLabel", Widget<UILabel>("TimeLeft", template.transform));
            GameObject levelUp = Make("LevelUp", Vector3.zero, t);
            // The level label is assigned before its container is hidden.
            Engine.SetField(window, "levelLabel", Widget<UILabel>("LevelLabel", levelUp.transform));
            levelUp.SetActive(false);
            GameObject bars = Make("CinematicBars", Vector3.zero, t);
            Engine.SetField(window, "uiActiveEffectsGrid", grid);
            Engine.SetField(window, "uiActiveEffectPrefab", template);
            Engine.SetField(window, "levelUpContainer", levelUp);
            // The top bar is built with side 1 and the bottom bar with side -1.
            Engine.SetField(window, "uiCinematicsBarComponent", Add<UICinematicBarComponent>(bars, "topBarTween", Bar("TopBar", bars.transform, 1f), "bottomBarTween", Bar("BottomBar", bars.transform, -1f)));
        }

        /// <summary>A letterbox bar sliding from out of the screen (above or below) onto its edge.</summary>
        private static TweenPosition Bar(string name, Transform parent, float side)
        {
            var bar = Widget<UISprite>(name, parent).gameObject.AddComponent<TweenPosition>();
            // For example, the top bar moves from y 400 to 320 and the bottom bar from -400 to
            // -320, over 0.4 seconds. The tween stays enabled.
            bar.from = new Vector3(0f, 400f * side, 0f);
            bar.to = new Vector3(0f, 320f * side, 0f);
            bar.duration = 0.4f;
            return bar;
        }

        /// <summary>The hub's vendor buttons and the timed reward.</summary>
        private static void HudVendors(UIHudWindow window)
        {
            Transform t = window.transform;
            GameObject vendors = Make("AkoVendors", Vector3.zero, t);
            // Each row holds the window's field, the object's name and the handler. The field
            // receives the button's GameObject.
            string[][] buttons =
            {
                new[] { "smithButton", "SmithButton", "OnSmithButtonClick" }, new[] { "merchantButton", "MerchantButton", "OnMerchantButtonClick" },
                new[] { "cookButton", "CookButton", "OnCookButtonClick" }, new[] { "priestButton", "PriestButton", "OnPriestButtonClick" },
                new[] { "worldMapButton", "WorldMapButton", "OnWorldMapButtonClick" }, new[] { "iapVendorButton", "IAPVendorButton", "OnIAPVendorButtonClick" },
            };
            foreach (string[] button in buttons) Engine.SetField(window, button[0], TapButton(button[1], vendors.transform, window, button[2]).gameObject);
            GameObject timedReward = Make("TimedReward", Vector3.zero, t);
            // The timed reward button is not stored in a field; its container and a warning child
            // are.
            TapButton("TimedRewardButton", timedReward.transform, window, "OnTimedRewardButtonClick");
            Engine.SetField(window, "akoVendorsContainer", vendors);
            Engine.SetField(window, "timedRewardContainer", timedReward);
            Engine.SetField(window, "timedRewardWarnning", Make("TimedRewardWarning", Vector3.zero, timedReward.transform));
        }

        // ---- the level ----

        /// <summary>
        /// The castle level: its events and saved state, the gate they open, the nightmare puzzle, the
        /// sequence steps that the start button runs, and the scene's moving props.
        /// </summary>
        private static void BuildLevel()
        {
            // This is set before any object is made, so every Awake that reads GameState sees the
            // castle level.
            GameState.state = GameState.STATE.Level_A_AkoCastle;
            // Made before BuildFight's roots, so it is activated first.
            Add<PersistenceManager>(Make("PersistenceManager"));
            BuildFight();
            Add<EventsManager>(Make("EventsManager"));
            // The level's version controller, without useExpansionFiles.
            Add<VersionController>(Make("VersionController"), "bundleVersion", "1.0.0", "bundleIdentifier", "com.example.game", "date", "2026-12-13");

            GameObject windmill = Make("Windmill", new Vector3(-8f, 0f, 12f));
            // Turns at 45 on Y, but starts disabled until the gate event enables it.
            var windmillRotation = Add<RotateObject>(windmill, "rotationSpeedY", 45f);
            windmillRotation.enabled = false;

            GameObject gate = Make("CastleGate", new Vector3(0f, 0f, 10f));
            // A solid 4 by 4 by 1 box blocks the closed gate.
            BoxCollider gateCollider = Box(gate, new Vector3(4f, 4f, 1f), false);
            GameObject gateClosed = Make("GateClosed", Vector3.zero, gate.transform);
            GameObject gateOpen = Make("GateOpen", Vector3.zero, gate.transform);
            // The open form starts hidden and the closed form shown.
            gateOpen.SetActive(false);
            GameObject gateEvents = Make("CastleGateEvents");
            // Three handlers on one object answer the same event id. They swap the closed gate for
            // the open one, disable the gate's collider and enable the windmill. The unused half
            // of each pair gets an empty array.
            Add<ActivateDeactivateObjectsEventHandler>(gateEvents, "eventId", EventIdEnum.CastleGateOpened,
                "objectsToActivate", new[] { gateOpen }, "objectsToDeactivate", new[] { gateClosed });
            Add<EnableDisableCollidersEventHandler>(gateEvents, "eventId", EventIdEnum.CastleGateOpened,
                "collidersToEnable", new Collider[0], "collidersToDisable", new Collider[] { gateCollider });
            Add<EnableDisableComponentsEventHandler>(gateEvents, "eventId", EventIdEnum.CastleGateOpened,
                "monoBehavioursToEnable", new Behaviour[] { windmillRotation }, "monoBehavioursToDisable", new Behaviour[0]);

            // The puzzle: a rock one step from its place, moved back there by a weight on the plate.
            GameObject puzzle = Make("NightmarePuzzle", new Vector3(20f, 0f, 0f));
            // The final spot is at the puzzle's origin and carries a NavMeshObstacle. The rock
            // sits one unit along X, at (1, 0, 0).
            GameObject rockFinal = Make("RockFinal", Vector3.zero, puzzle.transform);
            rockFinal.AddComponent<NavMeshObstacle>();
            GameObject rock = Make("Rock", new Vector3(1f, 0f, 0f), puzzle.transform);
            Box(rock, Vector3.one, false);
            // The rock moves along X with a speed of 2, a movementDisplacement of 1 and a
            // maxDisplacement of 3.
            var rockData = new PuzzleNightmareController.Rock
            {
                rockTransform = rock.transform, finalTransform = rockFinal.transform, movementAxis = PuzzleNightmareController.MovementAxis.X,
                speed = 2f, movementDisplacement = 1f, maxDisplacement = 3f
            };
            Add<PuzzleNightmareController>(puzzle, "rocks", new[] { rockData });
            // The plate's local (0, 0, -4) puts it at (20, 0, -4) in the world. It is a 2 by 0.5
            // by 2 trigger.
            GameObject plate = Make("PressurePlate", new Vector3(0f, 0f, -4f), puzzle.transform);
            Box(plate, new Vector3(2f, 0.5f, 2f), true);
            // The mask 1 << 8, which is 256, selects only layer 8, the boulder's layer.
            Add<PuzzlePressurePlateComponent>(plate, "movementAxis", PuzzleNightmareController.MovementAxis.X, "playForward", false, "layerMask", (LayerMask)(1 << 8));

            // The boulder sits at (14, 0, -4), 6 units left of the plate at the same depth, on
            // layer 8.
            GameObject boulder = Make("Boulder", new Vector3(14f, 0f, -4f));
            boulder.layer = 8;
            Box(boulder, Vector3.one, false);

            // Sequence steps, run by the start button: a tap moves the boulder, opens the door, starts a
            // timer and makes the puzzle solved happen; a long press saves.
            GameAction moveBoulder = Step<MoveTransformGameAction>("MoveBoulderStep", "transformToMove", boulder.transform, "target", plate.transform, "time", 1.5f);
            GameObject door = Make("Door", new Vector3(0f, 0f, 14f));
            var doorAnimator = door.AddComponent<Animator>();
            // The door's Open parameter is set as a bool to true; animHash and setType are given
            // as strings.
            GameAction openDoor = Step<SetAnimatorParameterGameAction>("OpenDoorStep", "targetAnimator", doorAnimator, "animHash", "Open", "setType", "Bool", "boolValue", true);
            GameAction timer = Step<TimerGameAction>("TimerStep", "seconds", 2f);
            GameAction save = Step<SavePersistenceGameAction>("SaveStep");
            GameObject button = Make("StartButton");
            // A press counts as a hold after 1 second.
            var startButton = Add<UICustomButton>(button, "requiredHoldTime", 1f);
            // The click listeners run in the order they were added: boulder, door, timer,
            // puzzle-solved event, then the analytics record.
            startButton.onClick.AddListener(moveBoulder.Activate);
            startButton.onClick.AddListener(openDoor.Activate);
            startButton.onClick.AddListener(timer.Activate);
            startButton.onClick.AddListener(Step<ActivateEventGameAction>("PuzzleSolvedStep", "eventId", EventIdEnum.NightmarePuzzleSolved).Activate);
            // A hold runs the save step, and a release calls EnumTest's Updarer on the button's
            // object.
            startButton.onPressNHold.AddListener(save.Activate);
            startButton.onButtonRelease.AddListener(Add<EnumTest>(button).Updarer);
            startButton.onClick.AddListener(Step<RecordAnalyticsGameAction>("RecordStartStep", "analyticsEventName", "levelStarted",
                "analyticsEventParameters", new[] { Data(typeof(RecordAnalyticsGameAction), "EventParameter", "name", "level", "value", "Level_A_AkoCastle") }).Activate);

            // The touch controls, whose spin buttons glide to their places.
            GameObject controls = Make("TouchControls");
            var spinButtons = new List<ETCButton>();
            // Anchor x is 40 plus 125 times i, giving 40, 165 and 290, each at y 60.
            for (int i = 0; i < 3; i++) spinButtons.Add(Add<ETCButton>(Make("SpinButton" + i, Vector3.zero, controls.transform), "anchorOffet", new Vector2(40f + 125f * i, 60f)));
            Add<EasyButtonAnimationController>(controls, "joystick", Make("Joystick", Vector3.zero, controls.transform).AddComponent<ETCJoystick>(),
                "pauseButton", Make("PauseButton", Vector3.zero, controls.transform).AddComponent<ETCButton>(), "spinButtons", spinButtons);

            // Props.
            GameObject cart = Make("Cart", new Vector3(5f, 0f, 0f));
            // The Rigidbody is added before ApplyForceToObject, which is given 50 on Z.
            cart.AddComponent<Rigidbody>();
            Add<ApplyForceToObject>(cart, "applyForceZ", 50f);
            GameObject torch = Make("Torch", new Vector3(2f, 1f, 8f));
            // The torch starts with one Standard material, and ReplaceShader is given
            // "Unlit/Color".
            torch.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Standard")) };
            Add<ReplaceShader>(torch, "shaderName", "Unlit/Color");
            GameObject signal = Make("ParrySignal");
            signal.AddComponent<SpriteRenderer>();
            // The three signal sprites are plain named Sprites.
            Add<SwitchParrySignalVisual>(signal, "normalParrySignal", new Sprite { name = "ParryNormal" },
                "simultaneousParrySignal", new Sprite { name = "ParrySimultaneous" }, "specialSignalSprite", new Sprite { name = "ParrySpecial" });
            GameObject guard = Make("Guard", new Vector3(6f, 0f, 6f));
            // The guard's patrol point waits 2 and matches orientation.
            Add<PatrolPoint>(guard, "waitTime", 2f, "matchOrientation", true);
            Add<PowerfullEnemyBehaviour>(guard);

            GameObject cameraTarget = Make("CameraTarget");
            // The camera target has a Rigidbody and serves as both the target and the fixed
            // reference, with distance 5 and height 2.
            cameraTarget.AddComponent<Rigidbody>();
            Add<CameraSample>(Make("SampleCamera"), "target", cameraTarget.transform, "fixedTargetReference", cameraTarget.transform, "distance", 5f, "height", 2f);
            GameObject pivot = Make("LanternPivot");
            // The pivot is a root at the origin and the lantern stands at (3, 1, 4), horizontally
            // 5 units from it (the square root of 3² + 4²).
            Add<Radius>(Make("Lantern", new Vector3(3f, 1f, 4f)), "orbit", pivot.transform);
            // These builders run last, so any roots they make are activated after everything
            // above.
            BuildTutorials();
            BuildSkillUnlock();
            BuildShop();
            BuildSteps();
            BuildPresentation();
            BuildProgress();
        }
    }
}
