/*
 * Holds one achievement's tiers as parallel arrays, indexed by tier; ItemAchievement loads it from
 * Resources.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "Achievement",
    menuName = "Achievement/Achievement Config",
    order = 4)]
public class AchievementConfig : ScriptableObject
{
    public string MissionName;
    public string[] Request;
    public int[] CoinRewards;
    public int[] StaminaRewards;
    public int[] TotalRequest;
}
