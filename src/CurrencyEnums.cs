/// <summary>
/// Currencies a cat or equipment price is paid in, keyed to sprites by CurrencyImage.
/// </summary>
public static class CurrencyEnums
{
    public enum CurrencyId
    {
        Cash,
        Ads,
        Fish2,
        Fish3,
        Lock,
    }
}
