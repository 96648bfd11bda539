/*
 * Loads a list of scenes additively, one after another, and reports progress as the share of
 * scenes handled. Names are either fixed at construction or come from functions that Load calls
 * first, so they are resolved only when loading starts. Optionally, the last listed scene is made
 * active at the end.
 */
using System;
using FuseBox;
using ValdaNo;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WelraNix.GameFlow
{
    public class AsyncSceneLoading : AsyncLoadOp
    {
        private string[] scenes;
        private readonly Func<string>[] sources;
        /// <summary>
        /// Counts the scenes not yet handled, down from the list length to 0; progress is derived
        /// from it.
        /// </summary>
        private int counter;
        private readonly bool setLastActive;

        public AsyncSceneLoading(bool setLastActive, params string[] scenes)
        {
            this.setLastActive = setLastActive;
            this.scenes = scenes;
            counter = scenes.Length;
        }
        
        public AsyncSceneLoading(bool setLastActive, params Func<string>[] scenes)
        {
            this.setLastActive = setLastActive;
            sources = scenes;
        }

        public override async Awaitable Load()
        {
            if (sources != null)
            {
                scenes = new string[sources.Length];
                for (int idx = 0; idx < sources.Length; idx++)
                    scenes[idx] = sources[idx].Invoke();

                counter = scenes.Length;
            }

            foreach (var scene in scenes)
                await LoadScene(scene);
        }

        private async Awaitable LoadScene(string scene)
        {
            if (!scene.IsFilled())
            {
                // Unfilled names are skipped but still counted. With 4 scenes, each one adds 0.25
                // whether loaded or not, so the first gives 1 - 3/4 = 0.25.
                progress = 1f - (float)--counter / scenes.Length;
                return;
            }

            Debug.Log($"[LOADER] Loading scene: '{scene}'");
            await SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
            
            progress = 1f - (float)--counter / scenes.Length;
            
            if (counter == 0 && setLastActive)
                SceneManager.SetActiveScene(SceneManager.GetSceneByName(scenes[^1]));
        }
    }
}
