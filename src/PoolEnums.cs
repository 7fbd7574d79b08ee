/// <summary>
/// Keys of PoolExtension's pools; NodeComponent picks BaseItemBox or BaseItemGrid by BoxBehaviour.
/// </summary>
public static class PoolEnums
{
    public enum PoolId
    {
        BaseItemGrid,
        BaseItemBox,
        ItemAccessory,
        FxDropCoin,
        FxMergeNormal,
        FxStarExp,
        FxHappyHeart,
        FxFish,
        FxBigHeart,
    }
}
