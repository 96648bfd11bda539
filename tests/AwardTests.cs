/*
 * Runs a released movie at top speed to the Critics' Circle nominations and ceremony, then checks
 * each step in the output that follows the date print. The checks cover the nomination window and
 * prestige gain, the absence of any Grand Prix, and a winner who is the nominee with the highest
 * critics score.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ValdaNo.Tests
{
    public class AwardTests
    {
        const string nominees = "InGameUiManager/awardNominees";
        const string prestige = "InGameUiManager/hud/PlayerStatsWidget/prestige";

        /// <summary>
        /// Reads the first prestige value shown in the given output slice, parsed with the
        /// invariant culture so the dot is the decimal separator on any machine.
        /// </summary>
        static float Prestige(string output) => float.Parse(Regex.Match(output, "\"([0-9.]+)\"   <" + prestige + "/field>").Groups[1].Value, CultureInfo.InvariantCulture);

        [Fact]
        public void AReleasedMovieIsNominatedWhereEligibleAndTheBestScoredNomineeWins()
        {
            using var host = new HostRun();
            // The movie released 1920/10; the Critics' Circle nominates on 1921/6/1 (ceremony 1921/7/1), the Grand Prix
            // (large movies of critics 7 or more) on 1921/6/2/1.
            var output = host.Run(NewGameTests.newGame.Concat(ReleaseTests.released).Concat(new[]
            {
                "call GameTimeSvc TogglePlayerPause false", "call GameTimeSvc SetPlayerSpeed FASTER", "wait 2980", "call GameTimeSvc current",
                "show " + prestige, "wait 120", "call GameTimeSvc current", "show " + prestige, "show " + nominees, "wait 520",
                "call GameTimeSvc current", "show InGameUiManager/awardCeremonyWin", "show InGameUiManager/awardCeremonyLoss", "quit",
            }).ToArray());

            // Index 0 holds everything before the first date print, then one slice per date with
            // the shows that follow it: parts[1] the month before, parts[2] the nomination day,
            // parts[3] the ceremony.
            var parts = output.Split("[HOST] current = ");
            Assert.StartsWith("1921/5/", parts[1]);
            Assert.StartsWith("1921/6/1/", parts[2]);
            // Nominated: the window with the player's movie, prestige up by the nomination's 1.
            Assert.Contains("\"Critics' Circle nominations\"   <" + nominees + "/title/field>", parts[2]);
            Assert.Contains("\"The Dusty Road\"   <" + nominees + "/nominees/", parts[2]);
            Assert.InRange(Prestige(parts[2]) - Prestige(parts[1]), 0.9f, 1.05f);
            Assert.DoesNotContain("Grand Prix nominations", output);

            // The ceremony: the nominee with the best critics score wins, in the win or the loss window.
            const string row = "/nominees/nomineePrefab\\(Clone\\)(?:\\[\\d\\])?/movie/";
            var titles = Regex.Matches(parts[2], "\"([^\"]+)\"   <" + nominees + row + "title/\\w+/field>").Select(m => m.Groups[1].Value);
            var scores = Regex.Matches(parts[2], "\"([0-9.]+)\"   <" + nominees + row + "critics/rawText/field>")
                .Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture));
            // Titles and scores are matched from the same rows in the same order, so Zip pairs
            // each title with its own critics score.
            var rows = titles.Zip(scores, (title, critics) => (title, critics)).ToList();
            Assert.Equal(3, rows.Count);
            var best = rows.OrderByDescending(r => r.critics).First().title;
            Assert.StartsWith("1921/7/", parts[3]);
            Assert.Matches("== GuiWindow awardCeremony(Win|Loss)[^\\n]*\\n(.*\\n)*?.*\"" + Regex.Escape(best) + "\"   <InGameUiManager/awardCeremony(Win|Loss)/winner/movie/title/", parts[3]);
        }
    }
}
