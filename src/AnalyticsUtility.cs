/// <summary>
/// GetLanguageOfString returns UNDEFINED for any text, including null or empty.
/// </summary>
public abstract class AnalyticsUtility
{
    public static Language GetLanguageOfString(string text)
    {
        return Language.UNDEFINED;
    }

    public enum Language
    {
        RUS,
        ENG,
        ARABIC,
        MIX,
        UNDEFINED
    }
}
