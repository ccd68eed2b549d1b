/*
 * Exercises the city economy and car ownership. This covers the gas station with its fuel lid and
 * payment, refuelling by rewarded ad, the wallet and money pickups, buying and delivering cars at
 * the dealer, choosing the default car in the menu, and the car service. Tests move the player or
 * the car into trigger areas with MoveTo and press UI through Click or button events. They then
 * check PlayerMoney balances, saved prefs and GlobalEvents notifications. When a payment is tried
 * without enough money, the shop GUI is expected to open and nothing else to change. Reloading the
 * scene then confirms what was saved.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameHost.Scenes;

namespace Tests
{
    public class Jobs8 : GameTest
    {
        [Fact]
        public void J07_RefuelAtGasStationAndPay()
        {
            Load(CityScene);
            var station = Find<GasStation>();
            var money = Find<PlayerMoney>();
            var gas = CurrentCar.GetComponent<Gasoline>();
            int refuels = 0;
            GlobalEvents.GlobalDelegate counter = () => refuels++;
            GlobalEvents.onRefuelCarInGasStation += counter;
            // A quarter tank makes the expected price 750 and leaves room for a full refill.
            gas.gasoline = 0.25f;

            MoveTo(CurrentCar, station.transform.position);
            Assert.True(station.CarInPlace);
            Assert.Equal("750", station.paymentDialog.priceText.text);
            Assert.True(station.pistolThumb.gameObject.activeSelf);

            // Taking the pistol while the fuel lid is closed fails and raises a popup with the
            // hint text.
            station.pistolThumb.OnInteract();
            Host.Step();
            Assert.False(station.PistolInCar);
            Assert.Contains(Object.FindObjectsOfType<UIPopup>(), p => p.message.text == "Open the fuel lid first.");

            // Opening the GAS_TANK part and waiting a second lets the lid open. The pistol is then
            // parented to the lid and placed within 0.2 of it.
            var lid = CurrentCar.GetComponent<CarBehaviour>().Get(CarPartType.GAS_TANK);
            lid.GetComponent<InteractiveCarPart>().Interact();
            Host.Run(1);
            station.pistolThumb.OnInteract();
            Host.Run(1);
            Assert.True(station.PistolInCar);
            Assert.Same(lid.transform, station.pistol.parent);
            Assert.True((lid.transform.position - station.pistol.position).magnitude < 0.2f);

            // Walking to the payment collider opens the dialog. Paying with no money opens the
            // shop and leaves the fuel at 0.25.
            MoveTo(Player, station.paymentPlaceCollider.transform.position);
            Assert.True(station.paymentDialog.gameObject.activeSelf);
            Click(station.paymentDialog, "Pay");
            Assert.True(ShopBehaviour.Instance.gui.IsShown);
            Assert.Equal(0.25f, gas.gasoline);

            // With 1000 added, paying 750 leaves 250, fills the tank to at least 1, raises one
            // refuel event and closes the dialog. The counter is removed before the asserts.
            money.AddMoney(1000);
            Click(station.paymentDialog, "Pay");
            GlobalEvents.onRefuelCarInGasStation -= counter;
            Assert.Equal(250, money.Money);
            Assert.True(gas.gasoline >= 1f);
            Assert.Equal(1, refuels);
            Assert.False(station.paymentDialog.gameObject.activeSelf);

            // Leaving and coming back reopens the dialog. Paying with the tank already full
            // charges nothing, so 250 + 1000 stays 1250.
            money.AddMoney(1000);
            MoveTo(Player, Vector3.zero);
            MoveTo(Player, station.paymentPlaceCollider.transform.position);
            Click(station.paymentDialog, "Pay");
            Assert.Equal(1250, money.Money);
        }

        [Fact]
        public void J08_RefuelByARewardedAd()
        {
            Load(CityScene);
            var gas = CurrentCar.GetComponent<Gasoline>();
            // Marks the player as in the car through the global event, without the door sequence,
            // so the in-car fuel UI is live.
            GlobalEvents.OnPlayerInCarStateChanged(true, CurrentCar.GetComponent<RCC_EnterExitCar>());
            gas.gasoline = 0.5f;
            int rewards = 0;
            GlobalEvents.GlobalDelegate counter = () => rewards++;
            GlobalEvents.onWatchedRefuelReward += counter;

            var ui = Find<GasolineUI>();
            // With all three ad networks not ready, Refuel changes nothing. Once they are ready,
            // one click and a step add 0.2, from 0.5 to 0.7, and fire one reward event.
            UnityEngine.Advertisements.Advertisement.ready = AdColony.ready = ChartboostSDK.Chartboost.ready = false;
            Click(ui, "Refuel");
            UnityEngine.Advertisements.Advertisement.ready = AdColony.ready = ChartboostSDK.Chartboost.ready = true;
            Assert.Equal(0.5f, gas.gasoline);
            Click(ui, "Refuel");
            Host.Step();
            GlobalEvents.onWatchedRefuelReward -= counter;
            Assert.Equal(0.7f, gas.gasoline, 3);
            Assert.Equal(1, rewards);
        }

        [Fact]
        public void J10_WalletAndMoneyPickups()
        {
            Load(CityScene);
            var money = Find<PlayerMoney>();
            var texts = new List<string>();
            var changes = new List<int>();
            money.onMoneyUpdate.AddListener(texts.Add);
            money.onMoneyChanged.AddListener(changes.Add);

            // Starting from zero: adding 100, then taking 30 succeeds and taking 500 fails,
            // leaving 70. The failed take raises neither event, so the texts are "100" then "70"
            // and the changes are +100 then -30.
            money.AddMoney(100);
            Assert.True(money.GetMoney(30));
            Assert.False(money.GetMoney(500));

            Assert.Equal(70, money.Money);
            Assert.Equal(new[] { "100", "70" }, texts);
            Assert.Equal(new[] { 100, -30 }, changes);
            // The balance is saved as base64 of the int's BitConverter bytes under the hashed key
            // player_money, and decoding it must give 70.
            Assert.Equal(70, System.BitConverter.ToInt32(System.Convert.FromBase64String(PlayerPrefs.GetString("player_money".GetHashCode().ToString())), 0));

            var picked = new List<WorldPickupItem>();
            GlobalEvents.onWorldItemPickedUp += picked.Add;
            // The single static pickup adds 500 (70 to 570), reports itself through
            // onWorldItemPickedUp, deactivates and saves city_money_0_picked_up as 1.
            var item = Object.FindObjectsOfType<MoneyPickup>().Single(p => p.isStatic);
            MoveTo(Player, item.transform.position);
            Assert.Equal(570, money.Money);
            Assert.Equal(new WorldPickupItem[] { item }, picked);
            Assert.False(item.gameObject.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("city_money_0_picked_up"));

            // The spawner holds exactly one pickup. Walking over it, away and back adds 100 only
            // once (570 to 670). The picked list still holds only the static item, so this pickup
            // raises no world-pickup event.
            var spawned = Find<WorldPickup>().GetComponentsInChildren<MoneyPickup>();
            Assert.Single(spawned);
            MoveTo(Player, spawned[0].transform.position);
            MoveTo(Player, Vector3.zero);
            MoveTo(Player, spawned[0].transform.position);
            GlobalEvents.onWorldItemPickedUp -= picked.Add;
            Assert.Equal(670, money.Money);
            Assert.Single(picked);
            Assert.False(spawned[0].gameObject.activeSelf);

            // After the reload the balance stays 670 and the static pickup is gone, since its
            // picked-up flag was saved. GetAll then empties the wallet.
            Load(CityScene);
            Assert.Equal(670, Find<PlayerMoney>().Money);
            Assert.DoesNotContain(Object.FindObjectsOfType<MoneyPickup>(), p => p.isStatic);
            Find<PlayerMoney>().GetAll();
            Assert.Equal(0, Find<PlayerMoney>().Money);

            var world = Find<WorldPickup>();
            // Disabling and re-enabling the spawner respawns its pickups. With count set to 5,
            // three MoneyPickup children are expected.
            world.count = 5;
            world.enabled = false;
            world.enabled = true;
            Assert.Equal(3, world.GetComponentsInChildren<MoneyPickup>().Length);
        }

        /// <summary>
        /// Finds the dealer place for the car id and moves the player to a fixed point away from it
        /// first. Arriving then counts as entering the place again, even when the previous call
        /// stood on another place. Returns the shared dialog.
        /// </summary>
        static DealerCarDialogUI EnterDealer(string id)
        {
            var place = Find<CarManager>().GetComponentsInChildren<DealerSpawnPlace>().First(p => p.state.id == id);
            MoveTo(Player, new Vector3(0, 0, 30));
            MoveTo(Player, place.transform.position);
            return Find<DealerCarDialogUI>();
        }

        [Fact]
        public void J11_BuyACarAtTheDealer()
        {
            Load(CityScene);
            var money = Find<PlayerMoney>();
            var bought = new List<string>();
            GlobalEvents.GlobalDelegate<CarState> record = car => bought.Add(car.id);
            GlobalEvents.onCarBought += record;

            // Pickup costs 15000. With no money, the buy click opens the shop and records no
            // purchase.
            var dialog = EnterDealer("pickup");
            Assert.Equal("Pickup", dialog.carNameText.text);
            Assert.Equal("15000", dialog.priceText.text);
            dialog.buyButton.onClick.Invoke();
            Assert.True(ShopBehaviour.Instance.gui.IsShown);
            Assert.Empty(bought);

            // 20000 - 15000 leaves 5000. The car becomes available, and its bought date lies
            // within the accepted range of now.
            money.AddMoney(20000);
            dialog.buyButton.onClick.Invoke();
            Assert.Equal(5000, money.Money);
            var pickup = CarSettings.Instance.FindCarById("pickup");
            Assert.True(pickup.Available);
            Assert.InRange(GameTimer.Now - CarManager.GetBoughtDate(pickup), 0, 100000000L);

            // Two more buy clicks follow at the remaining balance. The event list expects all
            // three ids, while the delivery rows list only Pickup and Hatchback.
            EnterDealer("hatchback").buyButton.onClick.Invoke();
            EnterDealer("sport").buyButton.onClick.Invoke();
            Host.Run(1);
            GlobalEvents.onCarBought -= record;
            Assert.Equal(new[] { "pickup", "hatchback", "sport" }, bought);
            // The dialog found earlier is expected to show the delivering panel and hide the buy
            // button after these purchases.
            Assert.True(dialog.deliveringUI.gameObject.activeSelf);
            Assert.False(dialog.buyButton.gameObject.activeSelf);
            var rows = Find<CarManagerUI>().GetComponentsInChildren<CarDeliveringUI>();
            Assert.Equal(new[] { "Pickup", "Hatchback" }, rows.Select(r => r.nameText.text));
        }

        [Fact]
        public void J12_CarDelivery()
        {
            Load(CityScene);
            var dialog = EnterDealer("hatchback");
            // Buying the hatchback starts a delivery. After one second, both the row and the
            // dialog timer read between 9:50 and 10:00, and no root-level hatchback exists yet.
            dialog.buyButton.onClick.Invoke();
            Host.Run(1);
            var row = Find<CarDeliveringUI>();
            Assert.Equal("Hatchback", row.nameText.text);
            Assert.Matches("^(9:5[0-9]|10:00)$", row.timeText.text);
            Assert.Matches("^(9:5[0-9]|10:00)$", dialog.timerText.text);
            Assert.DoesNotContain(Object.FindObjectsOfType<CarStateHolder>(), h => h.state.id == "hatchback" && h.transform.parent == null);

            var rewarded = new List<string>();
            GlobalEvents.GlobalDelegate<CarState> record = car => rewarded.Add(car.id);
            GlobalEvents.onWatchedSppedUpDeliveryReward += record;
            // The speed-up reward fires once with the hatchback. It removes the delivery row,
            // shows the bought panel and spawns the car at the third GarageSpawnPlace, index 2.
            dialog.speedUpButton.onClick.Invoke();
            Host.Run(1);
            GlobalEvents.onWatchedSppedUpDeliveryReward -= record;
            Assert.Equal(new[] { "hatchback" }, rewarded);
            Assert.Null(Find<CarDeliveringUI>());
            Assert.True(dialog.boughtUI.gameObject.activeSelf);
            var spawned = Object.FindObjectsOfType<CarStateHolder>().Single(h => h.state.id == "hatchback" && h.transform.parent == null);
            Assert.Equal(Find<CarManager>().GetComponentsInChildren<GarageSpawnPlace>()[2].transform.position, spawned.transform.position);

            // After the reload the hatchback is among the player's cars.
            Load(CityScene);
            Assert.Contains(Find<CarManager>().playerCars, c => c.GetComponent<CarStateHolder>().state.id == "hatchback");
        }

        [Fact]
        public void J13_MainMenuChooseTheDefaultCar()
        {
            // Sport is made available, with a bought time set far enough back before the menu
            // loads that the menu offers it for selection.
            CarSettings.Instance.FindCarById("sport").Available = true;
            ExtendedPrefs.SetLong("car_bought_sport".GetHashCode().ToString(), GameTimer.Now - 600000000000L);
            Load(MenuScene);
            var ui = Find<MainMenuUI>();
            var menu = Find<MenuCarManager>();
            // One active toggle per car, and the first starts with the default checkmark.
            Assert.Equal(Cars.Length, ui.carToggles.Count(t => t.gameObject.activeSelf));
            Assert.True(ui.carToggles[0].defaultCarCheckmark.IsShown);

            // Selecting toggle 1 shows its model, hides model 0, and shows the buy label instead
            // of the select button.
            ui.carToggles[1].toggle.isOn = true;
            Assert.Equal(1, menu.SelectedCar);
            Assert.True(menu.carPlace.GetChild(1).gameObject.activeSelf);
            Assert.False(menu.carPlace.GetChild(0).gameObject.activeSelf);
            Assert.True(ui.buyCarLabel.IsShown);
            Assert.False(ui.selectCarButton.IsShown);

            // Toggle 3, the sport car, offers the select button. Choosing it saves player_car,
            // moves the checkmark from toggle 0 to 3 and hides the button.
            ui.carToggles[3].toggle.isOn = true;
            Assert.False(ui.buyCarLabel.IsShown);
            Assert.True(ui.selectCarButton.IsShown);
            Click(ui.selectCarButton, "SelectButton");
            Assert.Equal("sport", PlayerPrefs.GetString("player_car"));
            Assert.True(ui.carToggles[3].defaultCarCheckmark.IsShown);
            Assert.False(ui.carToggles[0].defaultCarCheckmark.IsShown);
            Assert.False(ui.selectCarButton.IsShown);

            // Play loads the city with the chosen car as the current car.
            Click(ui, "Play");
            Host.Step();
            Assert.Equal("sport", CurrentCar.GetComponent<CarStateHolder>().state.id);
        }

        [Fact]
        public void J14_CarServiceRepairAndTuning()
        {
            Load(CityScene);
            var money = Find<PlayerMoney>();
            var service = Find<CarService>();
            var ui = Find<CarServiceUI>();
            var car = CurrentCar;
            var tuning = car.GetComponent<TuningController>();
            // Damage is set to 1.5 with repaired false. Entering through the global event and
            // driving into the service switches to the service camera, hides the player and the
            // Sun, and locks engine tuning.
            car.DamageValue = 1.5f;
            car.repaired = false;
            GlobalEvents.OnPlayerInCarStateChanged(true, car.GetComponent<RCC_EnterExitCar>());
            MoveTo(car, service.transform.position);
            Assert.False(Player.gameObject.activeSelf);
            Assert.Contains(Object.FindObjectsOfType<Camera>(), c => c.transform.parent == service.transform);
            Assert.False(Find<Sun>());
            Assert.False(ui.engine.ui.button.interactable);
            // Repair costs 500. It is refused with no money; from 3100 it leaves 2600, zeroes
            // damage and unlocks engine tuning.
            Assert.Equal(500, service.ApplyCost);
            Click(ui.repair.ui, "RepairNow");
            Assert.True(ShopBehaviour.Instance.gui.IsShown);
            money.AddMoney(3100);
            Click(ui.repair.ui, "RepairNow");
            Assert.Equal(2600, money.Money);
            Assert.Equal(0f, car.DamageValue);
            Assert.True(ui.engine.ui.button.interactable);

            // Engine option 1 previews torque 1000 at a cost of 2000. Apply charges it, 2600 -
            // 2000 = 600, and saves 2 under the hashed sedan_engine_tear key.
            ui.engine.ui.button.onClick.Invoke();
            ui.engine.ui.main.GetComponentsInChildren<ServiceButton>()[1].button.onClick.Invoke();
            Assert.Equal(1000, car.engineTorque);
            Assert.Equal(2000, service.ApplyCost);
            Click(ui.engine.ui, "Apply");
            Assert.Equal(600, money.Money);
            Assert.Equal(2, PlayerPrefs.GetInt("sedan_engine_tear".GetHashCode().ToString()));
            // With camber enabled in the config, SetWheelCamber(1) is expected to give every wheel
            // a camber of 0.05, to three decimals, still in place after Back.
            tuning.config.wheelCamber = true;
            service.SetWheelCamber(1f);

            Click(ui.engine.ui, "Back");
            Assert.All(car.GetComponentsInChildren<RCC_WheelCollider>(), w => Assert.Equal(0.05f, w.camber, 3));
            tuning.config.wheelCamber = false;
            // Colour index 2 is previewed but not applied, so Back reverts it to 0.
            ui.chasisColor.ui.button.onClick.Invoke();
            ui.chasisColor.ui.main.GetComponentsInChildren<ServiceButton>()[2].button.onClick.Invoke();
            Assert.Equal(2, tuning.currentState.ChasisColor);
            Click(ui.chasisColor.ui, "Back");
            Assert.Equal(0, tuning.currentState.ChasisColor);

            // The plate is set through onEndEdit as typed text would be. At a cost of 500, Apply
            // leaves 100. A second edit left with Back keeps the applied number.
            ui.number.ui.button.onClick.Invoke();
            var field = ui.number.ui.GetComponentInChildren<UnityEngine.UI.InputField>();
            field.onEndEdit.Invoke(field.text = "KX 7781");
            Assert.Equal(500, service.ApplyCost);
            Click(ui.number.ui, "Apply");
            Assert.Equal(100, money.Money);
            ui.number.ui.button.onClick.Invoke();
            field.onEndEdit.Invoke(field.text = "AB 1234");
            Click(ui.number.ui, "Back");
            Assert.Equal("KX 7781", tuning.currentState.Number);
            // Exiting the service keeps the player hidden, since they are still in the car, and
            // brings the Sun back. Driving onto a dealer place in the car opens no dealer dialog.
            ui.OnExitPressed();
            Assert.False(Player.gameObject.activeSelf);
            Assert.True(Find<Sun>());
            MoveTo(car, Find<DealerSpawnPlace>().transform.position);
            Assert.False(Find<DealerCarDialogUI>());

            // The reload keeps the applied torque and the saved plate.
            Load(CityScene);
            Assert.Equal(1000, CurrentCar.engineTorque);
            Assert.Equal("KX 7781", CurrentCar.GetComponent<TuningController>().savedState.Number);
        }
    }
}
