using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using WelraNix.GameFlow;
using Xunit;

// The host runs are separate processes that mostly wait on the frame clock: several at a time.
[assembly: CollectionBehavior(MaxParallelThreads = 6)]

namespace ValdaNo.Tests
{
    // The engine stand-in is one static world: tests that run it in-process share one collection, one at a time.
    [Collection("Engine")]
    public class LoaderTests
    {
        [Fact]
        public void LoadsScenesInOrderOnTheFrameLoopThenCallsBack()
        {
            Engine.Reset();
            Loader.fader = null;
            Loader.defaultScreen = null;
            var log = new List<string>();
            Debug.onLog += Record;
            void Record(LogType type, string text) => log.Add(text);
            var ready = false;
            var ended = false;
            try
            {
                var ops = new List<AsyncLoadOp> { new AsyncSceneLoading(true, "A", "B"), new AsyncSceneLoading(false, "C") };
                Loader.LoadAsync(ops, () => ready = true, () => ended = true);
                // LoadAsync returns before finishing; the loading happens on the frame loop.
                Assert.False(ended);
                // The end callback must come within RunUntil's limit of 100.
                Assert.True(Engine.RunUntil(() => ended, 100));
            }
            finally
            {
                // Removed in finally, so a failed assertion does not leave the handler recording
                // during later tests.
                Debug.onLog -= Record;
            }

            Assert.True(ready);
            var scenes = log.Where(l => l.StartsWith("[LOADER] Loading scene")).ToList();
            Assert.Equal(new[] { "'A'", "'B'", "'C'" }, scenes.Select(l => l.Substring(l.IndexOf('\''))));
            Assert.True(SceneManager.GetSceneByName("C").isLoaded);
            // C is loaded too, but B stays the active scene.
            Assert.Equal("B", SceneManager.GetActiveScene().name);
        }
    }
}
