/*
 * Builds a window stack directly on engine objects. It checks that only the top window can leave
 * the stack, that the window below reopens when it does, and that clearing the stack deactivates
 * what was in it.
 */
using UnityEngine;
using ValdaNo.UI;
using Xunit;

namespace ValdaNo.Tests
{
    /// <summary>
    /// xUnit runs tests in the same collection one after another, not in parallel.
    /// </summary>
    [Collection("Engine")]
    public class WindowStackerTests
    {
        static GuiWindow Window(string name) => new GameObject(name).AddComponent<GuiWindow>();

        [Fact]
        public void OnlyTheTopmostWindowDestacksAndTheOneBelowIsOpenAgain()
        {
            Engine.Reset();
            new GameObject("state").AddComponent<GameStateManager>();
            var stacker = new GameObject("stacker").AddComponent<WindowStacker>();
            var menu = Window("menu");
            var settings = Window("settings");
            Assert.False(menu.gameObject.activeSelf);

            menu.StackModal();
            settings.Stack();
            Engine.Frames(5);
            Assert.True(stacker.IsIn(settings));
            Assert.Equal(GuiPanel.States.OPENED, settings.state);

            // menu is not topmost, so its Destack leaves both windows stacked.
            menu.Destack();
            Assert.Equal(2, stacker.count);

            settings.Destack();
            Engine.Frames(5);
            Assert.True(stacker.IsIn(menu));
            Assert.Equal(GuiPanel.States.CLOSED, settings.state);
            Assert.False(settings.gameObject.activeSelf);
            Assert.True(menu.gameObject.activeSelf);

            stacker.DestackAll(true);
            Assert.False(stacker.isInStack);
            Assert.False(menu.gameObject.activeSelf);
        }
    }
}
