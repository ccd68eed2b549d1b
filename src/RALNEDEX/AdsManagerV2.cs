/*
 * Shows ads from AdColony, Chartboost and Unity Ads through one persistent manager. Regular ads go
 * through ShowAd, which checks the global ads switch and a countdown that Update runs after each
 * shown ad. Rewarded videos go through ShowRewardedVideo, which has neither check. With USE_ORDER,
 * the ordered helpers start at the network under the current rotation index, fall back to the
 * other two, then advance the index. Callbacks from all three SDKs end in RewardUser or
 * OnRewardFail, which raise the static reward events.
 */
using UnityEngine;
using ChartboostSDK;
using UnityEngine.Advertisements;

namespace RALNEDEX
{
	public class AdsManagerV2 : MonoBehaviour 
	{
		#region Delegates
		public delegate void ChartboostDelegate(CBLocation location);
		public delegate void VoidDelegate();
        #endregion

        #region Members
		/// <summary>
		/// Position in Settings.AdsShowOrder. NextAdType wraps it, so with three entries index 2
		/// goes back to 0.
		/// </summary>
		private int currentAdTypeIndex;
		/// <summary>
		/// While this is false, ShowAd refuses regular ads. Update sets it back to true once
		/// adsTimer drops below zero.
		/// </summary>
		private bool itsTimeToShowAds = true;
		private float adsTimer;
		private AdsSettingsV2.AdColonyConfig adcolonyConfig;
		private int fail;
		#endregion

		#region Singleton
		public static AdsManagerV2 Instance { get; private set; }
		#endregion

		#region Properties
		public static AdsSettingsV2 Settings { get { return AdsSettingsV2.Instance; } }
		private AdShowingType CurrentAdType { get { return Settings.AdsShowOrder[currentAdTypeIndex]; } }
		#endregion

		#region Events
		public static event VoidDelegate onRewardWatched;
		public static event VoidDelegate onRewardWatchFail;
		#endregion

		#region Events_Functions
		/// <summary>
		/// One-shot success handler added by ShowRewardedVideoWithCallback. It is kept so
		/// RewardUser, OnRewardFail, or a show that fails to start, can remove it from onRewardWatched.
		/// </summary>
		private VoidDelegate tempRewardWatchedDelegate;
		#endregion

		#region Unity
		void Awake()
		{
            // A second manager destroys its own object, so the first persistent one keeps serving
            // Instance.
            if (Instance)
            {
                DestroyImmediate(gameObject);
            }
            else
            {
                DontDestroyOnLoad(gameObject);
                Instance = this;
            }
		}

		void OnEnable()
		{
			if(GetComponent<Chartboost>() == false)
            {
				gameObject.AddComponent<Chartboost>();
            }

			// These subscriptions are mirrored in OnDisable, so a disabled manager receives no
			// Chartboost callbacks.
			Chartboost.didCloseInterstitial += didCloseInterstitial;
			Chartboost.didDisplayInterstitial += didDisplayInterstitial;
			Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
			Chartboost.didClickInterstitial += didClickInterstitial;
			Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		}

		void OnDisable()
		{
			Chartboost.didCloseInterstitial -= didCloseInterstitial;
			Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
			Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
			Chartboost.didClickInterstitial -= didClickInterstitial;
			Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		}

		void Start()
		{
			// This is an assignment, not +=, so it replaces any other AdColony rewarded-result
			// handler.
			AdColony.OnV4VCResult = OnV4VCResult;
            switch (Settings.market)
            {
                case Market.GooglePlay:
                    adcolonyConfig = Settings.googlePlayConfig;
                    break;
                case Market.Amazon:
                    adcolonyConfig = Settings.amazonConfig;
                    break;
                case Market.AppStore:
                    adcolonyConfig = Settings.appStoreConfig;
                    break;
            }

			// Without an app id, AdColony.Configure is skipped. Otherwise the regular and rewarded
			// zones are registered in one call.
			if (!string.IsNullOrEmpty (adcolonyConfig.appId)) 
			{
				AdColony.Configure (Application.identifier, 
					adcolonyConfig.appId,
					new [] { adcolonyConfig.zone, adcolonyConfig.zoneV4VC });
			}

			adsTimer = 12;
			Chartboost.cacheMoreApps (CBLocation.Default);
		}

		void Update()
		{
			// The countdown only runs while ads are paused. For example, with delayBetweenAds at 0
			// the timer goes below zero on the next frame and ads are allowed again.
			if (!itsTimeToShowAds) 
			{
				adsTimer -= Time.deltaTime;
				if (adsTimer < 0) 
				{
					itsTimeToShowAds = true;
				}
			}
		}
		#endregion

		#region Show_Regular_Ad
		/// <summary>
		/// Returns false when the chosen network has no ad ready or the pause is still running. The
		/// Chartboost branch shows without an availability check, so reaching it counts as shown.
		/// </summary>
		public bool ShowAd(AdShowingType ad = AdShowingType.USE_ORDER)
		{
            bool allAdsShown = true;

            // When ads are switched off nothing is shown, and the result keeps its initial value
            // of true.
            if (AdsSettingsV2.AdsEnabled)
            {
                if (itsTimeToShowAds)
                {
				    switch (ad)
				    {
					    case AdShowingType.AdColony:
						    if (AdColony.IsVideoAvailable(adcolonyConfig.zone))
						    {
							    LogSuccess (ad.ToString ());
							    AdColony.ShowVideoAd (adcolonyConfig.zone);
							    // Each successful show starts the pause and advances the rotation
							    // through ResetAdsTimer.
							    ResetAdsTimer ();
						    }
						    else
						    {
							    LogError (ad.ToString (), "Video not available");
                                allAdsShown = false;
						    }
						    break;
					    case AdShowingType.Chartboost:
						    Chartboost.showInterstitial (CBLocation.Default);
						    LogSuccess (ad.ToString ());
						    ResetAdsTimer ();
						    break;
					    case AdShowingType.UnityAds:
						    if (Settings.IsMarketUsingUnityAds 
							    && Advertisement.IsReady ()) 
						    {
							    Advertisement.Show ();								
							    LogSuccess (ad.ToString ());
							    ResetAdsTimer ();
						    } 
                            else
						    {
							    LogError (ad.ToString (), "Video not available");
                                allAdsShown = false;
						    }
						    break;
					    // The ordered helper calls back into ShowAd with a specific network, so
					    // the switch and the pause are checked again for each attempt.
					    case AdShowingType.USE_ORDER:
						    allAdsShown = ShowOrderedAds();
						    break;
				    }
                }
                else
                {
                    LogError(ad.ToString(), string.Format("Time to show ad is {0}", adsTimer));
                    allAdsShown = false;
                }
            }
            else
            {
                LogError(ad.ToString(), "Ads disabled. Check ads settings.");
            }

            return allAdsShown;
		}
		#endregion

		#region Show_Rewarded_Ad
		/// <summary>
		/// Rewarded shows ignore the ads switch and the pause, and they don't start the pause. The
		/// reward arrives later through OnV4VCResult, didCompleteRewardedVideo or HandleShowResult.
		/// </summary>
		public bool ShowRewardedVideo (AdShowingType ad = AdShowingType.USE_ORDER)
		{
			bool rewardedVideo = true;

			switch (ad) 
			{
				case AdShowingType.AdColony:
					if (AdColony.IsV4VCAvailable (adcolonyConfig.zoneV4VC)) 
					{
						AdColony.OfferV4VC (true, adcolonyConfig.zoneV4VC);
						LogSuccess (ad.ToString ());
					} 
					else 
					{
						LogError (ad.ToString (), "Video not available", true);
						rewardedVideo = false;
					}
					break;
				case AdShowingType.Chartboost:					
					if (Chartboost.hasRewardedVideo (CBLocation.Default)) 
					{
						Chartboost.showRewardedVideo (CBLocation.Default);
						LogSuccess (ad.ToString ());
					} 
					else 
					{
						LogError (ad.ToString (), "Video not available", true);
						rewardedVideo = false;
					}
					break;
				case AdShowingType.UnityAds:					
					if (Settings.IsMarketUsingUnityAds 
						&& Advertisement.IsReady (Settings.unityAdsZone)) 
					{
						var options = new ShowOptions ();
						// Only this rewarded Unity Ads show gets a result callback. The regular
						// Advertisement.Show in ShowAd has none.
						options.resultCallback = HandleShowResult;
						Advertisement.Show (Settings.unityAdsZone, options);
						LogSuccess (ad.ToString ());
					}
					else 
					{
						LogError (ad.ToString (), "Video not available", true);
						rewardedVideo = false;
					}
					break;
				case AdShowingType.USE_ORDER:
					rewardedVideo = ShowOrderedRewardAds ();
					break;
			}

			// Runs after every call, including the nested calls from ShowOrderedRewardAds, and
			// queues a Chartboost rewarded video when none is cached.
			if (!Chartboost.hasRewardedVideo (CBLocation.Default))
            {
				Chartboost.cacheRewardedVideo (CBLocation.Default);
            }

			return rewardedVideo;
		}

        /// <summary>
        /// The handler is attached before showing, so a reward reported by the SDK finds it
        /// subscribed. A handler left by an earlier show that never reported a result is detached
        /// first. If nothing was shown, it is detached at once. A null success makes both the
        /// add and the remove do nothing.
        /// </summary>
        public bool ShowRewardedVideoWithCallback(AdShowingType ad = AdShowingType.USE_ORDER, VoidDelegate success = null)
        {
            onRewardWatched -= tempRewardWatchedDelegate;
            tempRewardWatchedDelegate = success;
            onRewardWatched += tempRewardWatchedDelegate;

            bool videoShown = ShowRewardedVideo(ad);

            if (!videoShown)
            {
                onRewardWatched -= tempRewardWatchedDelegate;
                tempRewardWatchedDelegate = null;
            }

            return videoShown;
        }
		#endregion

        #region Ordered_Ads
        /// <summary>
        /// Tries the current rotation network first, then the other two in a fixed order, and the
        /// &amp;&amp; chain stops at the first success. If the current entry is USE_ORDER, no case
        /// matches and the method returns true without showing anything.
        /// </summary>
        bool ShowOrderedAds ()
        {
            switch (CurrentAdType)
            {
			    case AdShowingType.AdColony:
				    if (!ShowAd (AdShowingType.AdColony) && !ShowAd (AdShowingType.UnityAds) &&
					    !ShowAd (AdShowingType.Chartboost)) 
                    {                        
				    	return false;
                    }
				    break;
			    case AdShowingType.UnityAds:
				    if (!ShowAd (AdShowingType.UnityAds) && !ShowAd (AdShowingType.AdColony) &&
					    !ShowAd (AdShowingType.Chartboost)) 
				    {
					    return false;
				    }
				    break;
			    case AdShowingType.Chartboost:
				    if (!ShowAd (AdShowingType.Chartboost) && !ShowAd (AdShowingType.UnityAds) &&
					    !ShowAd (AdShowingType.AdColony)) 
                    {
                        return false;
				    }
				    break;
            }            

            // The successful inner ShowAd has already started the pause and advanced the index
            // once through ResetAdsTimer.
            return true;
        }

        /// <summary>
        /// Uses the same fallback order as ShowOrderedAds, but ShowRewardedVideo doesn't touch the
        /// index, so here it advances exactly once per success.
        /// </summary>
        bool ShowOrderedRewardAds ()
        {
            switch (CurrentAdType) 
			{
				case AdShowingType.AdColony:
					if (!ShowRewardedVideo (AdShowingType.AdColony) && !ShowRewardedVideo (AdShowingType.UnityAds) &&
						!ShowRewardedVideo (AdShowingType.Chartboost)) 
					{
						return false;
					}
					break;
				case AdShowingType.UnityAds:
					if (!ShowRewardedVideo (AdShowingType.UnityAds) && !ShowRewardedVideo (AdShowingType.AdColony) &&
						!ShowRewardedVideo (AdShowingType.Chartboost)) 
					{
						return false;
					}
					break;
				case AdShowingType.Chartboost:
					if (!ShowRewardedVideo (AdShowingType.Chartboost) && !ShowRewardedVideo (AdShowingType.UnityAds) &&
						!ShowRewardedVideo (AdShowingType.AdColony)) 
					{
						return false;
					}
					break;
			}
            NextAdType();
            return true;
        }
        #endregion

        #region Show_Additional_Ads
        public void ShowMoreGames ()
        {
            switch (Settings.market)
            {
                case Market.Amazon:
                    Application.OpenURL(Settings.pubLinkAmazon);
                    break;
                case Market.AppStore:
                    Application.OpenURL(Settings.pubLinkAppStore);
                    break;
                case Market.GooglePlay:
                    Application.OpenURL(Settings.pubLinkGP);
                    break;
            }
		}
		#endregion

		#region Reward_Callbacks
		/// <summary>
		/// Invokes every subscriber, then removes only the one-shot handler from
		/// ShowRewardedVideoWithCallback. Permanent subscribers stay attached.
		/// </summary>
		void RewardUser()
		{			
			if (onRewardWatched != null) 
			{
				onRewardWatched();
			}

			if (tempRewardWatchedDelegate !=  null)
			{		
				onRewardWatched -= tempRewardWatchedDelegate;
				tempRewardWatchedDelegate = null;
			}
		}

		/// <summary>
		/// This is the shared failure path for AdColony, Chartboost and Unity Ads results. It
		/// raises onRewardWatchFail only if something listens.
		/// </summary>
		void OnRewardFail ()
		{
			if (onRewardWatchFail != null) 
			{
				onRewardWatchFail ();
			}

			onRewardWatched -= tempRewardWatchedDelegate;
			tempRewardWatchedDelegate = null;
		}
		#endregion

		#region AdColony_Callbacks
		void OnV4VCResult (bool success, string name, int amount)
		{
			if (success) 
			{
				RewardUser ();
			} 
			else 
			{
				OnRewardFail ();
			}
		}
		#endregion

		#region Chartboost_Callbacks
		/// <summary>
		/// Closing any Chartboost interstitial is reported to listeners as a failed reward.
		/// </summary>
		void didCloseInterstitial(CBLocation location)
		{		
			OnRewardFail ();
		}

		void didDisplayInterstitial(CBLocation location)
		{
            // Displays at CBLocation.MainMenu don't start the pause. Every other location does,
            // including interstitials not shown through ShowAd.
            if(location != CBLocation.MainMenu)
            {
			    itsTimeToShowAds = false;
			    adsTimer = Settings.delayBetweenAds;
            }
		}

		void didClickInterstitial(CBLocation location)
		{

		}

		/// <summary>
		/// The reward amount from Chartboost is ignored, so listeners only learn that a reward was
		/// earned.
		/// </summary>
		void didCompleteRewardedVideo(CBLocation location, int reward)
		{
			RewardUser ();
		}

		void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
		{
            OnRewardFail ();
		}
		#endregion

		/// <summary>
		/// Called after every shown regular ad. It advances the rotation and starts a pause of
		/// delayBetweenAds seconds, which Update counts down.
		/// </summary>
		void ResetAdsTimer()
		{
            NextAdType();
			itsTimeToShowAds = false;
			adsTimer = Settings.delayBetweenAds;
			fail = 0;
		}

		#region UnityAds_Callbacks
		/// <summary>
		/// Finished rewards the user, while Skipped and Failed both count as a failed reward.
		/// </summary>
		void HandleShowResult (ShowResult result)
		{
			switch (result)
			{
				case ShowResult.Finished:
					RewardUser ();
					break;
				case ShowResult.Skipped:
					OnRewardFail ();
					break;
				case ShowResult.Failed:
					OnRewardFail ();
					break;
			}
		}
		#endregion

		/// <summary>
		/// Wraps with modulo, so a Count of 3 turns index 2 into 0. An empty AdsShowOrder makes the
		/// modulo throw.
		/// </summary>
		void NextAdType()
        {
            currentAdTypeIndex = (currentAdTypeIndex + 1) % Settings.AdsShowOrder.Count;
        }
        
		internal void LogError(string location, string reason, bool rewarded = false)
		{
			if (Settings.loggingEnabled) 
			{
				Debug.LogFormat ("Cannot show ad {0}. Reason: {1} {2}", location, reason, rewarded ? "(rewarded)" : "(default)");
			}
		}

		internal void LogSuccess(string location, bool rewarded = false)
		{
			if (Settings.loggingEnabled)
			{
				Debug.LogFormat("Showing ad {0} {1}", location, rewarded ? "(rewarded)" : "(default)");
			}
		}

		/// <summary>
		/// Adding the component runs Awake immediately, so Instance is set before this returns. If
		/// a manager already exists, the new object destroys itself instead.
		/// </summary>
		public static AdsManagerV2 CreateManager ()
		{
			var go = new GameObject ("AdsManagerV2");
			return go.AddComponent<AdsManagerV2> ();
		}
	}
}
