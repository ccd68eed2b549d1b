/*
 * Loads scenes by build index and reports progress (0-100) and the loading state, which
 * SceneLoaderCanvas shows. showLoading raises the state events; async loads in the background,
 * driven by a runner object that survives the load.
 */
namespace RALNEDEX
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public static class SceneLoader
    {
        public delegate void ProgressDelegate(float progress);
        public delegate void StateDelegate(bool isLoading);

        public static event ProgressDelegate onSceneLoadingProgressChanged;
        public static event StateDelegate onSceneLoadingStateChanged;

        public static void LoadScene(int buildIndex)
        {
            LoadScene(buildIndex, true, true, LoadSceneMode.Single);
        }

        public static void LoadScene(int buildIndex, bool showLoading, bool async, LoadSceneMode mode)
        {
            if (showLoading && onSceneLoadingStateChanged != null)
            {
                onSceneLoadingStateChanged(true);
            }
            SetProgress(0f);
            if (async)
            {
                Runner runner = new GameObject("SceneLoader").AddComponent<Runner>();
                Object.DontDestroyOnLoad(runner.gameObject);
                runner.StartCoroutine(runner.Load(buildIndex, showLoading, mode));
            }
            else
            {
                SceneManager.LoadScene(buildIndex, mode);
                Finish(showLoading);
            }
        }

        static void SetProgress(float progress)
        {
            if (onSceneLoadingProgressChanged != null)
            {
                onSceneLoadingProgressChanged(progress);
            }
        }

        static void Finish(bool showLoading)
        {
            SetProgress(100f);
            if (showLoading && onSceneLoadingStateChanged != null)
            {
                onSceneLoadingStateChanged(false);
            }
        }

        class Runner : MonoBehaviour
        {
            public IEnumerator Load(int buildIndex, bool showLoading, LoadSceneMode mode)
            {
                AsyncOperation operation = SceneManager.LoadSceneAsync(buildIndex, mode);
                while (!operation.isDone)
                {
                    SetProgress(operation.progress * 100f);
                    yield return null;
                }
                Finish(showLoading);
                Destroy(gameObject);
            }
        }
    }
}
