// Stand-in for UnityEngine.SceneManagement: named scenes without scene files, loaded and unloaded on a later frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Additive exists here, while Unity also has Single, which unloads the other scenes.
    /// </summary>
    public enum LoadSceneMode
    {
        Additive,
    }

    sealed class SceneData
    {
        public string name;
        public bool loaded;
        public readonly List<GameObject> roots = new List<GameObject>();
    }

    public struct Scene
    {
        internal readonly SceneData data;

        internal Scene(SceneData data) => this.data = data;

        public string name => data?.name;

        public bool isLoaded => data != null && data.loaded;

        public GameObject[] GetRootGameObjects() => data.roots.ToArray();
    }

    public static class SceneManager
    {
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static SceneData active;
        internal static SceneData persistent;
        internal static SceneData building;

        static SceneManager() => Reset();

        internal static void Reset()
        {
            scenes.Clear();
            active = new SceneData { name = "Main", loaded = true };
            scenes.Add(active);
            persistent = new SceneData { name = "DontDestroyOnLoad", loaded = true };
            building = null;
        }

        public static Scene GetActiveScene() => new Scene(active);

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
            {
                return false;
            }
            active = scene.data;
            return true;
        }

        public static Scene GetSceneByName(string name) => new Scene(scenes.Find(s => s.name == name));

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // An unknown name still ends as an empty loaded scene here, while Unity logs an error
            // and returns null for a scene not in the build.
            var scene = new SceneData { name = sceneName };
            var op = new AsyncOperation();
            op.perform = () =>
            {
                scenes.Add(scene);
                building = scene;
                try
                {
                    if (Engine.sceneBuilders.TryGetValue(sceneName, out var build))
                    {
                        build();
                    }
                }
                finally
                {
                    building = null;
                }
                scene.loaded = true;
            };
            Engine.operations.Add(op);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var scene = scenes.Find(s => s.name == sceneName);
            if (scene == null)
            {
                Debug.LogError("Scene to unload is invalid: " + sceneName);
                return null;
            }
            var op = new AsyncOperation { perform = () => Unload(scene) };
            Engine.operations.Add(op);
            return op;
        }

        static void Unload(SceneData scene)
        {
            foreach (var root in scene.roots.ToArray())
            {
                Engine.DestroyNow(root);
            }
            scene.loaded = false;
            scenes.Remove(scene);
            if (active == scene)
            {
                active = scenes.FirstOrDefault();
            }
        }
    }
}
