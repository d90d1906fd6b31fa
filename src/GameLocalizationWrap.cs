/// <summary>
/// Forwards text lookups and the current-language setting to the Localization class.
/// </summary>
public class GameLocalizationWrap
{
    public static string Get(string key)
    {
        return Localization.Get(key);
    }

    public static string GetLanguage()
    {
        return Localization.language;
    }

    public static void SelectLanguage(string lang)
    {
        Localization.language = lang;
    }
}
