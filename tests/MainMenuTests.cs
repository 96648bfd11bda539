/*
 * Each test runs the host twice on one HostRun, so the second run finds the persistent folder the
 * first one wrote; the folder goes only when the HostRun is disposed.
 */
using Xunit;

namespace ValdaNo.Tests
{
    public class MainMenuTests
    {
        [Fact]
        public void ConsentIsAskedOnFirstRunOnlyAndTheChoiceIsKept()
        {
            using var host = new HostRun();
            var first = host.Run("wait 600", "show MainMenuUiManager", "call DataCollectionWindow RejectCmd", "quit");
            Assert.Contains("== GuiWindow dataCollection", first);

            // The consent rejected in the first run is read back here, and its window is not shown
            // again.
            var second = host.Run("wait 600", "show MainMenuUiManager", "call DataCollectionSvc get_consent", "quit");
            Assert.Contains("[STATE] Entering main menu", second);
            Assert.DoesNotContain("== GuiWindow dataCollection", second);
            Assert.Contains("[HOST] get_consent = FALSE", second);
        }

        [Fact]
        public void ChangedSettingsAreThereAfterARestart()
        {
            using var host = new HostRun();
            // The volume is saved through SaveAudio before the settings window opens; the second
            // run reads the saved value back.
            var first = host.Run("wait 600", "call GameAudioSettings GetVolume Music", "call GameAudioSettings SetVolume Music 0.3",
                "call PlayerSettingsSvc SaveAudio", "call MainMenuUiManager OpenSettingsWindow", "wait 30", "show MainMenuUiManager", "quit");
            Assert.Contains("[HOST] GetVolume = 0.5", first);
            Assert.Contains("== GuiWindow settingsWindow", first);

            var second = host.Run("wait 600", "call GameAudioSettings GetVolume Music", "quit");
            Assert.Contains("[HOST] GetVolume = 0.3", second);
        }

        [Fact]
        public void QuitEndsTheProgram()
        {
            using var host = new HostRun();
            // No quit command follows, so the show printing no main menu window is what shows
            // QuitGameCmd ended the program.
            var output = host.Run("wait 600", "call MainMenuWindow QuitGameCmd", "show MainMenuUiManager", "wait 100000");
            Assert.Contains("[STATE] Entering main menu", output);
            Assert.DoesNotContain("== GuiWindow mainMenu", output);
        }
    }
}
