/*
 * Deactivates its object on enable when the configured store isn't listed. An empty list always
 * hides the object.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEDEX;

public class MarketObject : MonoBehaviour 
{
	public List<Market> availableMarkets = new List<Market> ();
	
	void OnEnable () 
	{
		if (!availableMarkets.Contains (AdsSettingsV2.Instance.market))
		{
			gameObject.SetActive (false);
		}
	}
}
