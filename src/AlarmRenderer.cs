/*
 * Each frame, if the renderer is visible and the parent alarm is on, tints one material with the
 * gradient colour at the alarm's 0-or-1 emission value.
 */
using UnityEngine;

public class AlarmRenderer : RendererHolder
{
    private AlarmSystem alarm;
    public Gradient emissionGradient = new Gradient();
    private Renderer r;

    private void Awake()
    {
        r = Renderer;
        alarm = GetComponentInParent<AlarmSystem>();
    }

    private void Update()
    {
        if (r.isVisible && alarm.IsOn)
        {
            MaterialPainter.ApplyColor(r.materials[materialIndex], emissionGradient.Evaluate(alarm.EmissionValue), false);
        }
    }
}
