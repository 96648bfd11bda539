/*
 * Plays a new game through pre-production with the clock running, then starts the same host twice
 * more to check the achievement outlives a restart and is gone after a reset.
 */
using System.Linq;
using Xunit;

namespace ValdaNo.Tests
{
    public class AchievementTests
    {
        [Fact]
        public void AMetQuestUnlocksItsAchievementWhichStaysAfterARestartUntilReset()
        {
            using var host = new HostRun();
            var met = host.Run(NewGameTests.newGame.Concat(PreProductionTests.preProductionForm).Concat(PreProductionTests.preProductionNext)
                .Concat(new[] { "call GameTimeSvc TogglePlayerPause false", "wait 60", "quit" }).ToArray());
            // The host is reused, so each run starts from what the previous run stored; the reset
            // comes last, so only the third start lists none.
            var restarted = host.Run("wait 600", "call SteamSvc ResetAchievements", "quit");
            var reset = host.Run("wait 600", "quit");

            Assert.Contains("Steam achievements: \n", met);
            Assert.Contains("Unlocked achievement ACH_GREENLIGHT", met);
            Assert.Contains("Steam achievement stored: ACH_GREENLIGHT", met);
            Assert.Contains("Steam achievements: ACH_GREENLIGHT\n", restarted);
            Assert.Contains("Steam achievements reset", restarted);
            Assert.Contains("Steam achievements: \n", reset);
        }
    }
}
