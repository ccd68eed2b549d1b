/*
 * Spawns one inactive model per configured car under carPlace, in settings order, so child index i
 * is car i. Only the selected car's model is shown. SelectedCar and PlayerCar are indices into
 * settings.cars, PlayerCar is persisted through GameState.DefaultCar by id, and every change calls
 * MainMenuUI.UpdateUI.
 */
using UnityEngine;

public class MenuCarManager : MonoBehaviour
{
    public Transform carPlace;

    public int SelectedCar { get; set; }

    public int PlayerCar { get; set; }

    CarSettings settings;

    MainMenuUI ui;

    void Start()
    {
        settings = CarSettings.Instance;

        ui = FindObjectOfType<MainMenuUI>();

        // With no saved default, the first configured car becomes the default.
        if (string.IsNullOrEmpty(GameState.DefaultCar) && settings.cars.Count > 0)
        {
            GameState.DefaultCar = settings.cars[0].id;
        }

        for (int i = 0; i < settings.cars.Count; i++)
        {
            if (settings.cars[i].id.Equals(GameState.DefaultCar))
            {
                // If no id matches the saved default, both indices stay 0.
                SelectedCar = PlayerCar = i;
            }

            // Menu models have fuel logic disabled and start hidden. SelectCar decides which one
            // is shown.
            var car = settings.cars[i].InstantiateGameModel(carPlace.position, carPlace.rotation, carPlace, false);

            var tuning = car.GetComponent<TuningController>();

            tuning.Initialize();

            tuning.Load();

            car.GetComponent<Gasoline>().enabled = false;

            car.SetActive(false);
        }

        SelectCar(SelectedCar);
    }

    public void SelectCar(int index)
    {
        for (int i = 0; i < carPlace.childCount; i++)
        {
            carPlace.GetChild(i).gameObject.SetActive(i == index);
        }

        // Only a switch to a different car resets its position and kills its engine. The first
        // call from Start selects the current index and skips this.
        if (SelectedCar != index)
        {
            carPlace.GetChild(index).position = carPlace.position;

            carPlace.GetChild(index).GetComponent<RCC_CarControllerV3>().KillEngine();
        }

        SelectedCar = index;

        ui.UpdateUI();
    }

    public void MarkCarAsDefault()
    {
        PlayerCar = SelectedCar;

        GameState.DefaultCar = settings.cars[PlayerCar].id;

        ui.UpdateUI();
    }
}
