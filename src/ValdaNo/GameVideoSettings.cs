/*
 * Wraps Unity's screen and quality settings in static members and builds the option lists shown to
 * the player: resolutions, refresh rates and frame caps, filtered by a minimum size, allowed
 * aspect ratios and a minimum rate. Full-screen mode and resolution are cached and applied
 * together one frame later by a coroutine on coroutineRunner, so coroutineRunner must be set
 * before either setter is used. Frame rate and vSync go straight to Application and
 * QualitySettings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ValdaNo
{
    public static class GameVideoSettings
    {
        public static bool verbose;
        public static MonoBehaviour coroutineRunner;
        public static int constrainMinFrameRate;
        public static float[] constrainRatios;
        public static Vector2Int constrainMinResolution;

        public static List<Vector2Int> resolutions { get; private set; } = new List<Vector2Int>();
        public static List<int> refreshRates { get; private set; } = new List<int>();
        public static List<int> frameRates { get; private set; } = new List<int>();

        /// <summary>
        /// Captured from the screen when the class is first used, so the getters report the startup
        /// display until a setter changes it.
        /// </summary>
        private static FullScreenMode mode = Screen.fullScreenMode;
        private static Vector2Int size = new Vector2Int(Screen.width, Screen.height);
        /// <summary>
        /// True while an apply is queued; further changes in that frame only update the cached
        /// values.
        /// </summary>
        private static bool applying;

        public static bool vSync
        {
            get => QualitySettings.vSyncCount > 0;
            set => QualitySettings.vSyncCount = value ? 1 : 0;
        }

        public static int frameRate
        {
            get => Application.targetFrameRate;
            set => Application.targetFrameRate = value;
        }

        public static FullScreenMode fullScreenMode
        {
            get => mode;
            set
            {
                mode = value;
                ApplyDisplay();
            }
        }

        public static Vector2Int resolution
        {
            get => size;
            set
            {
                size = value;
                ApplyDisplay();
            }
        }

        public static FullScreenMode StrToMode(string str) => Enum.Parse<FullScreenMode>(str);

        public static Vector2Int StrToRes(string str)
        {
            string[] parts = str.Split('x');
            // Expects text such as "1920x1080"; any other shape fails with an exception from
            // indexing or int.Parse.
            return new Vector2Int(int.Parse(parts[0]), int.Parse(parts[1]));
        }

        public static void UpdateResolutions() =>
            resolutions = Screen.resolutions.Where(Fits).Select(r => new Vector2Int(r.width, r.height)).Distinct().ToList();

        /// <summary>
        /// Uses the same size and ratio filter as the resolution list, so only rates of accepted
        /// resolutions appear, sorted ascending.
        /// </summary>
        public static void UpdateRefreshRates() =>
            refreshRates = Screen.resolutions.Where(Fits).Select(r => r.refreshRate).Where(r => r >= constrainMinFrameRate).Distinct().OrderBy(r => r).ToList();

        // Frame caps that divide a supported refresh rate evenly
        public static void UpdateFrameRates()
        {
            UpdateRefreshRates();
            // Each refresh rate offers itself and its integer half; for example, 60 and 144 with a
            // minimum of 30 give 30, 60, 72 and 144.
            frameRates = refreshRates.SelectMany(r => new[] { r / 2, r }).Where(r => r >= constrainMinFrameRate).Distinct().OrderBy(r => r).ToList();
        }

        private static bool Fits(Resolution r) =>
            r.width >= constrainMinResolution.x && r.height >= constrainMinResolution.y
            && constrainRatios.Any(ratio => Mathf.Abs((float)r.width / r.height - ratio) < 0.01f);

        // Mode and size set during a frame are applied together on the next one
        private static void ApplyDisplay()
        {
            if (applying)
                return;
            applying = true;
            coroutineRunner.StartCoroutine(ApplyDisplayNextFrame());
        }

        private static IEnumerator ApplyDisplayNextFrame()
        {
            yield return null;
            // Cleared before the call, so a setter that runs after this point queues a fresh
            // apply.
            applying = false;
            Screen.SetResolution(size.x, size.y, mode);
            if (verbose)
                Debug.Log($"[VIDEO] Display set to {size.x}x{size.y} ({mode})");
        }
    }
}
