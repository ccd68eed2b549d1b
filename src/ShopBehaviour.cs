/*
 * Shop screen controller, reachable through a static Instance that exists only while the component
 * is enabled. It shows the shop and the purchase spinner, grants money after a rewarded ad, and
 * handles completed in-app purchases. A completed purchase is logged to Unity Analytics, the
 * spinner is hidden, and money is granted by store product id. Failed purchases just hide the
 * spinner.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Analytics;

public class ShopBehaviour : MonoBehaviour 
{
    public GUIGroup gui;
    public GUIGroup purchaseLoader;

    public static ShopBehaviour Instance { get; set; }

    void Awake()
    {
        gui.gameObject.SetActive(false);
        purchaseLoader.gameObject.SetActive(false);
    }

    /// <summary>
    /// The static accessors work only while this object is enabled. When disabled, Show and
    /// ShowPurchaseLoader do nothing.
    /// </summary>
    void OnEnable()
    {
        Instance = this;
    }

    void OnDisable()
    {
        Instance = null;
    }

    public void ShowShop()
    {
        gui.Show();
    }

    public static void Show()
    {
        if (Instance)
        {
            Instance.ShowShop();
        }
    }

    public static void ShowPurchaseLoader()
    {
        if (Instance)
        {
            Instance.purchaseLoader.Show();
        }
    }

    /// <summary>
    /// Does nothing if no ads manager exists. The money is added only inside the completion
    /// callback, which looks up PlayerMoney at that moment.
    /// </summary>
    public void ShowRewardedAd(int reward)
    {
        if (RALNEDEX.AdsManagerV2.Instance)
        {
            RALNEDEX.AdsManagerV2.Instance.ShowRewardedVideoWithCallback(RALNEDEX.AdShowingType.USE_ORDER, () =>
            {
                var p = FindObjectOfType<PlayerMoney>();

                p.AddMoney(reward);

                Analytics.CustomEvent("watch_rewarded_ad");
            });
        }
    }

    /// <summary>
    /// Records the transaction and a custom event, then flushes so they are sent right away.
    /// </summary>
    public void OnPurchaseComplete(Product product)
    {
        Analytics.Transaction(product.definition.storeSpecificId, product.metadata.localizedPrice, 
            product.metadata.isoCurrencyCode);

        Analytics.CustomEvent("transaction_completed", new AnalyticsParameterBuilder()
            .Add("product", product != null ? product.definition.storeSpecificId : "none")
            .Add("transactionId", product.transactionID)
            .Build());

        Analytics.FlushEvents();

        purchaseLoader.Hide();

        // Each known money pack adds its amount and turns ads off. An unrecognised id still hides
        // the spinner but grants nothing.
        switch (product.definition.storeSpecificId)
        {
            case "money_10000":

                FindObjectOfType<PlayerMoney>().AddMoney(10000);

                RALNEDEX.AdsSettingsV2.AdsEnabled = false;

                break;

            case "money_22500":

                FindObjectOfType<PlayerMoney>().AddMoney(22500);

                RALNEDEX.AdsSettingsV2.AdsEnabled = false;

                break;

            case "money_35000":

                FindObjectOfType<PlayerMoney>().AddMoney(35000);

                RALNEDEX.AdsSettingsV2.AdsEnabled = false;

                break;

            case "money_75000":

                FindObjectOfType<PlayerMoney>().AddMoney(75000);

                RALNEDEX.AdsSettingsV2.AdsEnabled = false;

                break;

            case "money_200000":

                FindObjectOfType<PlayerMoney>().AddMoney(200000);

                RALNEDEX.AdsSettingsV2.AdsEnabled = false;

                break;

            case "money_550000":

                FindObjectOfType<PlayerMoney>().AddMoney(550000);

                RALNEDEX.AdsSettingsV2.AdsEnabled = false;

                break;
        }
    }

    public void OnPurchaseFail(Product product, PurchaseFailureReason reason)
    {
        purchaseLoader.Hide();
    }
}
