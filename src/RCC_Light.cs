/*
 * Applies the 0–1 intensity from the light base to the child lens flares, to either the lights or
 * the projectors depending on the settings, and to emission colours on chosen renderer materials.
 * Children are collected in Awake, Start picks projectors or lights, and Lighting then runs every
 * frame.
 */
using UnityEngine;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Light/Light")]
public class RCC_Light : RCC_LightBase {

    [HeaderAttribute("Light generic")]
    public float inertia = 5f;

    [Space]
    [Range(0, 8f)]
    public float maxLightIntencity = 1f;
    [Range(0, 8f)]
    public float maxFlareBrightness = 1f;

    [Space]
    public Color projectorColor = Color.white;

    [Space]
    public EmissiveRenderer[] emitRenderers = new EmissiveRenderer[0];

    #region private variables
    LensFlare[] flares = new LensFlare[0];
    Light[] lights = new Light[0];
    Projector[] projectors = new Projector[0];
    #endregion

    [System.Serializable]
    public class EmissiveRenderer
    {
        public Renderer renderer;
        public int material;
        public Gradient color = new Gradient();
    }

    protected override void Awake()
    {
        base.Awake();
        flares = GetComponentsInChildren<LensFlare>();
        lights = GetComponentsInChildren<Light>();
        projectors = GetComponentsInChildren<Projector>();
    }

    void Start() {

        foreach (Projector projector in projectors)
        {
			// Each projector gets its own material copy, so the colour written in Lighting does
			// not change other projectors sharing the asset.
			projector.ignoreLayers = Settings.projectorIgnoreLayer;
            projector.enabled = Settings.useLightProjectorForLightingEffect;
            projector.material = new Material(projector.material);
        }

        foreach (Light light in lights)
            light.enabled = !Settings.useLightProjectorForLightingEffect;

    }


    public override void Lighting(float intencityDot)
    {
        // Each frame moves a fraction of the way to the target: with inertia 5 and a 0.02 s frame,
        // t is 0.1, so brightness covers 10% of the remaining gap.
        foreach (LensFlare flare in flares)
            flare.brightness = Mathf.Lerp(flare.brightness, intencityDot * maxFlareBrightness, Time.deltaTime * inertia);

        if (Settings.useLightProjectorForLightingEffect)
        {
            // Projector colour is set directly, with no smoothing.
            foreach (Projector projector in projectors)
                projector.material.color = projectorColor * intencityDot;
        }
        else
        {
            foreach(Light light in lights)
                light.intensity = Mathf.Lerp(light.intensity, intencityDot * maxLightIntencity, Time.deltaTime * inertia);
        }

        foreach (EmissiveRenderer R in emitRenderers)
        {
            // Entries whose material index is outside the renderer's material array are skipped.
            if (R.renderer.materials.Length > R.material && R.material >= 0)
            {
                R.renderer.materials[R.material].SetColor("_EmissionColor", R.color.Evaluate(intencityDot));
            }
        }
    }

}
