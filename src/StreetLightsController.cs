/*
 * Switches the StreetLightFlare children of this object on and off with its own enabled state, and
 * keeps a live camera for them to measure distance from.
 */
using System.Collections;
using UnityEngine;

public class StreetLightsController : MonoBehaviour
{
    public Flare flare;
    public Color color;

    public bool enableFaders = true;
    [Space]
    public float brightness = 1f;
    public float maxDistance = 100f;

    public Camera activeCamera { get; private set; }
    public Transform activeCameraTransform { get; private set; }
    
    private void Awake()
    {
        // Awake runs before OnEnable, so an enabled controller turns the lights off here and
        // straight back on.
        SetLightsEnabled(false);
        UpdateCurrentCamera();
    }

    void FixedUpdate()
    {
        UpdateCurrentCamera();
    }

    private void OnEnable()
    {
        SetLightsEnabled(true);
    }

    private void OnDisable()
    {
        SetLightsEnabled(false);
    }

    public void SetLightsEnabled(bool enabled)
    {
        // Including inactive children lets deactivated flares be found and turned back on;
        // enableFaders false keeps them all off.
        foreach (StreetLightFlare flare in GetComponentsInChildren<StreetLightFlare>(true))
        {
            flare.gameObject.SetActive(enableFaders && enabled);
            flare.RefreshFlare();
        }
    }

    private void UpdateCurrentCamera()
    {
        // The cached camera is replaced with any scene camera once it is missing or inactive.
        if (activeCamera == null || !activeCamera.gameObject.activeSelf || !activeCamera.gameObject.activeInHierarchy)
        {
            activeCamera = FindObjectOfType<Camera>();
            activeCameraTransform = activeCamera.transform;
        }
    }

    private IEnumerator EnableFlaresCoroutine(bool enabled)
    {
        yield return null;
        foreach (StreetLightFlare flare in GetComponentsInChildren<StreetLightFlare>(true))
        {
            flare.enabled = enableFaders && enabled;
            flare.RefreshFlare();
        }
    }
}
