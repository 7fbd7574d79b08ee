using UnityEngine;

/// <summary>
/// Shared runtime state: the settings switches, kept in PlayerPrefs, and the shop's full-screen ad
/// counter, kept in memory only.
/// </summary>
public static class Contains
{
    public static bool IsSoundOn
    {
        get { return PlayerPrefs.GetInt("SoundOn", 1) == 1; }
        set { PlayerPrefs.SetInt("SoundOn", value ? 1 : 0); }
    }

    public static bool IsMusicOn
    {
        get { return PlayerPrefs.GetInt("MusicOn", 1) == 1; }
        set { PlayerPrefs.SetInt("MusicOn", value ? 1 : 0); }
    }

    public static int NumberTimeOpenShop;

    public static float LastTimeShowFSAShop;
}
