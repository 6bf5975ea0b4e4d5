/// <summary>
/// Reward kind of a daily-login day (DailyLoginConfig.TypeItemDL).
/// </summary>
public enum TypeItemDailyLogin
{
    Coin,
    ItemHealth,
    ItemBread,
    ItemStamina,
    ItemMeats,
    Itemx2Coin,
    ItemTicket,
    Gem,
    GuradianShard
}
