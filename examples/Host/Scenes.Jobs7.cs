/*
 * Builds the interactive thumb prefabs and fits out the car and city scene objects for these jobs.
 * Register7 registers two prefab builders that share ThumbPrefabOf and differ only in its toggle
 * flag. CarParts7 gives a car a map icon, a thumb for each car part, emergency and horn thumbs,
 * and dashboard needles with labels. CityParts7 sets up the thumb canvas, the in-car interaction
 * probe, the car canvas toggles and the fuel gauge fill.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    // The city and car parts of jobs J01–J09: interactive thumbs, in-car controls, dashboard and fuel gauge.
    public static partial class Scenes
    {
        public const string ButtonThumbPrefab = "UI/ButtonThumb";
        public const string ToggleThumbPrefab = "UI/ToggleThumb";

        static void Register7()
        {
            Host.RegisterPrefab(ButtonThumbPrefab, root => ThumbPrefabOf(root, false));
            Host.RegisterPrefab(ToggleThumbPrefab, root => ThumbPrefabOf(root, true));
        }

        static void ThumbPrefabOf(GameObject root, bool toggle)
        {
            root.AddComponent<RectTransform>();
            // The one Image serves as the thumb's image and as the selectable's target graphic.
            var image = root.AddComponent<Image>();
            if (toggle)
            {
                root.AddComponent<InteractiveThumbToggle>().image = image;
                // This GetComponent and the Selectable one below only find something if the added
                // thumb component has left a Toggle or another Selectable on root.
                root.GetComponent<Toggle>().graphic = Add<Image>("Checkmark", root);
            }
            else
                root.AddComponent<InteractiveThumbButton>().image = image;
            root.GetComponent<Selectable>().targetGraphic = image;
        }

        static void CarParts7(GameObject car)
        {
            car.AddComponent<CarMapProjectable>().icon = Resources.Load<Sprite>("Icons/Car");

            var parts = car.GetComponentsInChildren<CarPart>();
            // Needs a DOOR_FL part among the car's children, because Array.Find gives null when no
            // part matches and GetComponent is then called on it.
            var doorFL = System.Array.Find(parts, p => p.type == CarPartType.DOOR_FL).GetComponent<InteractiveCarPart>();
            foreach (var part in parts)
            {
                var thumb = ThumbOf<CarPartThumb>("Thumb", part.gameObject, new Vector3(0, 1, 0));
                thumb.attachedObject = part.GetComponent<InteractiveCarPart>();
                // The hood's thumb is tied to the front-left door and set to show when that door
                // is open.
                if (part.type == CarPartType.HOOD)
                {
                    thumb.dependedObject = doorFL;
                    thumb.visibleOnOpenDepended = true;
                }
            }
            // The emergency thumb uses the toggle prefab, while the canvas default set in
            // CityParts7 is the button prefab.
            ThumbOf<EmergencyThumb>("EmergencyThumb", car, new Vector3(0, 1.1f, 0.6f)).prefab = Resources.Load<GameObject>(ToggleThumbPrefab);
            ThumbOf<HornThumb>("HornThumb", car, new Vector3(-0.4f, 1f, 0.5f));

            var dashboard = Add<Dashboard>("Dashboard", car);
            dashboard.rpm.transform = Go("RpmNeedle", dashboard.gameObject).transform;
            dashboard.rpm.text = Label("Rpm", dashboard.gameObject);
            dashboard.speed.transform = Go("SpeedNeedle", dashboard.gameObject).transform;
            dashboard.speed.text = Label("Speed", dashboard.gameObject);
        }

        static void CityParts7()
        {
            var canvas = Add<InteractiveCanvas>("InteractiveCanvas");
            canvas.container = Go("Thumbs", canvas.gameObject).transform;
            canvas.defaultPrefab = Resources.Load<GameObject>(ButtonThumbPrefab);

            var carCamera = Object.FindObjectOfType<RCC_Camera>();
            var inCar = Add<PlayerBehaviour>("InCarPlayer", carCamera.gameObject);
            inCar.radius = 4;
            // A mask with one bit set; if InteractiveLayer were 8, the mask would be 256.
            inCar.interactiveLayer = 1 << InteractiveLayer;

            var carCanvas = Object.FindObjectOfType<CarCanvas>();
            ToggleOf("Emergency", carCanvas.gameObject).onValueChanged.AddListener(carCanvas.OnEmergencyEnabled);
            ToggleOf("Horn", carCanvas.gameObject).onValueChanged.AddListener(carCanvas.OnHornEnabled);

            var gasolineUI = Object.FindObjectOfType<GasolineUI>();
            var fill = Add<GasolineImageFillGradient>("Fill", gasolineUI.gameObject).GetComponent<Image>();
            // Each fuel change is written straight into the fill, and Image clamps fillAmount to
            // the range 0 to 1.
            gasolineUI.onGasolineChanged.AddListener(value => fill.fillAmount = value);
        }
    }
}
