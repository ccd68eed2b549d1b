/*
 * Holds the ad setup as a ScriptableObject asset loaded from Resources: rotation order, target
 * store, store links, per-store AdColony ids, the Unity Ads zone, the pause length and logging.
 * The store chosen in market decides which links and which AdColony config the other classes read.
 * The global ads switch lives in PlayerPrefs, so it persists on each device.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEDEX
{
	public class AdsSettingsV2 : ScriptableObject 
	{
        #region Constants
        const string RESOURCE_NAME = "AdsSettings";
		const string ASSET_PATH = "Assets/Resources/" + RESOURCE_NAME + ".asset";
        #endregion

        #region Members
        /// <summary>
        /// Default rotation for AdsManagerV2's ordered shows. It must not be empty, because the
        /// manager takes the index modulo its Count.
        /// </summary>
        public List<AdShowingType> AdsShowOrder = new List<AdShowingType>() { AdShowingType.UnityAds, AdShowingType.AdColony, AdShowingType.Chartboost };
        public Market market;

        public string pubLinkGP;
        public string pubLinkAmazon;
        public string pubLinkAppStore;

        public string appLinkGP;
        public string appLinkAmazon;
        public string appLinkAppStore;

        [Header ("Adcolony")]
		public AdColonyConfig googlePlayConfig;
		public AdColonyConfig amazonConfig;
		public AdColonyConfig appStoreConfig;
           
        [Header ("Unity")]
		public string unityAdsZone = "rewardedVideo";

        [Space (5)]
        public bool adsInMainMenu = false; 
        public bool adsInGarage = false;
        public bool adsInLoading = false;
        public bool adsAtPause = false;
        public bool adsAtMissionEnd = false;
		public bool adsInGame = false;
		/// <summary>
		/// Seconds AdsManagerV2 waits after a shown regular ad before allowing the next one.
		/// </summary>
		public float delayBetweenAds = 0f;

		public bool loggingEnabled = false;

		static AdsSettingsV2 mInstance;
        #endregion

        #region Singleton
		public static AdsSettingsV2 Instance
		{
			get 
			{
				// Loads on first access. If no asset named AdsSettings exists under Resources, the
				// field stays null and the lookup repeats on the next access.
				if (mInstance == null) 
				{
					mInstance = Resources.Load<AdsSettingsV2> (RESOURCE_NAME);
				}
					return mInstance;
			}
		}
		#endregion

		#region Properties
		public static bool AdsEnabled 
		{
			get 
			{
				// Defaults to 1, so ads stay on until false is stored. The getter and setter build
				// the PlayerPrefs key the same way.
				return PlayerPrefs.GetInt ("ads_enabled".GetHashCode ().ToString (), 1) == 1;
			}
			set
			{
				PlayerPrefs.SetInt ("ads_enabled".GetHashCode ().ToString (), value ? 1 : 0);
			}
		}

		public bool IsMarketUsingUnityAds
		{
			get
			{
				// Amazon returns false here, which makes AdsManagerV2 skip Unity Ads.
				if (market == Market.GooglePlay || market == Market.AppStore)
				{
					return true;
				}

				return false;
			}
		}

        public string DeveloperURL
        {
            get
            {
                switch (market)
                {
                    case Market.Amazon:
                        return pubLinkAmazon;
                    case Market.AppStore:
                        return pubLinkAppStore;
                    case Market.GooglePlay:
                        return pubLinkGP;
                }

                return string.Empty;
            }
        }

        public string AppMarketURL
        {
            get
            {
                switch (market)
                {
                    case Market.Amazon:
                        return appLinkAmazon;
                    case Market.AppStore:
                        return appLinkAppStore;
                    case Market.GooglePlay:
                        return appLinkGP;
                }

                return string.Empty;
            }
        }
		#endregion

		/// <summary>
		/// Ids for one store: zone is used for regular video and zoneV4VC for rewarded video.
		/// </summary>
		[System.Serializable]
		public class AdColonyConfig
		{
            public string appId;
			public string zone;
			public string zoneV4VC;
		}
	}
}
