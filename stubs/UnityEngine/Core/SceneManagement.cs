// Stand-in for Unity's SceneManager, Scene and LoadSceneMode (scenes are code builders the host registers).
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
            // A Scene is built for any index, loaded or not, while Unity returns an invalid Scene
            // for an index that is not loaded.
            return new Scene { handle = buildIndex + 1 };
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Host.LoadScene(sceneBuildIndex, mode == LoadSceneMode.Additive);
        }

        public static void UnloadSceneAsync(int sceneBuildIndex)
        {
            Host.UnloadScene(sceneBuildIndex);
        }
    }
}
