/// <summary>
/// The events posted through EventDispatcher, with the payload each one carries.
/// </summary>
public enum EventID
{
    BuyGemSucess,       // int: gems added (the daily bonus posts the new total)
    BuyCoinSuccess,     // CoinGem
    BuyStaminaSuccess,  // CoinGem
    BuyGemMonth,        // int: days of the monthly pack
    ShopItem            // ItemObject of the tapped shop tile
}
