/// <summary>
/// Constants read before any scene object wakes (PlayerData.Load) or fixed by the game's design.
/// </summary>
public static class GameConfig
{
    public const int Initial_Coin = 1000;

    public const int Initial_Fish = 10;

    // Number of cat levels: two cats of this level do not merge.
    public const int _MaxLevelItem = 30;
}
