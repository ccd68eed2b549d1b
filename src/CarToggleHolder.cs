/*
 * Pairs a car-selection Toggle with the checkmark group that MainMenuUI shows for the player's
 * default car.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class CarToggleHolder : MonoBehaviour
{
    public GUIGroup defaultCarCheckmark;

    public Toggle toggle
    {
        get
        {
            return GetComponent<Toggle>();
        }
    }
}
