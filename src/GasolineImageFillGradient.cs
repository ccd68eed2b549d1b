using UnityEngine;

/// <summary>
/// Fill gradient that paints the image in disabledColor while the parent GasolineUI's gasoline
/// component is disabled, and otherwise keeps the base gradient behaviour.
/// </summary>
public class GasolineImageFillGradient : ImageFillGradient
{
    GasolineUI ui;

    [Space]
    public Color disabledColor = Color.grey;

    protected override void Awake()
    {
        base.Awake();
        // Looked up once; OnGUI requires a GasolineUI above this object.
        ui = GetComponentInParent<GasolineUI>();
    }

    protected override void OnGUI()
    {
        if (ui.gasoline && !ui.gasoline.enabled)
        {
            image.color = disabledColor;
        }
        else
        {
            base.OnGUI();
        }
    }
}
