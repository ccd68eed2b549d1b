/*
 * Shares a screenshot plus text and a store link through the Android share chooser. The
 * one-argument Share captures a screenshot and, at the end of the frame, passes its path under
 * persistentDataPath, the store URL from AdsSettingsV2 and the product name as subject to the full
 * overload. That overload
 * builds an ACTION_SEND intent through the Java bridge and starts it from Unity's current
 * activity. Share() with no arguments first fills messageFormat's {0} with the product name.
 */
using UnityEngine;
using System.Collections;

public class NativeShare : MonoBehaviour
{
    private const string SCREENSHOT_FILE_NAME = "screenshot.png";

    private delegate void ScreenShotCaptureDelegate();

    public string messageFormat = "Download now! Mobile game {0}";

    [Space]
    public string chooserTitle = "Share with...";

    public void Share(string shareText)
    {
        // Built by hand to match where a bare file name passed to CaptureScreenshot is written on
        // mobile.
        string screenShotPath = Application.persistentDataPath + "/" + SCREENSHOT_FILE_NAME;
        StartCoroutine(MakeScreenShot(SCREENSHOT_FILE_NAME, () => Share(shareText, screenShotPath, RALNEDEX.AdsSettingsV2.Instance.AppMarketURL, Application.productName, chooserTitle)));
    }

    public void Share(
        string shareText,
        string imagePath,
        string url,
        string subject = "",
        string chooserTitle = "Share")
    {
        var intentClass = new AndroidJavaClass("android.content.Intent");
        var intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        var uriClass = new AndroidJavaClass("android.net.Uri");
        var uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        intentObject.Call<AndroidJavaObject>("setType", "image/png");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);

        // The link is appended on its own line after the message text.
        string shareMessage = shareText + "\n" + url;
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMessage);

        var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");

        // createChooser wraps the intent, so the system shows an app picker titled chooserTitle.
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, chooserTitle);
        currentActivity.Call("startActivity", jChooser);
    }

    public void Share()
    {
        string shareText = string.Format(messageFormat, Application.productName);
        
        Share(shareText);
    }

    private IEnumerator MakeScreenShot(string fileName, ScreenShotCaptureDelegate onScreenShotCaptured)
    {
        Application.CaptureScreenshot(fileName);
        yield return new WaitForEndOfFrame();

        if (onScreenShotCaptured != null)
        {
            onScreenShotCaptured();
        }
    }
}
