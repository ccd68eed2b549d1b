/*
 * Opens the current store's app page or publisher page. A market with no matching link opens an
 * empty URL.
 */
using UnityEngine;

namespace RALNEDEX
{
    public class AdsV2Helper : MonoBehaviour
    {
        public void OpenMarketPage()
        {
            Application.OpenURL(AdsSettingsV2.Instance.AppMarketURL);
        }

        public void OpenDeveloperPage()
        {
            Application.OpenURL(AdsSettingsV2.Instance.DeveloperURL);
        }
    }
}
