using System;

/// <summary>
/// Languages by name; PlayerData.DefaultLanguage holds the name.
/// </summary>
public static class LanguageEnums
{
    public enum LanguageId
    {
        English,
    }

    /// <summary>
    /// The device's language; the stand-in device speaks English.
    /// </summary>
    public static string GetLanguageDevice()
    {
        return LanguageId.English.ToString();
    }

    /// <summary>
    /// The id of a saved language name; an unknown name gives English.
    /// </summary>
    public static LanguageId GetLanguageId(string language)
    {
        LanguageId id;
        if (Enum.TryParse(language, out id))
        {
            return id;
        }
        return LanguageId.English;
    }
}
