public static class ActionPoolEnums
{
    public enum ActionsPoolId
    {
        Spread,
        UpdateFish,
        Vip,
    }
}
