/*
 * Static helpers; GetOrCreateScriptableAsset only logs an error and returns null.
 */
using UnityEngine;

public class Utilities {

    [AddComponentMenu("Utils/Clear prefs")]
    public static void ClearPrefs()
    {
        PlayerPrefs.DeleteAll();
    }
    
    public static bool IsMaskContainsLayer(LayerMask mask, int layer)
    {
        // True when the layer's bit is already set. Mask 5 (layers 0 and 2) with layer 2 ORs in 4
        // and stays 5, so true; layer 1 gives 7, so false.
        return mask == (mask | (1 << layer));
    }

    public static float Distance(Vector3 from, Vector3 to) {
        return (from - to).magnitude;
    }
    
    public static T GetOrCreateScriptableAsset<T>(string path) where T : ScriptableObject
    {
        Debug.LogError("Function Utilities.GetOrCreateScriptableAsset<T>(string path) available only in editor");
        return null;
    }
}
