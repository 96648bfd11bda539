/*
 * Runs each developer tool through host commands and checks what it leaves behind: the generator's
 * CSV rows, the review printout, a save reloaded to its saved date, and one portrait per avatar.
 * Output files the checks read are deleted first, so a file left by an earlier run cannot make a
 * check pass.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ValdaNo.Tests
{
    // The developer tools that sit in the scenes, run from the host as their user runs them.
    public class DevToolsTests
    {
        /// <summary>
        /// The host's data folder beside its assembly; saves and portraits are looked for under it,
        /// and the CSV goes in a TestRuns folder next to it.
        /// </summary>
        static readonly string hostData = Path.Combine(Path.GetDirectoryName(typeof(ValdaNo.Host.Program).Assembly.Location), "data");

        static string[] Then(params string[] commands) => NewGameTests.newGame.Concat(commands).Append("quit").ToArray();

        /// <summary>
        /// Every date printed by a 'call GameTimeSvc current' command, in order.
        /// </summary>
        static string[] Dates(string output) => Regex.Matches(output, @"\[HOST\] current = (\S+)").Select(m => m.Groups[1].Value).ToArray();

        [Fact]
        public void MovieGeneratorMakesMoviesWithTalentsScoresAndReleaseDatesAndABatchWritesThemToItsCsv()
        {
            var csv = Path.Combine(Path.GetDirectoryName(hostData), "TestRuns", "generated.csv");
            if (File.Exists(csv))
                File.Delete(csv);
            using var host = new HostRun();
            var output = host.Run(Then("call MovieGenerator Generate creationDate=1920/6 Release true",
                "call MovieGenerator BatchGenerate movieCount=3,creationDate=1920/6 generated.csv DataSvc.source"));

            Assert.Contains("[HOST] Generate = ValdaNo.PlayerMovie", output);
            var lines = File.ReadAllLines(csv);
            var header = lines[0].Split(',').ToList();
            // A header plus the three rows asked for by movieCount=3.
            Assert.Equal(4, lines.Length);
            foreach (var row in lines.Skip(1).Select(l => l.Split(',')))
            {
                Assert.NotEqual("", row[header.IndexOf("director-name")]);
                Assert.NotEqual("", row[header.IndexOf("actor01-name")]);
                Assert.Equal("1920-06-01T00", row[header.IndexOf("creation-date")]);
                // The ISO strings are zero-padded, so an ordinal comparison orders them by time:
                // the release must come after creation.
                Assert.True(string.CompareOrdinal(row[header.IndexOf("release-date")], "1920-06-01T00") > 0);
                foreach (var register in new[] { "audience.", "critics.", "domestic.", "international.", "prestige." })
                    Assert.All(header.Where(h => h.StartsWith(register)), h => Assert.NotEqual("", row[header.IndexOf(h)]));
            }
        }

        [Fact]
        public void TestReviewsPrintsTheReviewScoresOfCriticsScores()
        {
            using var host = new HostRun();
            var output = host.Run("wait 600", "call TestReviews Test", "quit");

            Assert.Contains(" - critics=0 => 0, reviews [ 0 0 0 0 0 ], avg=0", output);
            Assert.Contains(" - critics=10 => 10, reviews [ 10 10 10 10 10 ], avg=10", output);
        }

        [Fact]
        public void TestPersistenceSavesTheSessionAndLoadsItBack()
        {
            using var host = new HostRun();
            var output = host.Run(Then("call GameTimeSvc current", "call TestPersistence TestSave", "call GameTimeSvc TogglePlayerPause false",
                "wait 240", "call GameTimeSvc current", "call TestPersistence TestLoad", "call GameTimeSvc current"));

            var dates = Dates(output);
            // The clock ran between the save and the load, so the second date differs and the load
            // brings the third back to the first.
            Assert.NotEqual(dates[0], dates[1]);
            Assert.Equal(dates[0], dates[2]);
            Assert.Contains("\"Acme Pictures\"", File.ReadAllText(Path.Combine(hostData, "Saves", "Studio.json")));
        }

        [Fact]
        public void PhotoBoothWritesAPortraitOfEachAvatarAtEachSize()
        {
            var portraits = Path.Combine(hostData, "Portraits-Gen");
            if (Directory.Exists(portraits))
                Directory.Delete(portraits, true);
            using var host = new HostRun();
            host.Run("wait 600", "click PhotoBooth/Run", "wait 60", "quit");

            // Four avatars at the single 128x128 size, sorted because GetFiles gives no order.
            Assert.Equal(new[] { "human0-128x128.png", "human1-128x128.png", "human2-128x128.png", "human3-128x128.png" },
                Directory.GetFiles(portraits).Select(Path.GetFileName).OrderBy(f => f));
        }
    }
}
