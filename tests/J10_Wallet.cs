using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class J10 : GameTest
    {
        [Fact]
        public void J10_Wallet()
        {
            Load(GameHost.Scenes.CityScene);
            var money = Find<PlayerMoney>();
            var texts = new List<string>();
            var changes = new List<int>();
            money.onMoneyUpdate.AddListener(texts.Add);
            money.onMoneyChanged.AddListener(changes.Add);

            money.AddMoney(100);
            Assert.True(money.GetMoney(30));
            Assert.False(money.GetMoney(500));

            Assert.Equal(70, money.Money);
            Assert.Equal(new[] { "100", "70" }, texts);
            Assert.Equal(new[] { 100, -30 }, changes);
            string key = "player_money".GetHashCode().ToString();
            Assert.Equal(70, System.BitConverter.ToInt32(System.Convert.FromBase64String(PlayerPrefs.GetString(key)), 0));

            Load(GameHost.Scenes.CityScene);
            Assert.Equal(70, Find<PlayerMoney>().Money);
        }
    }
}
