using System.Collections.Generic;
using System.Linq;
using GameHost;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class Jobs14 : GameTest, System.IDisposable
    {
        readonly System.IO.StringWriter log = new System.IO.StringWriter();
        public Jobs14() { System.Console.SetOut(log); }
        public void Dispose() { System.IO.File.AppendAllText("/tmp/j14.log", log.ToString()); }

        static GameObject Player
        {
            get { return Find<GameController>().player.gameObject; }
        }

        static RCC_CarControllerV3 Car
        {
            get { return Find<GameController>().CurrentCar.controller; }
        }

        static void Place(GameObject go, Vector3 position)
        {
            go.transform.SetPositionAndRotation(position, Quaternion.identity);
            Host.Step();
        }

        static T Named<T>(string name) where T : Component
        {
            return Object.FindObjectsOfType<T>().First(c => c.name == name);
        }

        [Fact]
        public void J40_Drowning()
        {
            Load(Scenes.CityScene);
            var lake = Find<DrowningController>();
            var ui = Find<DrowningUI>();
            int drowned = 0;
            GlobalEvents.GlobalDelegate onDrowned = () => drowned++;
            GlobalEvents.onPlayerDrowned += onDrowned;
            try
            {
                Place(Car.gameObject, Scenes.LakePlace + new Vector3(0, -3, 0));
                Assert.False(lake.IsPlayerDrowning);

                Place(Player, Scenes.LakePlace + new Vector3(0, -3, 0));
                Host.Run(2f);
                Assert.True(lake.IsPlayerDrowning);
                Assert.True(ui.ui.IsShown);
                Assert.InRange(ui.drowningImage.fillAmount, 0.38f, 0.42f);
                Assert.Equal("3.0", ui.timerText.text);

                Place(Player, Scenes.LakePlace + Vector3.left * 40);
                Host.Run(5f);
                Assert.False(lake.IsPlayerDrowning);
                Assert.False(ui.ui.IsShown);
                Assert.False(lake.drownedUI.IsShown);
                Assert.Equal(0, drowned);

                Place(Player, Scenes.LakePlace + new Vector3(0, -3, 0));
                Host.Run(5.1f);
                Assert.True(lake.IsPlayerDrowned);
                Assert.True(lake.drownedUI.IsShown);
                Assert.Equal(1, drowned);
                Assert.True(AudioListener.volume < 1f);
            }
            finally
            {
                GlobalEvents.onPlayerDrowned -= onDrowned;
            }
        }

        [Fact]
        public void J41_PoliceSpeedTrap()
        {
            Load(Scenes.CityScene);
            var post = Find<PolicePost>();
            var ui = Find<PoliceUI>();
            var money = Find<PlayerMoney>();
            var policeman = post.GetComponentInChildren<Policeman>();
            var model = policeman.GetComponentInChildren<Animator>();
            var siren = post.GetComponentInChildren<Horn>().source;
            var arrests = new List<string>();
            GlobalEvents.GlobalDelegate<string> onArrested = arrests.Add;
            GlobalEvents.onPlayerArrested += onArrested;
            try
            {
                var car = Car;
                Find<GlobalEventsBehaviour>().OnPlayerEnterCar(car.GetComponent<RCC_EnterExitCar>());
                money.AddMoney(150);
                Place(car.gameObject, Scenes.PolicePlace + new Vector3(0, 0, -50));
                car.GetComponent<Rigidbody>().velocity = Vector3.forward * (120 / 3.6f);
                Host.Run(0.4f);
                Assert.True(ui.ui.IsShown);
                Assert.Equal("90", ui.speedText.text);
                Assert.False(post.IsCarStopped);

                Host.Run(1.2f);
                Assert.True(post.IsCarStopped);
                Assert.True(ui.stopUI.IsShown);
                Assert.Equal("Speed limit exceeded", ui.reasonText.text);
                Assert.Equal("100", ui.priceText.text);
                Assert.Equal(1, model.GetInteger("stage"));
                Assert.True(siren.isPlaying);
                Assert.Equal(new[] { PolicePost.SPEED_LIMIT_REACHED }, arrests);

                ButtonIn(ui.stopUI, "Pay").onClick.Invoke();
                Host.Run(1f);
                Assert.Equal(50, money.Money);
                Assert.False(post.IsCarStopped);
                Assert.False(ui.stopUI.IsShown);
                Assert.Equal(0, model.GetInteger("stage"));
                Assert.False(siren.isPlaying);

                ((Hittable)policeman).Hit(null, Player);
                Assert.Equal(PolicePost.POLICEMAN_HIT, arrests.Last());
                Assert.Equal("Assault on a police officer", ui.reasonText.text);
                Assert.Equal("500", ui.priceText.text);
                ButtonIn(ui.stopUI, "Pay").onClick.Invoke();
                Assert.Equal(50, money.Money);
                Assert.True(ShopBehaviour.Instance.gui.IsShown);

                ButtonIn(ui.stopUI, "Surrender").onClick.Invoke();
                Host.Step(3);
                Assert.True(post == null);
                Assert.NotNull(Find<PolicePost>());
            }
            finally
            {
                GlobalEvents.onPlayerArrested -= onArrested;
            }
        }

        static Button ButtonIn(GUIGroup group, string name)
        {
            return group.GetComponentsInChildren<Button>(true).First(b => b.name == name);
        }
    }
}
