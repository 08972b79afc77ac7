/*
 * Checks the UI manager's window handling, its screen fades, its back-button callbacks and the
 * fade that follows a scene load. Each test builds a UI root, loads it, and then drives the
 * manager through its public calls while advancing simulated time.
 */
using Host;
using Ui;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class UIManagerTests : EngineTest
    {
        [Fact]
        public void PrefabWindowIsMadeOnFirstShowAndReusedAfter()
        {
            // A prefab window with a child container; the window component is given that container
            // through its field.
            GameObject prefab = Engine.CreatePrefab("SaveConflictPrefab");
            var container = new GameObject("Container");
            container.transform.SetParent(prefab.transform, false);
            Scenes.Add<UISaveConflictWindow>(prefab, "containerSaveConflict", container);
            UIManager manager = Scenes.UiRoot();
            // The manager's list pairs a window id with its prefab, the same way the inspector
            // data would.
            Engine.SetField(manager, "listOfWindowsAsPrefabs", new[] { Scenes.Data(typeof(UIManager), "InspectorWindowData",
                "id", UIEnumIdentifier.UISaveConflictWindow, "theWindowObject", prefab) });
            Load();

            UIBaseWindow first = manager.ShowWindow(UIEnumIdentifier.UISaveConflictWindow);
            // Closing deactivates the window and sets its panel alpha to 0 rather than destroying
            // it.
            manager.CloseWindow(UIEnumIdentifier.UISaveConflictWindow);
            Assert.False(first.gameObject.activeSelf);
            Assert.Equal(0f, first.Panel.alpha);
            UIBaseWindow second = manager.ShowWindow(UIEnumIdentifier.UISaveConflictWindow);

            Assert.Same(first, second);
            Assert.True(second.gameObject.activeInHierarchy);
            Assert.Equal(1f, second.Panel.alpha);
            Assert.Same(manager.transform, second.transform.parent);
            // Only one window exists after two shows, so the second show reused the instance made
            // by the first.
            Assert.Single(Object.FindObjectsOfType<UISaveConflictWindow>());
            // The container is read from the instance, so the window holds its own copy and not
            // the prefab's.
            Assert.Same(second.transform, ((GameObject)Engine.GetField(second, "containerSaveConflict")).transform.parent);
            // An id missing from the list gives null and logs an error rather than throwing.
            Assert.Null(manager.ShowWindow(UIEnumIdentifier.UIDebugWindow));
            Assert.Contains(Engine.Logs, l => l.StartsWith("Error: [UIManager] The game is trying to open a window"));
        }

        [Fact]
        public void FadeRunsAfterItsDelayFinishesAndCallsBack()
        {
            UIManager manager = Scenes.UiRoot();
            Load();
            int finished = 0;

            // The arguments read as fade in, 0.5 s long after a 0.25 s delay, with a callback and
            // a colour.
            manager.StartFade(true, 0.5f, 0.25f, () => finished++, Color.red);
            var fadeIn = GameObject.Find("FadeIn").GetComponent<UISprite>();
            Engine.RunSeconds(0.7f);
            Assert.Equal(0, finished);
            // At 0.7 s the fade is 0.45 s into its 0.5 s, about 0.9, so its callback has not run
            // yet.
            Assert.InRange(fadeIn.alpha, 0.8f, 0.99f);
            Engine.RunSeconds(0.1f);

            // By 0.8 s the 0.75 s total has passed, so the callback has run exactly once and the
            // fade is fully opaque.
            Assert.Equal(1, finished);
            Assert.Equal(1f, fadeIn.alpha);
            Assert.Equal(Color.red.r, fadeIn.color.r);
            // A fade in makes only the FadeIn sprite, never a FadeOut one.
            Assert.Null(GameObject.Find("FadeOut"));
        }

        [Fact]
        public void BackButtonCallsOnlyTheLastRegisteredCallback()
        {
            UIManager manager = Scenes.UiRoot();
            Load();
            string called = "";
            System.Action first = () => called += "1";
            System.Action second = () => called += "2";
            manager.RegisterOnBackButtonCallback(first);
            manager.RegisterOnBackButtonCallback(second);
            // Registering null must change nothing, so the next Escape still reaches the second
            // callback.
            manager.RegisterOnBackButtonCallback(null);

            Engine.PressKeys(KeyCode.Escape);
            // Two frames let the manager see the key and run the callback.
            Engine.RunFrames(2);
            manager.UnregisterOnBackButtonCallback(second);
            Engine.PressKeys(KeyCode.Escape);
            Engine.RunFrames(2);
            manager.UnregisterOnBackButtonCallback(first);
            Engine.PressKeys(KeyCode.Escape);
            Engine.RunFrames(2);

            // Only the last registered callback runs on each press: "2", then "1" once the second
            // is removed, then nothing once both are removed.
            Assert.Equal("21", called);
        }

        [Fact]
        public void SceneLoadedInTheBackgroundFadesOutOfTheLoadColor()
        {
            Engine.SceneBuilder = Scenes.Build;
            Scenes.Add<LoadingSceneManager>(Scenes.Make("LoadingSceneManager"));
            Load();

            LoadingSceneManager.Instance.LoadScene("Menu");
            // Loading counts as started as soon as LoadScene returns.
            Assert.True(LoadingSceneManager.Instance.IsLoading());
            Engine.RunSeconds(1.1f);

            Assert.False(LoadingSceneManager.Instance.IsLoading());
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            // After the load the fade-out flag is cleared, yet the FadeOut sprite starts fully
            // opaque.
            Assert.False(UIManager.startFadeOutOnStart);
            var fadeOut = GameObject.Find("FadeOut").GetComponent<UISprite>();
            Assert.Equal(1f, fadeOut.alpha);
            Engine.RunSeconds(1.1f);
            // Within another 1.1 s the sprite fades to fully clear.
            Assert.Equal(0f, fadeOut.alpha);
        }
    }
}
