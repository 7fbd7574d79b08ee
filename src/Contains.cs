/// <summary>
/// Shared runtime state: the settings switches and the shop's full-screen ad counter. Kept in memory only.
/// </summary>
public static class Contains
{
    public static bool IsSoundOn = true;

    public static bool IsMusicOn = true;

    public static int NumberTimeOpenShop;

    public static float LastTimeShowFSAShop;
}
