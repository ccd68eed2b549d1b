using RALNEDEX;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Collider))]
public class AdditionalSceneZone : MonoBehaviour {
    public enum ZoneType {
        /// <summary>
        /// Additive loading will be executed.
        /// </summary>
        LOAD,
        /// <summary>
        /// Unload mode always simple.
        /// </summary>
        UNLOAD
    }

    /// <summary>
    /// Layer-mask to which this trigger will be responsible.
    /// </summary>
    public LayerMask mask;
    /// <summary>
    /// One of: load, unload additional scene zones.
    /// </summary>
    public ZoneType type;
    /// <summary>
    /// Index of loading scene (load out zone must have the same index)
    /// </summary>
    [HideInInspector]
    public int sceneIndex;

    void OnTriggerEnter(Collider c) {
        if (Utilities.IsMaskContainsLayer(mask, c.gameObject.layer)) {
            switch (type) {
                case ZoneType.LOAD:
                    if (!SceneManager.GetSceneByBuildIndex(sceneIndex).isLoaded) {
                        SceneLoader.LoadScene(sceneIndex, false, true, LoadSceneMode.Additive);
                    }
                    break;
                case ZoneType.UNLOAD:
                    if (SceneManager.GetSceneByBuildIndex(sceneIndex).isLoaded) {
                        SceneManager.UnloadSceneAsync(sceneIndex);
                    }
                    break;
            }
        }
    }
}
