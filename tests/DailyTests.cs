using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The daily panel (30 login days, daily quests) and the achievements.</summary>
public class DailyTests : GameTest
{
    const string Daily = Meta.Daily, Login = Daily + "DailyLogin/ContentDLogin/Day", Quests = Daily + "DailyQuest/ContentDQuest/Quest";

    /// <summary>Saves the login state: reward day, days claimed (from day 1), days left, whether today is a new day.</summary>
    static void SaveDay(int reward, int claimed, int daysLeft, bool newDay) =>
        PlayerPrefs.SetString("SaveDayDaily", JsonUtility.ToJson(new SaveDay
        {
            DayReward = reward, DayCurrent = newDay ? Meta.OtherDay : DateTime.Now.Day, NumberDayReset = daysLeft,
            ReceivedDate = Enumerable.Range(1, 30).Select(d => d <= claimed).ToArray(),
        }));

    [Fact]
    public void LoginRewardIsClaimedOnceADayAndTabsSwitch()
    {
        Meta.Start();
        Run("tap " + Meta.Menu + "BtnPanelDaily");
        Assert.Equal("DAILY LOGIN", Text(Daily + "TxtTitle"));
        Assert.True(Shown(Login + "1/ImgdayReward"));
        Run("tap " + Login + "1/BtnClamp");
        Assert.Equal(("500", true), (Text(Meta.Menu + "_textCoin"), Shown(Login + "1/ImgClamed")));
        Assert.StartsWith("not interactable", Run("tap " + Login + "1/BtnClamp"));

        Run("tap " + Daily + "BtnQuest");
        Assert.Equal(("DAILY QUEST", false), (Text(Daily + "TxtTitle"), Shown(Daily + "DailyLogin")));
        Run("tap " + Daily + "BackClick");
        Assert.False(Shown(Daily));
    }

    [Theory]
    [InlineData(2)] // potions
    [InlineData(3)] // bread
    [InlineData(4)] // gems
    [InlineData(7)] // shards
    public void EachLoginRewardKindIsSaved(int day)
    {
        Meta.Start(() => SaveDay(day - 1, day - 1, 30 - day, newDay: true));
        Run("tap " + Meta.Menu + "BtnPanelDaily", "tap " + Login + day + "/BtnClamp");
        Host.Boot();
        Assert.Equal(day == 2 ? 1 : 0, Meta.Info.SlgItemHealth);
        Assert.Equal(day == 3 ? 2 : 0, CreatDataJson.ListDataItems.Count(i => i.ItemName == "bread"));
        Assert.Equal(day == 4 ? 5 : 0, Meta.Info.Gem);
        Assert.Equal(day == 7 ? 5 : 0, CreatDataJson.ListDataPlayer[0].SlgShard);
        Assert.True(PanelDailyControl.SaveDayDaily.ReceivedDate[day - 1]);
    }

    [Fact]
    public void LoginCycleRestartsAfterThirtyDays()
    {
        Meta.Start(() => SaveDay(30, 30, 1, newDay: true));
        Run("tap " + Meta.Menu + "BtnPanelDaily", "tap " + Login + "1/BtnClamp");
        Assert.Equal((30, false, 500), (PanelDailyControl.SaveDayDaily.NumberDayReset, Shown(Login + "30/ImgClamed"), Meta.Info.Coin));
    }

    [Fact]
    public void QuestsBecomeClaimableByTheirTasksAndResetOnANewDay()
    {
        Meta.Start(() => { foreach (var key in new[] { "BuycoinX1", "BuystaminaX1", "BuyGemMonth", "DayclampGem" }) PlayerPrefs.SetInt(key, 1); });
        Run("tap " + Meta.Menu + "BtnPanelDaily", "tap " + Daily + "BtnQuest");
        Assert.False(Shown(Quests + "1/BtnClamp"));
        Run("tap " + Quests + "3/BtnClamp");
        Assert.Equal((300, 125, true), (Meta.Info.Coin, Meta.Info.Stamina, Shown(Quests + "3/ImgClamed")));
        Run("tap " + Quests + "4/BtnClamp", "tap " + Quests + "2/BtnClamp", "wait 0.1", "tap " + Quests + "1/BtnClamp");
        Assert.Equal((2100, 160, 2), (Meta.Info.Coin, Meta.Info.Stamina, PlayerPrefs.GetInt("ClampAllRequest")));

        Meta.Start(() => SaveDay(1, 1, 30, newDay: true));
        Run("tap " + Meta.Menu + "BtnPanelDaily", "tap " + Daily + "BtnQuest");
        Assert.DoesNotContain(Enumerable.Range(1, 4), q => Shown(Quests + q + "/BtnClamp") || Shown(Quests + q + "/ImgClamed"));
    }

    [Fact]
    public void AchievementPaysAtItsGoalAndMovesToTheNextTier()
    {
        const string Row = "Canvas/PanelAchievement/ContentAchi/Achievement";
        Meta.Start(() => { CreatDataJson.SaveAchievement.KillEnemy = 12; CreatDataJson.SaveSetAchievement(); });
        Run("tap " + Meta.Menu + "BtnPanelAchievement", "wait 0.6");
        Assert.Equal(("Defeat 10 monsters", "12/10", "200", "5"),
            (Text(Row + "1/TxtDes"), Text(Row + "1/TxtReq"), Text(Row + "1/TxtCoinReward"), Text(Row + "1/TxtStaReward")));
        Assert.Equal("0/50", Text(Row + "2/TxtReq"));
        Assert.StartsWith("nothing to tap", Run("tap " + Row + "2/BtnClaim"));

        Run("tap " + Row + "1/BtnClaim");
        Assert.Equal(("Defeat 25 monsters", "2/25", false), (Text(Row + "1/TxtDes"), Text(Row + "1/TxtReq"), Shown(Row + "1/BtnClaim")));
        Assert.Equal(("200", "125"), (Text(Meta.Menu + "_textCoin"), Text(Meta.Menu + "_textStamina")));
        Host.Boot();
        Assert.Equal((200, 125, 2, 1), (Meta.Info.Coin, Meta.Info.Stamina, CreatDataJson.SaveAchievement.KillEnemy, PlayerPrefs.GetInt("Achievement1")));
    }
}
