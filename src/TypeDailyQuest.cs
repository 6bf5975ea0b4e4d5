/// <summary>
/// Kind of a daily quest (DailyQuestConfig.TypeItemQuest); it chooses the PlayerPrefs keys that
/// decide whether the quest can be claimed.
/// </summary>
public enum TypeDailyQuest
{
    FinishAllDaily,
    MonthPack,
    BuyCoin,
    BuyStamina
}
