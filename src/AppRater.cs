/*
 * Drives a rating prompt where the star rating picks between an email-feedback button and a
 * store-rating button. The two buttons open the mail client or the market URL. Instance points at
 * the enabled copy only.
 */
using RALNEDEX;
using UnityEngine;
using UnityEngine.UI;

public class AppRater : MonoBehaviour
{
    public static AppRater Instance { get; internal set; }

    public GUIGroup mainUI;
    [Space]
    public Button emailButton;
    public Button rateButton;
    [Space, Range(0, 5)]
    public int rateTreshold = 2;
    [Space]
    public string email = "email@game.support.test";

    private void OnEnable()
    {
        Instance = this;
    }

    private void OnDisable()
    {
        Instance = null;
    }

    public void OnRatingChanged(int rating)
    {
        // With the threshold at 2, ratings 1 and 2 show the email button, ratings 3 to 5 show the
        // rate button, and 0 hides both.
        emailButton.gameObject.SetActive(rating > 0 && rateTreshold >= rating);
        rateButton.gameObject.SetActive(rating > 0 && rateTreshold < rating);
    }

    public void OpenMarketPage()
    {
        Application.OpenURL(AdsSettingsV2.Instance.AppMarketURL);
    }

    public void SendEmail()
    {
        // The mail subject carries the product name and version.
        Application.OpenURL(
            string.Format("mailto:{0}?subject={1} v{2}", email, Application.productName, Application.version)
        );
    }

    public void Show()
    {
        mainUI.Show();
    }

    public void Hide()
    {
        mainUI.Hide();
    }
}
