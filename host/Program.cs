// The start: does the engine's part for the game under .NET. It builds the scenes the game asks for,
// runs frames and feeds input read from standard input; the game's log goes to standard output.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        /// <summary>Seconds of frames run after the end of input, before quitting.</summary>
        private const float TailSeconds = 3f;

        public static int Main(string[] args)
        {
            string dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
            if (!string.IsNullOrEmpty(dataPath)) Application.persistentDataPath = dataPath;
            string obbFolder = Environment.GetEnvironmentVariable("GAME_OBB_FOLDER");
            if (!string.IsNullOrEmpty(obbFolder)) GooglePlayObbDownloadManager.ExpansionFolder = obbFolder;
            UniAndroidPermission.GrantOnRequest = Environment.GetEnvironmentVariable("GAME_GRANT_PERMISSIONS") == "1";
            bool offline = Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1";
            return Run(args.Length > 0 ? args[0] : Scenes.StartScene, Console.In, offline);
        }

        /// <summary>
        /// Input lines: key names (KeyCode) pressed together for one frame; an empty line runs one frame;
        /// "wait SECONDS" runs frames; "axis NAME VALUE" holds an input axis; "fingers COUNT" holds that
        /// many fingers on the screen; "tap NAME" and "hold NAME SECONDS" press and release a pointer on
        /// the named object; "click NAME" taps it through the UI camera; "stick NAME X Y" holds an
        /// on-screen joystick; "swipe X Y" swipes.
        /// </summary>
        public static int Run(string scene, TextReader input, bool offline = false)
        {
            Engine.Reset();
            if (offline) Application.internetReachability = NetworkReachability.NotReachable;
            Engine.SceneBuilder = Scenes.Build;
            SceneManager.LoadScene(scene);
            Engine.RunFrame();
            string line;
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) Engine.RunFrame();
                else if (words[0] == "wait" && words.Length == 2) Engine.RunSeconds(Number(words[1]));
                else if (words[0] == "axis" && words.Length == 3) Engine.SetAxis(words[1], Number(words[2]));
                else if (words[0] == "fingers" && words.Length == 2) Engine.SetTouchCount(int.Parse(words[1]));
                else if (words[0] == "click" && words.Length >= 2) Click(line.Trim().Substring(5).Trim());
                else if (words[0] == "stick" && words.Length == 4) Stick(words[1], Number(words[2]), Number(words[3]));
                else if (words[0] == "tap" && words.Length == 2) Pointer(words[1], 0f);
                else if (words[0] == "hold" && words.Length == 3) Pointer(words[1], Number(words[2]));
                else if (words[0] == "swipe" && words.Length == 3) Swipe(Number(words[1]), Number(words[2]));
                else PressKeys(words);
            }
            if (!Engine.QuitRequested) Engine.RunSeconds(TailSeconds);
            Console.WriteLine("[host] stopped after " + Time.frameCount + " frames in scene " + SceneManager.GetActiveScene().name);
            return 0;
        }

        private static float Number(string text)
        {
            return float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static void PressKeys(string[] names)
        {
            KeyCode key;
            foreach (string unknown in names.Where(n => !Enum.TryParse(n, true, out key))) Console.WriteLine("[host] unknown key " + unknown);
            Engine.PressKeys(names.Where(n => Enum.TryParse(n, true, out key)).Select(n => (KeyCode)Enum.Parse(typeof(KeyCode), n, true)).ToArray());
            Engine.RunFrame();
        }

        /// <summary>A tap on the named object through the UI camera, then one frame.</summary>
        private static void Click(string name)
        {
            GameObject target = GameObject.Find(name);
            if (target == null) Console.WriteLine("[host] no object " + name);
            else UICamera.Tap(target);
            Engine.RunFrame();
        }

        /// <summary>A finger on the named on-screen joystick, held at X Y (0 0 lets it go), then one frame.</summary>
        private static void Stick(string name, float x, float y)
        {
            GameObject target = GameObject.Find(name);
            ETCJoystick joystick = target == null ? null : target.GetComponent<ETCJoystick>();
            if (joystick == null) Console.WriteLine("[host] no joystick " + name);
            else joystick.Drive(new Vector2(x, y));
            Engine.RunFrame();
        }

        /// <summary>The event system's part: a pointer pressed on the object, held, then released; a tap
        /// also reaches EasyTouch, with the object under the finger.</summary>
        private static void Pointer(string name, float seconds)
        {
            GameObject target = GameObject.Find(name);
            if (target == null)
            {
                Console.WriteLine("[host] no object " + name);
                return;
            }
            foreach (var handler in target.GetComponents<IPointerDownHandler>()) handler.OnPointerDown(new PointerEventData());
            Engine.RunFrame();
            Engine.RunSeconds(seconds);
            foreach (var handler in target.GetComponents<IPointerUpHandler>()) handler.OnPointerUp(new PointerEventData());
            if (seconds == 0f) EasyTouch.RaiseSimpleTap(new Gesture { pickedObject = target });
            Engine.RunFrame();
        }

        /// <summary>A finger swiped across the screen by X Y (right and up), then one frame.</summary>
        private static void Swipe(float x, float y)
        {
            var gesture = new Gesture { swipeVector = new Vector2(x, y) };
            EasyTouch.RaiseSwipe(gesture);
            EasyTouch.RaiseSwipeEnd(gesture);
            Engine.RunFrame();
        }
    }
}
