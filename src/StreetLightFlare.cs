/*
 * Fades one lens flare by camera distance and turns it off while its parent renderer is hidden.
 * The component's enabled state drives the flare through OnEnable and OnDisable, and visibility
 * events from the parent renderer toggle enabled; a parent StreetLightsController, when present,
 * supplies the camera.
 */
using UnityEngine;

[RequireComponent(typeof(LensFlare))]
public class StreetLightFlare : MonoBehaviour
{
    public bool fade = true;
    public float brightness = 1f;
    public float maxDistance = 200f;

    public LensFlare flare { get; internal set; }
    private Camera cam;
    private Transform camTransform;
    private Transform self;
    private float distance;
    private RenderVisibility rendererVisibility;
    private bool IsVisible;
    private StreetLightsController controller;
    
    private void Awake()
    {
        self = transform;
        flare = GetComponent<LensFlare>();
        controller = GetComponentInParent<StreetLightsController>();

        // OnEnable, which follows Awake, turns the flare back on when the component is enabled.
        flare.enabled = false;
        flare.brightness = brightness;

        Renderer renderer = GetComponentInParent<Renderer>();
        if (renderer)
        {
            IsVisible = renderer.isVisible;
            rendererVisibility = renderer.GetComponent<RenderVisibility>();
            // The renderer's existing RenderVisibility is reused, and one is added only if
            // missing.
            if (!rendererVisibility)
                rendererVisibility = renderer.gameObject.AddComponent<RenderVisibility>();
            rendererVisibility.onVisibilityChanged += OnVisibilityChanged;
        }

        UpdateCurrentCamera();
    }

    private void OnVisibilityChanged(bool isVisible)
    {
        enabled = isVisible;
        IsVisible = isVisible;
    }

    private void OnEnable()
    {
        flare.enabled = true;
    }

    private void OnDisable()
    {
        flare.enabled = false;
    }

    public void RefreshFlare()
    {
        if (!self || !camTransform)
            return;
        distance = (self.position - camTransform.position).magnitude;
        // Brightness drops linearly to zero at maxDistance: brightness 1, maxDistance 200 and
        // distance 50 give 0.75.
        flare.brightness = brightness * (1 - Mathf.Clamp01(distance / maxDistance));
    }


    void LateUpdate()
    {
        if (!IsVisible)
            enabled = false;
        if (fade)
        {
            UpdateCurrentCamera();
            RefreshFlare();
        }
    }

    private void UpdateCurrentCamera()
    {
        if(controller)
        {
            cam = controller.activeCamera;
            camTransform = controller.activeCameraTransform;
        }
        // Falls back to any camera in the scene when no controller camera is set or it is
        // inactive.
        if (cam == null || !cam.gameObject.activeSelf || !cam.gameObject.activeInHierarchy)
        {
            cam = FindObjectOfType<Camera>();
            camTransform = cam.transform;
        }
    }
}
