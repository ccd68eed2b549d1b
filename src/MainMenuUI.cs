/*
 * Builds the car-selection menu from the toggles under carToggleGroup, matching toggle i to
 * settings.cars[i]. Turning a toggle on asks MenuCarManager to select that car, and MenuCarManager
 * calls UpdateUI back to refresh the alpha, the checkmarks and the select or buy controls.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUI : MonoBehaviour
{
    public ToggleGroup carToggleGroup;

    [Space]
    public GUIGroup selectCarButton;
    public GUIGroup buyCarLabel;

    [HideInInspector]
    public CarToggleHolder[] carToggles = new CarToggleHolder[0];

    CarSettings settings;

    MenuCarManager menu;

    void Awake()
    {
        carToggles = carToggleGroup.GetComponentsInChildren<CarToggleHolder>(true);
       
        menu = FindObjectOfType<MenuCarManager>();

        settings = CarSettings.Instance;

        var i = 0;

        foreach (var c in carToggles)
        {
            // Copies the loop counter so each listener captures its own index rather than the
            // final value of i.
            var index = i;

            c.toggle.isOn = false;

            // Toggles beyond the configured car count get no listener and no icon. UpdateUI hides
            // them.
            if (index < settings.cars.Count)
            {
                c.toggle.onValueChanged.AddListener((bool value) =>
                {
                    if (value)
                    {
                        menu.SelectCar(index);
                    }
                });

                (c.toggle.targetGraphic as Image).sprite = settings.cars[index].icon;
                (c.toggle.graphic as Image).sprite = settings.cars[index].icon;
            }

            ++i;
        }

        selectCarButton.gameObject.SetActive(false);

        buyCarLabel.gameObject.SetActive(false);
    }

    void Start()
    {

    }

    public void UpdateUI()
    {
        for (int i = 0; i < carToggles.Length; i++)
        {
            var me = carToggles[i];

            var c = me.toggle;

            c.gameObject.SetActive(i < settings.cars.Count);

            if (i < settings.cars.Count)
            {
                var color = c.targetGraphic.color;

                // Unavailable cars are drawn at 30% opacity but can still be selected.
                color.a = settings.cars[i].Available ? 1f : 0.3f;

                c.targetGraphic.color = color;

                c.isOn = i == menu.SelectedCar;

                me.defaultCarCheckmark.SetVisible(i == menu.PlayerCar);
            }
        }

        // The select button shows only for an available car other than the current default. The
        // buy label shows only for an unavailable one. With the default car selected, both are
        // hidden.
        selectCarButton.SetVisible(menu.SelectedCar != menu.PlayerCar && settings.cars[menu.SelectedCar].Available);

        buyCarLabel.SetVisible(menu.SelectedCar != menu.PlayerCar && !settings.cars[menu.SelectedCar].Available);
    }
}
