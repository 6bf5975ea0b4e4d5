/*
 * Asset for one daily quest; ItemDailyQuest picks its completion rule by TypeItemQuest and adds
 * both rewards on claim.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DailyQuest",
     menuName = "DailyQuest/DailyQuest Config",
    order = 1)]
public class DailyQuestConfig : ScriptableObject
{
    public TypeDailyQuest TypeItemQuest;
    public string MissionName;
    public int CoinReward;
    public int StaminaReward;
}
