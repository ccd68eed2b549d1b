/*
 * Loads scenes by build index and reports progress (0-100) and the loading state, which
 * SceneLoaderCanvas shows. showLoading raises the state events.
 */
namespace RALNEDEX
{
    using UnityEngine.SceneManagement;

    public static class SceneLoader
    {
        public delegate void ProgressDelegate(float progress);
        public delegate void StateDelegate(bool isLoading);

        public static event ProgressDelegate onSceneLoadingProgressChanged;
        public static event StateDelegate onSceneLoadingStateChanged;

        public static void LoadScene(int buildIndex)
        {
            // Shows loading and uses single mode, which replaces every open scene.
            LoadScene(buildIndex, true, true, LoadSceneMode.Single);
        }

        /// <summary>
        /// Listeners see the state true, then progress 100 once right after SceneManager.LoadScene
        /// returns, then false. The two state events fire only when showLoading is set.
        /// </summary>
        public static void LoadScene(int buildIndex, bool showLoading, bool async, LoadSceneMode mode)
        {
            SetState(showLoading, true);
            SceneManager.LoadScene(buildIndex, mode);
            if (onSceneLoadingProgressChanged != null)
            {
                onSceneLoadingProgressChanged(100f);
            }
            SetState(showLoading, false);
        }

        static void SetState(bool showLoading, bool isLoading)
        {
            if (showLoading && onSceneLoadingStateChanged != null)
            {
                onSceneLoadingStateChanged(isLoading);
            }
        }
    }
}
