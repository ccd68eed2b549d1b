/*
 * Builds one emission colour for a renderer material by adding each configured light's gradient
 * colour, evaluated at that light's current intensity, and writes the result every frame.
 */
using UnityEngine;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Light/Light Emission")]
public class RCC_LightEmission : MonoBehaviour {

    public int material;
    new Renderer renderer;
    RCC_CarControllerV3 carController;
    Color emissionColor;

    [HeaderAttribute("Light config")]
    public LightConfig[] lightConfigs = new LightConfig[0];
    [System.Serializable]
    public class LightConfig
    {
        public RCC_LightBase sharedLight;
        public Gradient color = new Gradient();
    }

    private void Awake()
    {
        renderer = GetComponent<Renderer>();
        carController = GetComponentInParent<RCC_CarControllerV3>();
    }

    void Update()
    {
        // The colour is reset to black each frame so the sum does not grow; two configs giving 0.5
        // red each yield 1.0 red.
        emissionColor = Color.black;

        foreach (LightConfig config in lightConfigs)
            ProcessConfig(config);

        if (renderer.materials.Length > material && material >= 0)
            renderer.materials[material].SetColor("_EmissionColor", emissionColor);
    }

    private void ProcessConfig(LightConfig config)
    {
        emissionColor += config.color.Evaluate(config.sharedLight.LightIntencity);
    }
}
