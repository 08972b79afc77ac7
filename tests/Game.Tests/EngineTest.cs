using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts on a clean engine with its own save folder.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            Engine.Reset();
            Scenes.ActivateRoots();
            Engine.SceneBuilder = null;
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            // A game static that the engine's reset does not reach, back to its default.
            PauseManager.virtualStickActivationStatus = true;
        }

        /// <summary>Activates the objects made so far, as a scene load does, and runs the first frame.</summary>
        protected static void Load()
        {
            Scenes.ActivateRoots();
            Engine.RunFrame();
        }

        /// <summary>The named object, which must be shown, and its component.</summary>
        protected static T Find<T>(string name)
        {
            GameObject go = GameObject.Find(name);
            Assert.True(go != null, name + " is not shown");
            return go.GetComponent<T>();
        }

        protected static bool Shown(string name)
        {
            return GameObject.Find(name) != null;
        }

        /// <summary>Taps the named objects in turn through the UI camera, a frame after each, as the host's click does.</summary>
        protected static void Tap(params string[] names)
        {
            foreach (string name in names)
            {
                UICamera.Tap(GameObject.Find(name));
                Engine.RunFrame();
            }
        }

        public void Dispose()
        {
            Engine.Reset();
            Directory.Delete(dataPath, true);
        }
    }
}
