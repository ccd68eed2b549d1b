/*
 * Builds the money pickups, the gas station and the car service for the city scene. Register8
 * registers a money pickup prefab. CityParts8 places one fixed pickup and a WorldPickup whose only
 * prefab is that registered one, then builds the gas station and the car service, with both sets
 * of UI under one MoneyCanvas. Entry to the station and the service is driven by layer-filtered
 * trigger callbacks. The car service UI is a tree made by CategoryOf: the Categories panel's main
 * area holds the menu button of every other category.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace GameHost
{
    // The city parts of jobs J07, J08, J10–J14: gas station, money pickups, car service.
    public static partial class Scenes
    {
        public const string MoneyPickupPrefab = "Pickups/Money";

        static void Register8()
        {
            // Prefab copies carry 100 money, are not static and have a null id. The hand-placed
            // pickup in CityParts8 has 500 money, is static and has its own id.
            Host.RegisterPrefab(MoneyPickupPrefab, root => PickupOf(root, 100, false, null));
        }

        static void CityParts8()
        {
            // Shared parent for the gas station payment dialog and all car service panels.
            var canvas = Add<Canvas>("MoneyCanvas").gameObject;

            var managerUI = Object.FindObjectOfType<CarManagerUI>();
            ButtonOf("SpeedUp", managerUI.speedUpDialog.gameObject).onClick.AddListener(managerUI.OnSpeedUpButtonClick);
            BuildGasStation(canvas);

            var pickup = Go("MoneyPickup");
            pickup.transform.position = new Vector3(20, 0, -10);
            PickupOf(pickup, 500, true, "city_money_0");
            var world = Add<WorldPickup>("WorldPickup");
            world.transform.position = new Vector3(-20, 0, -20);
            var points = Add<Points>("Points", world.gameObject);
            // Three points, Point0 to Point2, at x offsets 0, 5 and 10.
            for (int i = 0; i < 3; i++)
                points.points.Add(PointOf("Point" + i, points.gameObject, new Vector3(i * 5f, 0, 0)));
            // Loaded by the same path constant that Register8 registers a builder for.
            world.prefabs = new[] { Resources.Load<GameObject>(MoneyPickupPrefab) };

            Add<Light>("Sun").gameObject.AddComponent<Sun>();
            BuildCarService(canvas);
        }

        /// <summary>
        /// The sphere is a 1-unit trigger, and the pickup's mask has only the PlayerLayer bit set.
        /// </summary>
        static void PickupOf(GameObject root, int money, bool isStatic, string id)
        {
            var sphere = root.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            sphere.radius = 1;
            var item = root.AddComponent<MoneyPickup>();
            item.money = money;
            item.isStatic = isStatic;
            item.id = id;
            item.mask = 1 << PlayerLayer;
        }

        static void BuildGasStation(GameObject canvas)
        {
            var station = Add<GasStation>("GasStation");
            station.transform.position = new Vector3(40, 0, 0);
            station.titleTextId = "gas_station_title";
            station.openGasTankTextId = "gas_open_tank";
            station.putPistolTargetTextId = "gas_put_pistol";
            station.getPistolTargetTextId = "gas_get_pistol";

            // A 4×2×6 trigger on CarLayer: entering calls OnCarInPlace(true) and leaving calls
            // OnCarInPlace(false), so the station follows whether a car is parked.
            var carPlace = TriggerOf("CarPlace", station.gameObject, Vector3.zero, new Vector3(4, 2, 6), CarLayer);
            carPlace.enter.AddListener(() => station.OnCarInPlace(true));
            carPlace.exit.AddListener(() => station.OnCarInPlace(false));
            station.carPlaceCollider = carPlace.GetComponent<Collider>();
            station.carPlaceIndicator = Go("Indicator", carPlace.gameObject).AddComponent<MeshRenderer>();

            // A 2×2×2 trigger offset to (8, 0, 6) that reports the player on foot in the same
            // on/off way.
            var payment = TriggerOf("PaymentPlace", station.gameObject, new Vector3(8, 0, 6), new Vector3(2, 2, 2), PlayerLayer);
            payment.enter.AddListener(() => station.OnPlayerInPaymentPlace(true));
            payment.exit.AddListener(() => station.OnPlayerInPaymentPlace(false));
            station.paymentPlaceCollider = payment.GetComponent<Collider>();
            station.paymentPlaceIndicator = Go("Indicator", payment.gameObject).AddComponent<MeshRenderer>();
            station.girlTarget = Add<CameraTarget>("GirlTarget", payment.gameObject);
            station.girlTarget.title = "target_gas_station";

            var pump = Go("Pump", station.gameObject);
            pump.transform.localPosition = new Vector3(3, 0, 0);
            pump.AddComponent<MeshRenderer>();
            pump.AddComponent<RenderVisibility>();
            Add<UltimateRope>("Hose", pump);
            station.pistol = PointOf("Pistol", pump, new Vector3(0, 1, 0));
            station.pistolTarget = Add<CameraTarget>("PistolTarget", pump);
            var thumbObject = Go("PistolThumb", pump);
            // Placed on InteractiveLayer, the layer selected by the mask of the in-car
            // PlayerBehaviour in CityParts7, with a 0.3-radius collider 1.2 units above the pump.
            thumbObject.layer = InteractiveLayer;
            thumbObject.transform.localPosition = new Vector3(0, 1.2f, 0);
            thumbObject.AddComponent<SphereCollider>().radius = 0.3f;
            // The thumb is stored in the station's field and also cast back to
            // InteractiveButtonThumb, so that its onClick can call OnPistolClick.
            station.pistolThumb = thumbObject.AddComponent<InteractiveButtonThumb>();
            ((InteractiveButtonThumb)station.pistolThumb).onClick.AddListener(station.OnPistolClick);

            var dialogObject = Group("PaymentDialog", canvas, false).gameObject;
            station.paymentDialog = dialogObject.AddComponent<GasStationPaymentDialog>();
            station.paymentDialog.priceText = Label("Price", dialogObject);
            ButtonOf("Pay", dialogObject).onClick.AddListener(station.paymentDialog.OnButtonClick);
        }

        static void BuildCarService(GameObject canvas)
        {
            var service = Add<CarService>("CarService");
            service.transform.position = new Vector3(-40, 0, 0);
            service.carPlace = Go("CarPlace", service.gameObject).transform;
            service.door = Add<InteractiveTransform>("Door", service.gameObject);
            service.door.transform.localPosition = new Vector3(0, 2, 5);
            service.door.rotateOnInteract = true;
            service.door.targetLocalRotation = new Vector3(-90, 0, 0);
            // Only objects on CarLayer inside this 6×3×10 trigger call EnterService; no exit
            // listener is added.
            var entrance = TriggerOf("Entrance", service.gameObject, Vector3.zero, new Vector3(6, 3, 10), CarLayer);
            entrance.enter.AddListener(service.EnterService);
            var camera = Go("ServiceCamera", service.gameObject);
            camera.AddComponent<Camera>();
            // The service camera orbits the car place transform.
            camera.AddComponent<MouseOrbitImproved>().target = service.carPlace;

            var ui = Add<CarServiceUI>("CarServiceUI", canvas);
            ui.baseUI = Group("BaseUI", canvas);
            // The root category: a null menu and zero options give it no menu button, no Back, no
            // Apply and no option buttons. Its Exit button is added right after.
            ui.categories = CategoryOf(service, ui, "Categories", null, null, 0);
            ui.categories.isDefault = true;
            ButtonOf("Exit", ui.categories.ui.gameObject).onClick.AddListener(ui.OnExitPressed);
            // The root panel's main area becomes the menu where each later category puts its
            // button.
            var menu = ui.categories.ui.main.gameObject;
            // The same category goes both to the service and to the UI. Repair gets a RepairNow
            // button in place of the Apply that CategoryOf leaves out for it.
            service.repairCategory = ui.repair = CategoryOf(service, ui, "Repair", menu, null, 0);
            ButtonOf("RepairNow", ui.repair.ui.gameObject).onClick.AddListener(ui.OnCarRepairPressed);
            // Categories with 4 options get four option buttons plus an update callback.
            // GlassTint, Clirrens and Number get no options and use a slider or an input field on
            // their main area instead.
            ui.chasisColor = CategoryOf(service, ui, "ChasisColor", menu, ui.UpdateColorsUI, 4);
            ui.chasisColor.useRotation = true;
            ui.wheels = CategoryOf(service, ui, "Wheels", menu, ui.UpdateWheelsUI, 4);
            ui.wheelsColor = CategoryOf(service, ui, "WheelsColor", menu, ui.UpdateWheelsColorUI, 4);
            ui.glassTint = CategoryOf(service, ui, "GlassTint", menu, null, 0);
            Add<Slider>("Tint", ui.glassTint.ui.main.gameObject).onValueChanged.AddListener(ui.SetGlassTint);
            ui.clirrens = CategoryOf(service, ui, "Clirrens", menu, null, 0);
            Add<Slider>("Front", ui.clirrens.ui.main.gameObject).onValueChanged.AddListener(ui.SetFrontClirrens);
            Add<Slider>("Rear", ui.clirrens.ui.main.gameObject).onValueChanged.AddListener(ui.SetRearClirrens);
            ui.doors = CategoryOf(service, ui, "Doors", menu, ui.UpdateDoorsUI, 4);
            ui.engine = CategoryOf(service, ui, "Engine", menu, ui.UpdateEngineUI, 4);
            ui.suspension = CategoryOf(service, ui, "Suspension", menu, ui.UpdateSuspensionUI, 4);
            ui.brakes = CategoryOf(service, ui, "Brakes", menu, ui.UpdateBrakesUI, 4);
            ui.number = CategoryOf(service, ui, "Number", menu, null, 0);
            Add<InputField>("Number", ui.number.ui.main.gameObject).onEndEdit.AddListener(ui.SetCarNumber);
        }

        /// <summary>
        /// Builds a category object under the service and a panel under the UI, then adds parts by
        /// argument: a menu adds a menu button and Back; a menu and any name but "Repair" adds
        /// Apply; a non-null update is hooked to onUpdateCategory; options sets how many option
        /// buttons are made. Examples: Categories gets none of these, Repair gets a button and
        /// Back, and Wheels gets all four parts.
        /// </summary>
        static CarServiceCategory CategoryOf(CarService service, CarServiceUI ui, string name, GameObject menu, UnityAction update, int options)
        {
            var category = Add<CarServiceCategory>(name, service.gameObject);
            // Every category is its own camera position, and each sits at the same local offset
            // (3, 1.5, −3) from the service.
            category.cameraPos = category.transform;
            category.transform.localPosition = new Vector3(3, 1.5f, -3);
            var panel = Group(name + "UI", ui.gameObject);
            var categoryUI = category.ui = panel.gameObject.AddComponent<CarServiceCategoryUI>();
            categoryUI.ui = panel;
            categoryUI.main = Add<RectTransform>("Main", panel.gameObject);
            if (menu != null)
            {
                categoryUI.button = ButtonOf(name, menu);
                ButtonOf("Back", panel.gameObject).onClick.AddListener(ui.OnExitCategoryPressed);
            }
            if (menu != null && name != "Repair")
            {
                var apply = ButtonOf("Apply", panel.gameObject).gameObject.AddComponent<ServiceApplyButton>();
                apply.price = Group("Price", apply.gameObject);
                apply.text = Label("Text", apply.price.gameObject);
                apply.button.onClick.AddListener(ui.OnApplyPressed);
            }
            if (update != null)
                categoryUI.onUpdateCategory.AddListener(update);
            for (int i = 0; i < options; i++)
            {
                // ButtonOf's result is used to get the GameObject that takes the ServiceButton,
                // whose button field is then read back from that same object.
                var option = ButtonOf("Option" + i, categoryUI.main.gameObject).gameObject.AddComponent<ServiceButton>();
                option.button = option.GetComponent<Button>();
                option.image = Add<Image>("Icon", option.gameObject);
                option.iapButton = Add<IAPButton>("IAP", option.gameObject);
                // Uses the money, donate and free entries as they already are on the new
                // ServiceButton. Each gets its own child named "Price" with a Text label.
                foreach (var price in new[] { option.money, option.donate, option.free })
                {
                    price.ui = Add<RectTransform>("Price", option.gameObject);
                    price.text = Label("Text", price.ui.gameObject);
                }
            }
            return category;
        }
    }
}
