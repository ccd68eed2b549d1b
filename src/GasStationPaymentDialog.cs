/*
 * Payment popup for the gas station: shows the refuel cost set through Attach, relays its button
 * press to onClick subscribers, and toggles visibility through its GUIGroup.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(GUIGroup))]
public class GasStationPaymentDialog : MonoBehaviour
{
    public Text priceText;

    public delegate void VoidDelegate();

    public event VoidDelegate onClick;

    public void Attach(GasStation station)
    {
        priceText.text = station.RefuelCost.ToString();
    }

    public void OnButtonClick()
    {
        if (onClick != null)
        {
            onClick();
        }
    }

    public void SetVisible(bool visible)
    {
        GetComponent<GUIGroup>().SetVisible(visible);
    }
}
