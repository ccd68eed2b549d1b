// Stand-in for the AdColony SDK (static API with V4VC rewards): videos are available unless the host says not; results come at once.
public static class AdColony
{
    public delegate void V4VCResultDelegate(bool success, string name, int amount);

    public static V4VCResultDelegate OnV4VCResult;
    public static bool ready = true;
    public static bool completes = true;
    public static int shown;

    public static void Configure(string appVersion, string appId, params string[] zoneIds)
    {
    }

    public static bool IsVideoAvailable(string zoneId)
    {
        return ready;
    }

    public static bool IsV4VCAvailable(string zoneId)
    {
        return ready;
    }

    public static void ShowVideoAd(string zoneId)
    {
        shown++;
    }

    public static void OfferV4VC(bool showPopup, string zoneId)
    {
        shown++;
        OnV4VCResult(completes, "reward", 1);
    }
}
