/*
 * Drives the Boot scene through its expansion-file flow. If the file is present, boot reaches the
 * menu with the analytics and UI managers created. If it is missing, a connection check leads to a
 * download question, then a storage permission request, then a download that can fail and be
 * retried; when offline, repeated checks end in a no-connection screen with Retry. The constructor
 * points the expansion folder into the test data path, makes permission requests be denied unless
 * a test grants them, and has scenes built by Scenes.Build. Boot loads "Boot" and runs two frames
 * so its start code has run before the first assertion.
 */
using System.IO;
using Host;
using Ui;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class BootFlowTests : EngineTest
    {
        private readonly string obbFolder;

        public BootFlowTests()
        {
            // Only the first test creates this folder and file, so every other test boots with the
            // expansion file missing.
            obbFolder = Path.Combine(dataPath, "obb");
            GooglePlayObbDownloadManager.ExpansionFolder = obbFolder;
            UniAndroidPermission.Reset();
            UniAndroidPermission.GrantOnRequest = false;
            Engine.SceneBuilder = Scenes.Build;
        }

        private static void Boot()
        {
            SceneManager.LoadScene("Boot");
            Engine.RunFrames(2);
        }

        [Fact]
        public void BootGoesOnToTheMenuWhenTheExpansionFileIsThere()
        {
            Directory.CreateDirectory(obbFolder);
            // The name follows the Google Play expansion-file pattern
            // main.<version>.<package>.obb, which boot looks for in the folder.
            File.WriteAllText(Path.Combine(obbFolder, "main.1.com.example.game.obb"), "");

            Program.Run("Boot", new StringReader("wait 1\n"));

            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.Equal(GameState.STATE.Menu, GameState.state);
            Assert.NotNull(AnalyticsManager.Instance);
            Assert.NotNull(UIManager.Instance);
        }

        [Fact]
        public void MissingFileAsksAfterCheckingTheConnectionAndNoQuits()
        {
            Boot();
            var window = (UIPreObbDownloaderWindow)Object.FindObjectOfType(typeof(UIPreObbDownloaderWindow));
            // Straight after boot the downloader window is fully visible and still checking the
            // connection, with no question yet.
            Assert.Equal(1f, window.Panel.alpha);
            Assert.Equal("Checking internet connection...", GameObject.Find("PopupMessageLabel").GetComponent<UILabel>().text);
            Assert.False(Shown("WantToDownload"));

            // The question appears only after game time passes 1.1 s, so the connection check
            // takes between two frames and 1.1 s.
            Engine.RunSeconds(1.1f);
            Assert.True(Shown("WantToDownload"));
            Assert.False(Shown("PopupMessage"));
            Tap("No");

            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void YesAsksForStorageAndQuitsWhenItIsDenied()
        {
            Boot();
            // GrantOnRequest is still false from the constructor, so Yes is followed by a denied
            // storage request and a quit.
            Engine.RunSeconds(1.1f);

            Tap("Yes");

            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void YesWithStorageGrantedDownloadsButTheRefusedLicenceFailsAndYesTriesAgain()
        {
            UniAndroidPermission.GrantOnRequest = true;
            Boot();
            Engine.RunSeconds(1.1f);

            Tap("Yes");
            Assert.Equal("Downloading...", Find<UILabel>("PopupMessageLabel").text);
            // Within 0.6 s the download has failed, and the question is back with the message
            // popup hidden, which the second Yes relies on.
            Engine.RunSeconds(0.6f);
            Assert.True(Shown("WantToDownload") && !Shown("PopupMessage"));

            Tap("Yes");
            Assert.Equal("Downloading...", Find<UILabel>("PopupMessageLabel").text);
            Assert.False(Engine.QuitRequested);
            Assert.Equal("Boot", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void OfflineShowsNoConnectionAfterFiveChecksAndRetryChecksAgain()
        {
            Application.internetReachability = NetworkReachability.NotReachable;
            Boot();
            // Checks for the message at 4.5 s and 5.1 s, so the fifth failed check falls between
            // them.
            Engine.RunSeconds(4.5f);
            Assert.False(Shown("NoInternetConnection"));
            Engine.RunSeconds(0.6f);
            Assert.True(Shown("NoInternetConnection"));

            // Reachability is restored before Retry, so the next check succeeds and the question
            // follows 1.1 s later, as on a first boot.
            Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
            Tap("Retry");
            Assert.False(Shown("NoInternetConnection"));
            Engine.RunSeconds(1.1f);

            Assert.True(Shown("WantToDownload"));
        }
    }
}
