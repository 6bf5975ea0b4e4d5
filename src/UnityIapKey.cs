/// <summary>
/// Store product ids. A pack's Key is also the PlayerPrefs key that counts its purchases.
/// </summary>
public static class UnityIapKey
{
    public class Product
    {
        public string Key;

        public Product(string key)
        {
            Key = key;
        }
    }

    /// <summary>
    /// Indexed by GemItem.ID - 1: the monthly pack, the four gem packs, then ad removal, whose
    /// key is the one GemItem buys it with.
    /// </summary>
    public static readonly Product[] GemPack =
    {
        new Product("gt.monthpack"),
        new Product("gt.gempack1"),
        new Product("gt.gempack2"),
        new Product("gt.gempack3"),
        new Product("gt.gempack4"),
        new Product("gt.removeads")
    };
}
