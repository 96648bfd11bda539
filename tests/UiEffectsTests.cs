/*
 * Drives the host to sample a settings window through its open and close transitions, and a HUD
 * button's scale around a click. Each sampled value is read back from the host's output.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ValdaNo.Tests
{
    // Panel transitions played by a Timeline, and the HUD buttons' live controls.
    public class UiEffectsTests
    {
        /// <summary>
        /// Every value printed for the named call, in order and trimmed.
        /// </summary>
        static string[] Values(string output, string name) => Regex.Matches(output, $@"\[HOST\] {name} = (.+)").Select(m => m.Groups[1].Value.Trim()).ToArray();

        [Fact]
        public void AWindowFadesInWithItsTimelineThenFadesOutAndCloses()
        {
            const string window = "MainMenuUiManager/settingsWindow";
            using var host = new HostRun();
            // Reads are taken 6 frames into opening and into closing, when the fade should be part
            // way, and again 20 frames later, when it has settled.
            var output = host.Run("wait 600", "call MainMenuUiManager OpenSettingsWindow", "wait 6", $"call {window} state", $"call {window} color",
                "wait 20", $"call {window} state", $"call {window} color", $"call {window} inTransition",
                $"call {window} Destack", "wait 6", $"call {window} state", $"call {window} color", "wait 20", $"call {window} state", "quit");

            Assert.Equal(new[] { "OPENING", "OPENED", "CLOSING", "CLOSED" }, Values(output, "state"));
            // Alpha is the last number before the closing parenthesis of each color read-out. It
            // is parsed with the invariant culture so the decimal point parses on any locale.
            var alphas = Values(output, "color").Select(c => float.Parse(Regex.Match(c, @"([\d.]+)\)$").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            Assert.InRange(alphas[0], 0.05f, 0.95f);
            Assert.Equal(1f, alphas[1]);
            Assert.InRange(alphas[2], 0.05f, 0.95f);
            Assert.Equal(new[] { "False" }, Values(output, "inTransition"));
            Assert.DoesNotContain("Cast failed", output);
        }

        [Fact]
        public void AHudButtonPressPunchesItsScale()
        {
            const string button = "InGameUiManager/hud/staff";
            using var host = new HostRun();
            var output = host.Run(NewGameTests.newGame.Concat(new[] { $"call {button} localScale", $"call {button} OnPointerClick press", "wait 6",
                $"call {button} localScale", "wait 60", $"call {button} localScale", "quit" }).ToArray());

            var scales = Values(output, "localScale");
            Assert.Equal("(1.00, 1.00, 1.00)", scales[0]);
            // Six frames after the press the scale differs, and after 60 more frames it is back to
            // rest.
            Assert.NotEqual(scales[0], scales[1]);
            Assert.Equal(scales[0], scales[2]);
        }
    }
}
