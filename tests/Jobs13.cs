/*
 * xUnit tests that load scenes through the test host and drive monetisation, social and meta
 * features via stubbed ad, Play Games, analytics, Android and purchasing APIs. All of those stubs
 * keep static state. Reset runs from both the constructor and Dispose, so each test starts with
 * every ad network ready and completing, zero shown counts, and empty recorded events, UI,
 * achievements, scores and Java calls. Tests press buttons by name with Click. They read ad counts
 * through Shown, whose order is Unity Ads, AdColony, Chartboost.
 */
using System;
using System.IO;
using System.Linq;
using ChartboostSDK;
using GameHost;
using GooglePlayGames;
using RALNEDEX;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit builds a new instance per test and calls Dispose after it, so the constructor and
    /// Dispose bracket every test with a Reset.
    /// </summary>
    public class Jobs13 : GameTest, IDisposable
    {
        static AdsSettingsV2 Settings { get { return AdsSettingsV2.Instance; } }

        public Jobs13()
        {
            Reset();
        }

        public void Dispose()
        {
            Reset();
            // Reset leaves delayBetweenAds alone. J35 sets it to 5 on the shared settings
            // singleton, so it is put back to zero here.
            Settings.delayBetweenAds = 0f;
        }

        static void Reset()
        {
            Advertisement.ready = Chartboost.ready = AdColony.ready = true;
            Advertisement.result = ShowResult.Finished;
            Chartboost.completes = AdColony.completes = true;
            Advertisement.shown = Chartboost.shown = AdColony.shown = 0;
            Analytics.events.Clear();
            Social.shownUI.Clear();
            PlayGamesPlatform.Instance.achievements.Clear();
            PlayGamesPlatform.Instance.increments.Clear();
            PlayGamesPlatform.Instance.scores.Clear();
            AndroidJavaObject.recordedCalls.Clear();
        }

        static void Click(string name)
        {
            // Single throws when no button, or more than one button, has this name. A missing or
            // duplicated button therefore fails the test at the click.
            UnityEngine.Object.FindObjectsOfType<Button>().Single(b => b.name == name).onClick.Invoke();
        }

        static int[] Shown()
        {
            // The order differs from Reset's: index 0 is Unity Ads, 1 is AdColony and 2 is
            // Chartboost, so { 2, 0, 1 } means two Unity Ads and one Chartboost.
            return new[] { Advertisement.shown, AdColony.shown, Chartboost.shown };
        }

        [Fact]
        public void J35_Ads()
        {
            Load(Scenes.MenuScene);
            Click("MoreGames");
            Click("AllGames");
            Find<AdsV2Helper>().OpenMarketPage();
            // URLs are recorded in call order: the two publisher-page buttons first, then the
            // market page of the app itself.
            Assert.Equal(new[] { Settings.pubLinkGP, Settings.pubLinkGP, Settings.appLinkGP }, Host.OpenedUrls);

            Settings.delayBetweenAds = 5f;
            Load(Scenes.CityScene);
            var ads = AdsManagerV2.Instance;
            // With a 5 s delay set, no interstitial appears within the first 29 s of the city
            // scene, but one does by 30.1 s.
            Host.Run(29f);
            Assert.Equal(new[] { 0, 0, 0 }, Shown());
            Host.Run(1.1f);
            Assert.Equal(new[] { 1, 0, 0 }, Shown());
            Host.Run(3.5f);
            // Only 3.5 s have passed since the first ad, which is under the 5 s delay, so ShowAd
            // refuses.
            Assert.False(ads.ShowAd());
            Host.Run(2f);
            AdColony.ready = false;
            // Now 5.5 s after the last ad, Unity Ads shows. The immediate second call is refused
            // again by the delay.
            Assert.True(ads.ShowAd());
            Assert.False(ads.ShowAd());
            Assert.Equal(new[] { 2, 0, 0 }, Shown());
            Host.Run(5.1f);
            // Unity Ads is still ready, yet this third interstitial is counted for Chartboost.
            Assert.True(ads.ShowAd());
            Assert.Equal(new[] { 2, 0, 1 }, Shown());
            Host.Run(5.1f);
            AdsSettingsV2.AdsEnabled = false;
            // With AdsEnabled false, the AdsShower path shows nothing, even though more than 5 s
            // have passed.
            Find<AdsShower>().ShowAd();
            Assert.Equal(new[] { 2, 0, 1 }, Shown());

            // Each reward adds a different power of ten, so the final sum shows exactly which
            // callbacks ran: 110 means only the 10 and the 100 paid.
            int paid = 0, failed = 0;
            AdsManagerV2.VoidDelegate fail = () => failed++;
            AdsManagerV2.onRewardWatchFail += fail;
            try
            {
                Advertisement.ready = true;
                Advertisement.result = ShowResult.Skipped;
                // A skipped video still counts as shown (returns true) but pays nothing. These
                // rewarded calls run back to back, with no time elapsed and AdsEnabled false.
                Assert.True(ads.ShowRewardedVideoWithCallback(AdShowingType.UnityAds, () => paid += 1));
                Advertisement.result = ShowResult.Finished;
                Assert.True(ads.ShowRewardedVideoWithCallback(AdShowingType.UnityAds, () => paid += 10));
                Advertisement.ready = AdColony.ready = false;
                Chartboost.ready = true;
                // USE_ORDER falls through to Chartboost because it is the only network ready. When
                // no network is ready, the call returns false and raises onRewardWatchFail once.
                Assert.True(ads.ShowRewardedVideoWithCallback(AdShowingType.USE_ORDER, () => paid += 100));
                Chartboost.ready = false;
                Assert.False(ads.ShowRewardedVideoWithCallback(AdShowingType.USE_ORDER, () => paid += 1000));
                Assert.Equal(110, paid);
                Assert.Equal(1, failed);
                // Unity Ads went from 2 to 4 with the skipped and finished videos, and Chartboost
                // from 1 to 2. The failed call showed nothing.
                Assert.Equal(new[] { 4, 0, 2 }, Shown());
                Chartboost.ready = true;
                Chartboost.completes = false;
                // A Chartboost video that does not complete is still reported as shown, but its
                // 10000 is never paid. That is why the final total is 110 + 100000.
                Assert.True(ads.ShowRewardedVideoWithCallback(AdShowingType.Chartboost, () => paid += 10000));
                Chartboost.completes = true;
                Assert.True(ads.ShowRewardedVideoWithCallback(AdShowingType.Chartboost, () => paid += 100000));
                Assert.Equal(100110, paid);
            }
            finally
            {
                // onRewardWatchFail is static, so the handler is removed even when an assert
                // throws, keeping it out of later tests.
                AdsManagerV2.onRewardWatchFail -= fail;
            }
        }

        [Fact]
        public void J36_ShopAndPurchases()
        {
            Load(Scenes.CityScene);
            var shop = Find<ShopBehaviour>();
            var money = Find<PlayerMoney>();
            Assert.False(shop.gui.IsShown);
            Click("OpenShop");
            // The shop GUI is only reported as shown after one host step.
            Host.Step();
            Assert.True(shop.gui.IsShown);

            // A plain click on a product button does not complete a purchase: no loader, no money,
            // no analytics, and ads stay enabled.
            Click("money_10000");
            Assert.False(shop.purchaseLoader.IsShown);
            Assert.Equal(0, money.Money);
            Assert.True(AdsSettingsV2.AdsEnabled);
            Assert.Empty(Analytics.events);

            var iap = Named<IAPButton>("money_22500");
            ShopBehaviour.ShowPurchaseLoader();
            Assert.True(shop.purchaseLoader.IsShown);
            // Completing any purchase hides the loader, credits the pack, turns ads off, and logs
            // two events. The second event carries the product id and the transaction id.
            iap.onPurchaseComplete.Invoke(new Product("money_22500", 1.99m, "USD", "T-1"));
            Assert.False(shop.purchaseLoader.IsShown);
            Assert.Equal(22500, money.Money);
            Assert.False(AdsSettingsV2.AdsEnabled);
            Assert.Equal(new[] { "transaction", "transaction_completed" }, Analytics.events.Select(e => e.Key));
            Assert.Equal("money_22500", Analytics.events[1].Value["product"]);
            Assert.Equal("T-1", Analytics.events[1].Value["transactionId"]);

            // The watch-ad reward still works with AdsEnabled false. When no network is ready, the
            // second click pays nothing.
            Click("WatchAd");
            Assert.Equal(22500 + Scenes.ShopAdReward, money.Money);
            Assert.Equal("watch_rewarded_ad", Analytics.events.Last().Key);
            Advertisement.ready = AdColony.ready = Chartboost.ready = false;
            Click("WatchAd");
            Assert.Equal(22500 + Scenes.ShopAdReward, money.Money);
        }

        [Fact]
        public void J37_SignInAchievementsAndLeaderboards()
        {
            // Seeds a stored distance of 12.5 under the hash-code key. Later the distance
            // leaderboard receives the whole number 12.
            PlayerPrefs.SetFloat("sedan_passed_distance".GetHashCode().ToString(), 12.5f);
            // auth is nullable so that Assert.True fails if onAuthResult never fired during the
            // menu load. The handler is attached only for that load.
            bool? auth = null;
            PlayGamesInstance.AuthResultDelegate onAuth = r => auth = r;
            PlayGamesInstance.onAuthResult += onAuth;
            try
            {
                Load(Scenes.MenuScene);
            }
            finally
            {
                PlayGamesInstance.onAuthResult -= onAuth;
            }
            var games = PlayGamesPlatform.Instance;
            Assert.True(auth);
            Assert.True(Social.localUser.authenticated);
            Click("Achievements");
            Click("SignOut");
            Assert.False(Social.localUser.authenticated);
            // Opening leaderboards while signed out signs the user back in. shownUI records both
            // UIs in order.
            Click("Leaderboards");
            Assert.True(Social.localUser.authenticated);
            Assert.Equal(new[] { "achievements", "leaderboards" }, Social.shownUI);

            // The pickup counter is preset to 49, so the single pickup below is enough to unlock
            // the money achievement fully.
            PlayerPrefs.SetInt("ACHIEVEMENT_ID_MONEY_PICKUPS", 49);
            Load(Scenes.CityScene);
            Click("Leaderboard");
            Assert.Equal("LEADERBOARD_ID_RACE_TIME", Social.shownUI.Last());

            GlobalEvents.OnPlayerDrowned();
            Named<MoneyPickup>("MoneyPickup").Pickup();
            var robbery = Find<StealingATM>();
            GlobalEvents.OnMissionEnd(robbery, true);
            // The robbery mission is reported as won twice, but the robberies increment entry is
            // asserted to be 1.
            GlobalEvents.OnMissionEnd(robbery, true);
            Assert.Equal(100, games.achievements["ACHIEVEMENT_ID_DROWNED"]);
            Assert.Equal(100, games.achievements["ACHIEVEMENT_ID_MONEY_PICKUPS"]);
            Assert.Equal(1, games.increments["ACHIEVEMENT_ID_ROBBERIES"]);

            Host.Run(10f);
            Assert.Equal(12, games.scores["LEADERBOARD_ID_DISTANCE"]);

            PlayGamesInstance.Instance.SignOut();
            // After signing out, a gameplay event does not re-authenticate. Reloading the city
            // scene does.
            GlobalEvents.OnPlayerDrowned();
            Assert.False(Social.localUser.authenticated);
            Load(Scenes.CityScene);
            Assert.True(Social.localUser.authenticated);
        }

        [Fact]
        public void J38_Analytics()
        {
            Load(Scenes.CityScene);
            GlobalEvents.OnCarBought(CarSettings.Instance.cars[1]);
            GlobalEvents.OnPlayerArrested("speeding");
            GlobalEvents.OnPlayerDrowned();
            var ride = Find<OnlineFreeRide>();
            Start(ride);
            Host.Run(1f);
            var chat = (OnlineFreeRideUI)ride.ui;
            // A message of only whitespace produces no event; only the "hello" message logs
            // send_chat_message.
            chat.messageField.text = " ";
            chat.SendChatMessage();
            chat.messageField.text = "hello";
            chat.SendChatMessage();
            Load(Scenes.MenuScene);
            Click("RateUs");
            Click("Share");

            // mission_start at index 3 comes from Start(ride). Drowning and rate carry no
            // parameters (null), while share records the screen it came from.
            Assert.Equal(new[] { "car_bought", "player_arrested", "player_drowned", "mission_start", "send_chat_message", "rate_pressed", "share_pressed" }, Analytics.events.Select(e => e.Key));
            Assert.Equal(CarSettings.Instance.cars[1].id, Analytics.events[0].Value["car"]);
            Assert.Equal("speeding", Analytics.events[1].Value["reason"]);
            Assert.Null(Analytics.events[2].Value);
            Assert.Equal("True", Analytics.events[4].Value["is owner"]);
            Assert.Null(Analytics.events[5].Value);
            Assert.Equal("menu", Analytics.events[6].Value["from"]);
        }

        [Fact]
        public void J39_RateShareLinksNickname()
        {
            Load(Scenes.MenuScene);
            Click("RateUs");
            var stars = Find<RatingBar>().GetComponentsInChildren<Toggle>();
            // The Rate button appears only after the fourth star is toggled, which turns on four
            // stars. Email appears only once the count drops to two.
            Assert.Null(Named<Button>("Rate"));
            stars[3].isOn = true;
            Assert.Equal(4, stars.Count(s => s.isOn));
            Assert.Null(Named<Button>("Email"));
            Click("Rate");
            stars[1].isOn = false;
            Assert.Equal(2, stars.Count(s => s.isOn));
            Assert.Null(Named<Button>("Rate"));
            Click("Email");
            Find<AppRater>().Hide();
            Host.Run(0.2f);
            Click("RateUs");
            // Hiding the rater and reopening it clears every star and hides Email again.
            Assert.Equal(0, stars.Count(s => s.isOn));
            Assert.Null(Named<Button>("Email"));
            Click("Share");
            // Sharing does not start the chooser activity right away. Only after a host step are
            // the screenshot file and the intent calls found.
            Assert.DoesNotContain(AndroidJavaObject.recordedCalls, c => c.EndsWith("startActivity(android.content.Intent.createChooser)"));
            Host.Step();
            Click("Game1");
            Assert.False(Named<ScrollRect>("MoreGamesList").content.GetChild(2).gameObject.activeSelf);
            Click("Community");
            // Expected order: the store link from Rate, the support mail from Email, the link from
            // the first more-games entry, then the community page.
            Assert.Equal(new[]
            {
                Settings.appLinkGP,
                "mailto:email@game.support.test?subject=City Driving v1.0",
                "https://play.google.com/store/apps/details?id=com.example.cityparking",
                "https://community.example.com/citydriving"
            }, Host.OpenedUrls);
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "screenshot.png")));
            Assert.Contains("android.content.Intent.putExtra(EXTRA_TEXT, Download now! Mobile game City Driving\n" + Settings.appLinkGP + ")", AndroidJavaObject.recordedCalls);
            Assert.Contains(AndroidJavaObject.recordedCalls, c => c.EndsWith("currentActivity.startActivity(android.content.Intent.createChooser)"));

            Load(Scenes.CityScene);
            var ride = Find<OnlineFreeRide>();
            MoveTo(Player, ride.GetComponentInChildren<MissionTrigger>().transform.position);
            Click("Start");
            var field = Find<EnterNicknameDialog>().GetComponentInChildren<InputField>();
            // The dialog starts with the stored nickname. Cancel drops the edit, leaves
            // GameState.Nickname as it was and does not start the ride.
            Assert.Equal("Player", field.text);
            field.text = "Racer";
            Click("Cancel");
            Assert.Null(Find<EnterNicknameDialog>());
            Assert.Equal("Player", GameState.Nickname);
            Assert.False(ride.Started);

            Click("Start");
            field.text = "Racer";
            Click("Ok");
            Assert.Null(Find<EnterNicknameDialog>());
            // Ok stores the new nickname in PlayerPrefs under player_nickname and then starts the
            // ride.
            Assert.Equal("Racer", PlayerPrefs.GetString("player_nickname"));
            Assert.True(ride.Started);
        }
    }
}
