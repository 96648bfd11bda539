/*
 * Boots the host with no save and checks the loader and state messages, then that both the
 * continue and load buttons show as disabled.
 */
using Xunit;

namespace ValdaNo.Tests
{
    public class BootTests
    {
        [Fact]
        public void BootsToTheMainMenuWithContinueAndLoadDisabledWhenNoSaveExists()
        {
            using var host = new HostRun();
            var output = host.Run("wait 600", "show MainMenuUiManager/mainMenu", "quit");

            Assert.Contains("[LOADER] Running action: Init data service", output);
            Assert.Contains("[STATE] Entering main menu", output);
            Assert.Contains("== GuiWindow mainMenu", output);
            Assert.Contains("(continueButton) (disabled)", output);
            Assert.Contains("(loadGameButton) (disabled)", output);
        }
    }
}
