/*
 * Checks the menu windows through clicks and public calls: options, a new game, social sign-in,
 * save conflicts, credits and cutscenes. Menu builds the Menu scene with the managers that outlive
 * scene changes, Click taps a showing object through the UI camera, and Steps reads the analytics
 * events as step and description strings. The constructor clears the recorded analytics before
 * each test, so Steps holds only what that test records.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DeltaDNA;
using Host;
using Ui;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class WindowsTests : EngineTest
    {
        /// <summary>
        /// Options holds the full path under the UI root, since names such as Title and Close
        /// appear in more than one window.
        /// </summary>
        private const string Options = "UI Root/UIOptionsWindow/";
        private const string CreditsDone = "[UICreditsWindow]Credits Animation Done";
        private const string NewGameStep = "10 10) Button of New Game on MAIN MENU Clicked.";

        public WindowsTests() { DDNA.Instance.Clear(); }

        /// <summary>The Menu scene, with the managers that live from the Boot scene on, and its first frame.</summary>
        private static void Menu()
        {
            // These managers are added by hand before the scene is built, as they would be there
            // already when the Menu scene loads.
            Scenes.Add<AnalyticsManager>(Scenes.Make("AnalyticsManager"));
            Scenes.Add<LoadingSceneManager>(Scenes.Make("LoadingSceneManager"));
            Scenes.Build("Menu");
            Engine.RunFrame();
        }

        private static T Show<T>(UIEnumIdentifier id) where T : UIBaseWindow { return (T)UIManager.Instance.ShowWindow(id); }

        /// <summary>A tap through the UI camera on a showing object, then a frame, as the host's "click" does.</summary>
        private static void Click(string name)
        {
            // Checking first makes a tap on a hidden object fail the test at the tap rather than
            // at a later check.
            Assert.True(Shown(name), name + " is not showing");
            UICamera.Tap(GameObject.Find(name));
            Engine.RunFrame();
        }

        private static string Text(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }
        /// <summary>
        /// Every event read here must carry both "step" and "description" parameters, or the lookup
        /// throws.
        /// </summary>
        private static string[] Steps() { return DDNA.Instance.RecordedEvents.Select(e => e.Parameters["step"] + " " + e.Parameters["description"]).ToArray(); }

        // ---- the options window ----

        [Fact]
        public void OptionsSubViewSwapsTheTitleContainersAndCloseButtons()
        {
            // This one runs the program on a script of commands, one per line, instead of calling
            // Click.
            Program.Run("Menu", new StringReader("click OptionsButton\nclick OpenCredits\n"));
            Assert.Equal("Credits", Text(Options + "Title"));
            Assert.True(Shown(Options + "Credits") && Shown(Options + "CloseCredits"));
            // While the credits view is open the general options, the social icons and the main
            // close button are all hidden.
            Assert.False(Shown(Options + "GeneralOptions") || Shown(Options + "SocialMediaIcons") || Shown(Options + "Close"));

            Click(Options + "CloseCredits");
            Assert.Equal("Options", Text(Options + "Title"));
            Assert.True(Shown(Options + "GeneralOptions") && Shown(Options + "SocialMediaIcons") && Shown(Options + "Close"));
            Assert.False(Shown(Options + "Credits") || Shown(Options + "CloseCredits"));
        }

        [Fact]
        public void MenuOptionsCloseAndAConfirmedNewGameClearsTheSaveAndLoadsTheFirstLevel()
        {
            string save = Path.Combine(dataPath, "state.json");
            File.WriteAllText(save, "{}");
            // The scene builder is set so that the load after a new game can build the level.
            Engine.SceneBuilder = Scenes.Build;
            Menu();
            Click("OptionsButton");
            Click(Options + "Close");
            Assert.False(Shown("UIOptionsWindow"));

            Click("OptionsButton");
            Click("NewGame");
            Click("CancelNewGame");
            Assert.False(Shown("DataLossNotification"));
            // Cancelling hides the data loss warning and keeps the save file.
            Assert.True(File.Exists(save));
            Click("NewGame");
            Click("ConfirmNewGame");
            Assert.Equal(new[] { NewGameStep }, Steps());
            // Confirming records the new game step and deletes the save file before the level
            // loads.
            Assert.False(File.Exists(save));
            Engine.RunSeconds(1.1f);
            // After 1.1 s the first level is the active scene.
            Assert.Equal("Level_A_AkoCastle", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void FacebookButtonSignsInAndOut()
        {
            Menu();
            Show<UIOptionsWindow>(UIEnumIdentifier.UIOptionsWindow);

            Click("FacebookConnection");
            // The button toggles: the first click signs in and the label then offers to
            // disconnect.
            Assert.Equal("Disconnect from Facebook", Text("FacebookLabel"));

            Click("FacebookConnection");
            Assert.Equal("Connect with Facebook", Text("FacebookLabel"));
        }

        [Fact]
        public void CancelledSignInLeavesConnectAndLetsGoOfTheService()
        {
            Menu();
            Show<UIOptionsWindow>(UIEnumIdentifier.UIOptionsWindow);
            Click("FacebookConnection");
            // The label check after the sign-in test is not repeated here; this only brings the
            // button back to its signed-out state.
            Click("FacebookConnection"); // signed in and out: the label reads "Connect with Facebook"
            FacebookIntegrationManager.UserAcceptsLogin = false;
            // The static flag is restored in finally, since a failed click would otherwise leave
            // it off for the tests that follow.
            try { Click("FacebookConnection"); Engine.RunFrames(5); }
            finally { FacebookIntegrationManager.UserAcceptsLogin = true; }

            Assert.Equal("Connect with Facebook", Text("FacebookLabel"));
            // After a cancelled sign-in both sign-in callbacks are cleared from the manager.
            Assert.Null(Engine.GetField(FacebookIntegrationManager.Instance, "OnFacebookLogin"));
            Assert.Null(Engine.GetField(FacebookIntegrationManager.Instance, "OnFacebookLoginCancelled"));
        }

        // ---- the save conflict window ----

        [Fact]
        public void SaveConflictListsBothSaves()
        {
            Menu();
            var window = Show<UISaveConflictWindow>(UIEnumIdentifier.UISaveConflictWindow);
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The invariant culture pins the date and number formats for the checks; the old
            // culture is restored even if a call throws.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                window.PopulateLocalInfromations(new DateTime(2020, 3, 7, 9, 5, 0), new TimeSpan(26, 10, 0), "Chapter 2", 7, 1234567);
                window.PopulateCloudInfromations(new DateTime(2021, 12, 31, 23, 0, 0), new TimeSpan(0, 5, 59), "Chapter 1", 3, 0);
            }
            finally { CultureInfo.CurrentCulture = culture; }

            Func<string, string[]> save = side => new[] { "SaveDate", "SavePlayedTime", "SaveProgress", "SaveCharLevel", "SaveMonAmount" }.Select(l => Text(side + l)).ToArray();
            // Played time shows whole hours and minutes, so 26 hours stays 26h and 5 minutes 59
            // seconds shows 5min; money gets thousands separators.
            Assert.Equal(new[] { "March 7, 2020 9:05", "26h 10min", "Chapter 2", "7", "1,234,567" }, save("local"));
            Assert.Equal(new[] { "December 31, 2021 23:00", "0h 5min", "Chapter 1", "3", "0" }, save("cloud"));
        }

        [Fact]
        public void SaveConflictConfirmsOnlyTheChosenSave()
        {
            Menu();
            var window = Show<UISaveConflictWindow>(UIEnumIdentifier.UISaveConflictWindow);
            int local = 0, cloud = 0;
            window.OnKeepLocalSavedDataClick += () => local++;
            window.OnKeepCloudSavedDataClick += () => cloud++;

            Click("KeepLocal");
            // Keeping the local save shows the cloud save as the one to be replaced.
            Assert.Equal(new[] { "cloud", "local" }, new[] { Text("OriginText"), Text("ReplacementText") });
            Click("ConfirmReplacement");
            // Confirming raises only the event for the chosen save.
            Assert.Equal(new[] { 1, 0 }, new[] { local, cloud });
            Click("CancelReplacement");
            // Cancel hides the replacement warning.
            Assert.False(Shown("SaveReplacementWarning"));

            Click("KeepCloud");
            Assert.Equal(new[] { "local", "cloud" }, new[] { Text("OriginText"), Text("ReplacementText") });
            Click("ConfirmReplacement");
            Assert.Equal(new[] { 1, 1 }, new[] { local, cloud });
        }

        [Fact]
        public void NewerVersionConflictSwapsToCloseAndUpdate()
        {
            Menu();
            var window = Show<UISaveConflictWindow>(UIEnumIdentifier.UISaveConflictWindow);
            window.ShowNewerVersionConflict();
            // The newer version conflict hides the usual save conflict panel.
            Assert.False(Shown("SaveConflict"));

            // A click with no subscriber must not throw.
            Click("CloseAndUpdate"); // no listener yet: nothing to raise
            int updates = 0;
            window.OnCloseAndUpdateClick += () => updates++;
            Click("CloseAndUpdate");
            Assert.Equal(1, updates);
        }

        // ---- the credits window ----

        [Fact]
        public void CreditsScrollFromTheWindowToTheirEndAtTheirSpeedStopWhenClosedAndSayWhenDone()
        {
            Menu();
            // The UI root is moved so the test can show the credits follow the window's x.
            GameObject.Find("UI Root").transform.position = new Vector3(100f, 0f, 0f);
            var credits = Show<UICreditsWindow>(UIEnumIdentifier.UICreditsWindow);
            Transform content = GameObject.Find("CreditsContent").transform;

            Engine.RunSeconds(1f);
            // After 1 s the content has scrolled up 5 units.
            Assert.True((content.position - new Vector3(100f, 5f, 0f)).magnitude < 0.01f, content.position.ToString());
            credits.Close();
            Engine.RunSeconds(2f);
            // Closed, the window stops the scroll: 2 more seconds leave it where it was, and the
            // done message has not been logged.
            Assert.True((content.position - new Vector3(100f, 5f, 0f)).magnitude < 0.01f, content.position.ToString());
            Assert.DoesNotContain(CreditsDone, Engine.Logs);

            credits.Show();
            Engine.RunSeconds(3f);
            // Shown again, the scroll goes on from 5 and stops at its end, 10.
            Assert.True(content.position == new Vector3(100f, 10f, 0f), content.position.ToString());
            // The done message is logged exactly once.
            Assert.Single(Engine.Logs, CreditsDone);
        }

        // ---- the cutscene window ----

        private UICutsceneWindow cutscene;
        /// <summary>
        /// Counts OnCutsceneEnd raised by the window that Cutscene sets up; each test starts from a
        /// new instance with its count at 0.
        /// </summary>
        private int ended;

        /// <summary>Starts a cutscene on the Menu's window, shown as UIManager shows it; gives the nightmare text label.</summary>
        private UILabel Cutscene(CutsceneManager.CutsceneEnum id, bool skipFromStart, bool isLoadCutscene = false)
        {
            Menu();
            cutscene = Show<UICutsceneWindow>(UIEnumIdentifier.UICutsceneWindow);
            cutscene.OnCutsceneEnd += () => ended++;
            cutscene.StartCutscene(id, skipFromStart, isLoadCutscene);
            return cutscene.transform.Find("GeneralCutscene/GeneralText").GetComponent<UILabel>();
        }

        [Fact]
        public void IntroFadesInThenShowsEachTextOfEachFrameThenEnds()
        {
            UILabel text = Cutscene(CutsceneManager.CutsceneEnum.Intro, false);
            float start = Time.time;
            // The cutscene's audio starts with it.
            Assert.True(cutscene.GetComponent<AudioSource>().isPlaying);
            Engine.RunSeconds(0.5f);
            // Half a second in, the fade is still running and no text has shown.
            Assert.Equal("", text.text);

            var texts = new List<string> { "" };
            // The 3000 frame cap stops a cutscene that never ends; the loop collects each new text
            // as it appears.
            for (int frame = 0; frame < 3000 && ended == 0; frame++)
            {
                Engine.RunFrame();
                if (texts.Last() != text.text) texts.Add(text.text);
            }
            Assert.Equal(new[] { "", "The castle sleeps.", "Its lord does not.", "Someone waits at the gate." }, texts);
            Assert.Equal(1, ended);
            // Per frame: a 1 s fade, each text for 0.07 s a character (1 s at least) then a 1 s fade out, a 1 s fade back.
            Assert.InRange(Time.time - start, 11.2f, 11.9f);
            // The run must finish without logging an error.
            Assert.DoesNotContain(Engine.Logs, l => l.StartsWith("Error: "));
            // At the end the cutscene panel is hidden and its audio has stopped.
            Assert.False(Shown("GeneralCutscene") || cutscene.GetComponent<AudioSource>().isPlaying);
            Assert.Equal(new[] { "12 12) On Start of Cutscene.", "13 13) Cutscene is over!" }, Steps());
        }

        [Fact]
        public void SkipEndsTheCutsceneAtOnce()
        {
            UILabel text = Cutscene(CutsceneManager.CutsceneEnum.Intro, true);
            // When skip is allowed from the start the status reads "Game Ready!" and the skip
            // button can be tapped.
            Assert.Equal("Game Ready!", cutscene.transform.Find("LoadingScreen/Status/GameStatus").GetComponent<UILabel>().text);
            Assert.True(cutscene.transform.Find("SkipButton").GetComponent<Collider>().enabled);
            Engine.RunSeconds(1.5f);
            Assert.Equal("The castle sleeps.", text.text);

            Click("SkipButton");
            // 20 s is longer than the whole cutscene, so the text left unchanged shows nothing
            // more played after the skip.
            Engine.RunSeconds(20f);
            Assert.Equal(1, ended);
            Assert.Equal("The castle sleeps.", text.text);
            Assert.False(Shown("GeneralCutscene") || Shown("AsanoCutscene"));
            // A skip records its own step in place of the usual end step.
            Assert.Equal(new[] { "12 12) On Start of Cutscene.", "13 13_1) Cutscene Skipped" }, Steps());
        }

        [Fact]
        public void LoadCutsceneShowsLoadingWhileTheLoadRuns()
        {
            Cutscene(CutsceneManager.CutsceneEnum.Intro, false, true);
            LoadingSceneManager.Instance.LoadScene("Menu");
            Engine.RunFrames(2);
            // While the load runs the status reads "Now Loading..." and the skip button cannot be
            // tapped.
            Assert.Equal("Now Loading...", cutscene.transform.Find("LoadingScreen/Status/GameStatus").GetComponent<UILabel>().text);
            Assert.False(cutscene.transform.Find("SkipButton").GetComponent<Collider>().enabled);
        }

        [Fact]
        public void FiveFingersHeldASecondEndTheCutscene()
        {
            Cutscene(CutsceneManager.CutsceneEnum.Intro, false);
            Engine.SetTouchCount(5);
            Engine.RunSeconds(0.9f);
            // Five touches held for 0.9 s are not enough; by 1.1 s the cutscene has ended.
            Assert.Equal(0, ended);
            Engine.RunSeconds(0.2f);
            Assert.Equal(1, ended);
        }

        [Fact]
        public void UnknownCutsceneOnlyLogs()
        {
            // Ending is the id used here for a cutscene the window does not know.
            Cutscene(CutsceneManager.CutsceneEnum.Ending, false);
            Engine.RunSeconds(5f);

            Assert.Contains("[UICutsceneWindow] Not exist cutscene with this id Ending", Engine.Logs);
            Assert.False(Shown("GeneralCutscene") || Shown("AsanoCutscene"));
            // An unknown id only logs; it shows no panel and never raises the end event.
            Assert.Equal(0, ended);
        }
    }
}
