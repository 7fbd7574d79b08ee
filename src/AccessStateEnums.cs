namespace AccessStateEnums
{
    // ToBePurchase, Recover and PutToScence are saved as numbers. Start is the shop row's name for ToBePurchase.
    public enum StateId
    {
        ToBePurchase = 0,
        Recover = 1,
        PutToScence = 2,
        NotReachPurChase,
        Start = ToBePurchase,
    }
}
