/*
 * Schedules regular ads through AdsManagerV2, creating the manager if none exists. AT_START shows
 * one ad after startDelay. PERIODICALLY waits firstShowPeriod, then repeats every defaultPeriod.
 * MANUALLY only shows ads on ShowAd calls. The manager's own pause can still refuse any of these.
 */
using UnityEngine;
using System.Collections;

namespace RALNEDEX
{
	public class AdsShower : MonoBehaviour 
	{
		#region Enums
		public enum AdShowType
		{
			PERIODICALLY = 0,
			AT_START,
			MANUALLY
		}
		#endregion

		#region Members
		public float startDelay = 30f;
		public float firstShowPeriod = 30f;		
		public float defaultPeriod = 60f;
        public AdShowingType targetAdType = AdShowingType.USE_ORDER;
		public AdShowType type = AdShowType.AT_START;
		#endregion

		#region Singleton
		public static AdsShower Instance { get; private set; }
		#endregion

		#region Unity
		void OnEnable()
		{
			if (!AdsManagerV2.Instance)
			{
				AdsManagerV2.CreateManager ();
			}

			// The most recently enabled shower becomes Instance, and disabling any shower clears
			// it.
			Instance = this;
			
			StartAdCoroutine ();
		}

		void OnDisable()
		{
			Instance = null;
			
			StopAllCoroutines ();
		}
		#endregion

		#region Coroutines
		IEnumerator ShowAdDelayed()
		{
			yield return new WaitForSeconds (startDelay);
			ShowSelfAd ();
		}

		IEnumerator ShowAdPeriodically()
		{
			yield return new WaitForSeconds (firstShowPeriod);

			while(true)
			{
				ShowSelfAd ();
				yield return new WaitForSeconds (defaultPeriod);
			}
		}
		#endregion

		#region Ad_Showing
		void ShowSelfAd ()
		{
			AdsManagerV2.Instance.ShowAd (targetAdType);
		}
		#endregion

		#region Coroutine_Runner
		void StartAdCoroutine()
		{
			switch (type)
			{
				case AdShowType.AT_START:
						StartCoroutine (ShowAdDelayed());
					break;
				case AdShowType.PERIODICALLY:
						StartCoroutine(ShowAdPeriodically());
					break;
			}
		}
		#endregion

		public void ShowAd()
		{
			// The schedule restarts after a manual show, so with AT_START another ad is queued
			// startDelay seconds later.
			StopAllCoroutines ();
			ShowSelfAd ();
			StartAdCoroutine ();
		}
	}
}
