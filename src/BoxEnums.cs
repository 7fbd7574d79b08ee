/// <summary>
/// Box kinds; BoxBehaviour.SetIcon shows the shop icon unless RewardBox or RandomBox.
/// </summary>
public static class BoxEnums
{
    public enum BoxId
    {
        RewardBox,
        RandomBox,
        ShopBox,
    }
}
