using UnityEngine;

/// <summary>
/// Camera holder.
/// </summary>
public class RCC_CameraHolder : MonoBehaviour {

    public RCC_Camera Camera;
    
}
