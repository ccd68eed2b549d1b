/*
 * Wires the store-facing services. The menu gets a manual ad shower, sign-in and achievement
 * buttons with a market list, link, share and more-games buttons, and a star rating dialog; the
 * city gets achievements, analytics, a shop with one button per product plus a rewarded ad, and a
 * race leaderboard button.
 */
using System.Collections.Generic;
using RALNEDEX;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace GameHost
{
    // Ads, shop, sign-in, analytics, rating, sharing, links and the nickname dialog.
    public static partial class Scenes
    {
        /// <summary>
        /// Each ID becomes one shop button whose IAPButton carries that product.
        /// </summary>
        public static readonly string[] ShopProducts = { "money_10000", "money_22500", "money_35000", "money_75000", "money_200000", "money_550000" };
        /// <summary>
        /// Money passed to ShowRewardedAd when the shop's ad button is pressed.
        /// </summary>
        public const int ShopAdReward = 1000;

        static void MenuParts13(GameObject canvas)
        {
            Add<PlayGamesInstance>("PlayGames");
            var ads = Add<AdsShower>("AdsShower");
            ads.type = AdsShower.AdShowType.MANUALLY;

            var playGames = Add<PlayGamesInstanceHelper>("PlayGamesButtons", canvas);
            playGames.gameObject.AddComponent<MarketObject>().availableMarkets = new List<Market> { Market.GooglePlay };
            // Sign-in, sign-out, achievements and leaderboards buttons all call the same helper.
            ButtonOf("SignIn", playGames.gameObject).onClick.AddListener(playGames.Connect);
            ButtonOf("SignOut", playGames.gameObject).onClick.AddListener(playGames.SignOut);
            ButtonOf("Achievements", playGames.gameObject).onClick.AddListener(playGames.ShowAchievements);
            ButtonOf("Leaderboards", playGames.gameObject).onClick.AddListener(playGames.ShowLeaderboards);

            // One helper object carries the more-games, community and share buttons.
            var helper = Add<AdsV2Helper>("Links", canvas);
            var moreGames = ButtonOf("MoreGames", helper.gameObject);
            moreGames.onClick.AddListener(helper.OpenDeveloperPage);
            moreGames.gameObject.AddComponent<MarketObject>().availableMarkets = new List<Market> { Market.GooglePlay, Market.AppStore };
            // AdsManagerV2.Instance is read when the button is clicked, not while the menu is
            // built.
            ButtonOf("AllGames", helper.gameObject).onClick.AddListener(() => AdsManagerV2.Instance.ShowMoreGames());
            var linker = helper.gameObject.AddComponent<URLLinker>();
            ButtonOf("Community", helper.gameObject).onClick.AddListener(() => linker.OpenLink("https://community.example.com/citydriving"));
            // Share presses are tagged for analytics as share_pressed from menu and call
            // NativeShare.Share.
            AnalyticsButton(ButtonOf("Share", helper.gameObject), "share_pressed", "menu").onClick.AddListener(helper.gameObject.AddComponent<NativeShare>().Share);

            var scroll = Add<ScrollRect>("MoreGamesList", canvas);
            scroll.content = Add<RectTransform>("Content", scroll.gameObject);
            for (int i = 0; i < 3; i++)
                ButtonOf("Game" + i, scroll.content.gameObject);
            scroll.gameObject.AddComponent<MoreGamesScrollRect>().links = new[]
            {
                new MoreGamesScrollRect.GameLink { url = "https://play.google.com/store/apps/details?id=com.example.citytrucks" },
                new MoreGamesScrollRect.GameLink { url = "https://play.google.com/store/apps/details?id=com.example.cityparking" }
            };

            var rater = Add<AppRater>("AppRater", canvas);
            rater.mainUI = Group("RateUI", rater.gameObject, false);
            var stars = Add<RatingBar>("Stars", rater.mainUI.gameObject);
            // Five star toggles under a rating bar; rating changes go to the rater.
            for (int i = 0; i < 5; i++)
                ToggleOf("Star" + i, stars.gameObject);
            stars.onRatingChanged.AddListener(rater.OnRatingChanged);
            rater.emailButton = ButtonOf("Email", rater.mainUI.gameObject, false);
            rater.emailButton.onClick.AddListener(rater.SendEmail);
            rater.rateButton = ButtonOf("Rate", rater.mainUI.gameObject, false);
            rater.rateButton.onClick.AddListener(rater.OpenMarketPage);
            // The Rate Us button opens the rater and sends rate_pressed with a null from argument.
            AnalyticsButton(ButtonOf("RateUs", canvas), "rate_pressed", null).onClick.AddListener(rater.Show);
        }

        static void CityParts13()
        {
            Add<PlayGamesInstance>("PlayGames");
            var achievements = Add<PlayGamesAchievements>("PlayGamesAchievements");
            achievements.gameObject.AddComponent<PlayerPrefsGP>();
            Add<UnityAnalyticsManager>("Analytics");

            var canvas = Add<Canvas>("ShopCanvas").gameObject;
            var shop = canvas.AddComponent<ShopBehaviour>();
            shop.gui = Group("ShopUI", canvas);
            shop.purchaseLoader = Group("PurchaseLoader", canvas);
            ButtonOf("OpenShop", canvas).onClick.AddListener(shop.ShowShop);
            ButtonOf("Close", shop.gui.gameObject).onClick.AddListener(shop.gui.Hide);
            foreach (var product in ShopProducts)
            {
                var button = ButtonOf(product, shop.gui.gameObject);
                button.gameObject.AddComponent<ShopButton>();
                // GetComponent expects the button to carry an IAPButton by now; the product ID
                // comes from the array entry.
                button.GetComponent<IAPButton>().productId = product;
            }
            ButtonOf("WatchAd", shop.gui.gameObject).onClick.AddListener(() => shop.ShowRewardedAd(ShopAdReward));

            var leaderboard = Add<PlayGamesInstanceHelper>("RaceLeaderboard", canvas);
            leaderboard.connectedLeaderboard = "LEADERBOARD_ID_RACE_TIME";
            // One helper bound to a single leaderboard, opened by its button.
            ButtonOf("Leaderboard", leaderboard.gameObject).onClick.AddListener(leaderboard.ShowLeaderboard);
        }

        /// <summary>
        /// Adds GUIAnalyticsButton with the event name and from as the argument name, and returns
        /// the same button so calls can chain onClick.
        /// </summary>
        static Button AnalyticsButton(Button button, string eventName, string arg)
        {
            var analytics = button.gameObject.AddComponent<GUIAnalyticsButton>();
            analytics.eventName = eventName;
            analytics.argName = "from";
            analytics.arg = arg;
            return button;
        }
    }
}
