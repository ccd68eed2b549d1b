// Stand-in for Unity's SceneManager, Scene, LoadSceneMode and AsyncOperation (scenes are code builders the host registers).
namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone
        {
            get { return true; }
        }

        public float progress
        {
            get { return 1f; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal int handle;

        public int buildIndex
        {
            get { return handle - 1; }
        }

        public string name
        {
            get { return Host.scenes.ContainsKey(buildIndex) ? Host.scenes[buildIndex].Key : null; }
        }

        public bool isLoaded
        {
            get { return Host.loadedScenes.Contains(buildIndex); }
        }
    }

    public class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return GetSceneByBuildIndex(Host.activeScene);
        }

        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            return new Scene { handle = buildIndex + 1 };
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Host.LoadScene(sceneBuildIndex, mode == LoadSceneMode.Additive);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            foreach (var s in Host.scenes)
            {
                if (s.Value.Key == sceneName)
                {
                    LoadScene(s.Key, mode);
                    return;
                }
            }
            Debug.LogError("Scene '" + sceneName + "' is not registered");
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadScene(sceneBuildIndex, mode);
            return new AsyncOperation();
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            Host.UnloadScene(sceneBuildIndex);
            return new AsyncOperation();
        }
    }
}
