/*
 * Shows scene-loading progress: while enabled it listens to SceneLoader's static progress and
 * state events, writes progress into progressText as a whole-number percentage, and forwards the
 * loading flag to the onSceneLoadingStateChanged field.
 */
namespace RALNEDEX
{
    using UnityEngine;
    using UnityEngine.UI;

    public class SceneLoaderCanvas : MonoBehaviour
    {
        public Text progressText;

        [Space]
        public BoolEvent onSceneLoadingStateChanged;

        private void OnEnable()
        {
            SceneLoader.onSceneLoadingProgressChanged += SceneLoader_onSceneLoadingProgressChanged;
            SceneLoader.onSceneLoadingStateChanged += SceneLoader_onSceneLoadingStateChanged;
        }


        private void OnDisable()
        {
            // The static events hold references to these handlers, so without removal they would
            // keep calling into a disabled or destroyed canvas.
            SceneLoader.onSceneLoadingProgressChanged -= SceneLoader_onSceneLoadingProgressChanged;
            SceneLoader.onSceneLoadingStateChanged -= SceneLoader_onSceneLoadingStateChanged;
        }



        private void SceneLoader_onSceneLoadingProgressChanged(float progress)
        {
            // The cast truncates toward zero, so 99.7 shows as 99%.
            progressText.text = string.Format("{0}%", (int)progress);
        }
        private void SceneLoader_onSceneLoadingStateChanged(bool isLoading)
        {
            onSceneLoadingStateChanged.Invoke(isLoading);
        }
    }
}
