/*
 * Tests the daily panel and achievements from the main menu. SaveDay writes the login state into
 * PlayerPrefs as JSON through the setup given to Meta.Start, so each test chooses the reward day,
 * the days claimed, the days left and the last visit. An earlier-build save keeps DateCurrent at
 * 0, leaving only the day of the month. The tests then tap login days, quests and achievement rows
 * and read coins, stamina, gems and saved state, some after a fresh Host.Boot to see the state
 * kept.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The daily panel (30 login days, daily quests) and the achievements.</summary>
public class DailyTests : GameTest
{
    /// <summary>
    /// Paths to the daily panel's title, the login days and the quest rows; a day or quest number
    /// is added after Day or Quest.
    /// </summary>
    const string Daily = Meta.Daily, Login = Daily + "DailyLogin/ContentDLogin/Day", Quests = Daily + "DailyQuest/ContentDQuest/Quest";

    static readonly DateTime Yesterday = DateTime.Today.AddDays(-1);

    /// <summary>Saves the login state as a visit on that date left it: reward day, days claimed (from day 1), days
    /// left; an earlier build saved only the visit's day of the month.</summary>
    static void SaveDay(int reward, int claimed, int daysLeft, DateTime visit, bool earlierBuild = false) =>
        PlayerPrefs.SetString("SaveDayDaily", JsonUtility.ToJson(new SaveDay
        {
            DayReward = reward, DayCurrent = visit.Day, DateCurrent = earlierBuild ? 0 : (visit - DateTime.MinValue).Days,
            NumberDayReset = daysLeft, ReceivedDate = Enumerable.Range(1, 30).Select(d => d <= claimed).ToArray(),
        }));

    [Fact]
    public void LoginRewardIsClaimedOnceADayAndTabsSwitch()
    {
        Meta.Start();
        Run("tap " + Meta.Menu + "BtnPanelDaily");
        Assert.Equal("DAILY LOGIN", Text(Daily + "TxtTitle"));
        Assert.True(Shown(Login + "1/ImgdayReward"));
        // Claiming day 1 gives 500 coins and shows its claimed mark.
        Run("tap " + Login + "1/BtnClamp");
        Assert.Equal(("500", true), (Text(Meta.Menu + "_textCoin"), Shown(Login + "1/ImgClamed")));
        // A second tap on the same day is refused.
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
        // Worked for day 4: reward day 3, three days claimed, 26 left and a visit yesterday, so
        // day 4 is the one to claim today.
        Meta.Start(() => SaveDay(day - 1, day - 1, 30 - day, Yesterday));
        Run("tap " + Meta.Menu + "BtnPanelDaily", "tap " + Login + day + "/BtnClamp");
        // A fresh boot, so the amounts checked below come from saved data.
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
        // Day 30 was claimed yesterday with 1 day left. Today the cycle restarts: day 1 pays 500,
        // 30 days are left and day 30's mark is gone.
        Meta.Start(() => SaveDay(30, 30, 1, Yesterday));
        Run("tap " + Meta.Menu + "BtnPanelDaily", "tap " + Login + "1/BtnClamp");
        Assert.Equal((30, false, 500), (PanelDailyControl.SaveDayDaily.NumberDayReset, Shown(Login + "30/ImgClamed"), Meta.Info.Coin));

        // Days away past the cycle's end, and the counts an earlier build left when it restarted only at -1:
        // below 0, and a reward day past the thirtieth.
        foreach (var save in new Action[]
        {
            () => SaveDay(29, 29, 2, DateTime.Today.AddDays(-5)),
            () => SaveDay(5, 5, -1, Yesterday, earlierBuild: true),
            () => SaveDay(31, 30, 0, Yesterday, earlierBuild: true),
        })
        {
            // Coins are zeroed, so the 500 checked below comes only from the claim.
            Meta.Start(() => { save(); Meta.Info.Coin = 0; });
            Run("tap " + Meta.Menu + "BtnPanelDaily");
            Assert.Equal((1, 30), (PanelDailyControl.SaveDayDaily.DayReward, PanelDailyControl.SaveDayDaily.NumberDayReset));
            Run("tap " + Login + "1/BtnClamp");
            Assert.Equal((500, false), (Meta.Info.Coin, Shown(Login + "30/ImgClamed")));
        }
    }

    [Fact]
    public void DaysAwayAreCountedByTheDateNotTheDayOfTheMonth()
    {
        // Worked: a visit 4 days ago at reward day 3 gives reward day 4 and 20 - 4 = 16 days left.
        // ClampAllRequest is cleared on a new day.
        Meta.Start(() => { SaveDay(3, 3, 20, DateTime.Today.AddDays(-4)); PlayerPrefs.SetInt("ClampAllRequest", 2); });
        Run("tap " + Meta.Menu + "BtnPanelDaily");
        Assert.Equal((4, 16, false), (PanelDailyControl.SaveDayDaily.DayReward, PanelDailyControl.SaveDayDaily.NumberDayReset, PlayerPrefs.HasKey("ClampAllRequest")));
        Assert.True(Shown(Login + "4/ImgdayReward"));

        // The last visit on this day of the month, a month or more ago: a new day, whose monthly pack bonus is claimable.
        var visit = Enumerable.Range(1, 12).Select(m => DateTime.Today.AddMonths(-m)).First(d => d.Day == DateTime.Today.Day);
        Meta.Start(() =>
        {
            SaveDay(3, 3, 30, visit);
            foreach (var key in new[] { "ClampAllRequest", "BuycoinX1" }) PlayerPrefs.SetInt(key, 2);
            PlayerPrefs.SetInt("BuyGemMonth", 30);
            foreach (var key in new[] { "DayBuyPack", "DayclampGem" }) PlayerPrefs.SetInt(key, visit.Day);
        });
        Run("tap " + Meta.Menu + "BtnPanelDaily");
        Assert.False(PlayerPrefs.HasKey("ClampAllRequest") || PlayerPrefs.HasKey("BuycoinX1"));
        Assert.Equal(DateTime.Today.Day, PanelDailyControl.SaveDayDaily.DayCurrent);
        // The bonus claim must pay 50 gems.
        Run("tap " + Daily + "BtnBonus", "tap " + Daily + "DailyBonus/BtnClamp");
        Assert.Equal(50, Meta.Info.Gem);
    }

    [Fact]
    public void QuestsBecomeClaimableByTheirTasksAndResetOnANewDay()
    {
        // These four keys are set before the start; the asserts below expect quest 1 hidden at
        // first while quest 3 can be claimed.
        Meta.Start(() => { foreach (var key in new[] { "BuycoinX1", "BuystaminaX1", "BuyGemMonth", "DayclampGem" }) PlayerPrefs.SetInt(key, 1); });
        Run("tap " + Meta.Menu + "BtnPanelDaily", "tap " + Daily + "BtnQuest");
        Assert.False(Shown(Quests + "1/BtnClamp"));
        Run("tap " + Quests + "3/BtnClamp");
        Assert.Equal((300, 125, true), (Meta.Info.Coin, Meta.Info.Stamina, Shown(Quests + "3/ImgClamed")));
        // Quest 1 is tapped after quests 4 and 2 are claimed. The totals below include its reward,
        // and ClampAllRequest ends at 2.
        Run("tap " + Quests + "4/BtnClamp", "tap " + Quests + "2/BtnClamp", "wait 0.1", "tap " + Quests + "1/BtnClamp");
        Assert.Equal((2100, 160, 2), (Meta.Info.Coin, Meta.Info.Stamina, PlayerPrefs.GetInt("ClampAllRequest")));

        // A visit yesterday makes today a new day.
        Meta.Start(() => SaveDay(1, 1, 30, Yesterday));
        Run("tap " + Meta.Menu + "BtnPanelDaily", "tap " + Daily + "BtnQuest");
        // None of the four quests shows a claim button or a claimed mark, so all start over.
        Assert.DoesNotContain(Enumerable.Range(1, 4), q => Shown(Quests + q + "/BtnClamp") || Shown(Quests + q + "/ImgClamed"));
    }

    [Fact]
    public void AchievementPaysAtItsGoalAndMovesToTheNextTier()
    {
        const string Row = "Canvas/PanelAchievement/ContentAchi/Achievement";
        Meta.Start(() => { CreatDataJson.SaveAchievement.KillEnemy = 12; CreatDataJson.SaveSetAchievement(); });
        // The wait of 0.6 lets the panel open before its rows are read.
        Run("tap " + Meta.Menu + "BtnPanelAchievement", "wait 0.6");
        Assert.Equal(("Defeat 10 monsters", "12/10", "200", "5"),
            (Text(Row + "1/TxtDes"), Text(Row + "1/TxtReq"), Text(Row + "1/TxtCoinReward"), Text(Row + "1/TxtStaReward")));
        Assert.Equal("0/50", Text(Row + "2/TxtReq"));
        // Tier 2 is not reached, so its row has no claim button to tap.
        Assert.StartsWith("nothing to tap", Run("tap " + Row + "2/BtnClaim"));

        Run("tap " + Row + "1/BtnClaim");
        // Worked: the claim takes 10 kills, leaving 12 - 10 = 2, and moves the row to the next
        // goal of 25.
        Assert.Equal(("Defeat 25 monsters", "2/25", false), (Text(Row + "1/TxtDes"), Text(Row + "1/TxtReq"), Shown(Row + "1/BtnClaim")));
        Assert.Equal(("200", "125"), (Text(Meta.Menu + "_textCoin"), Text(Meta.Menu + "_textStamina")));
        Host.Boot();
        // After a reboot the coins, stamina and kills are kept, and Achievement1 holds the tier
        // reached, 1.
        Assert.Equal((200, 125, 2, 1), (Meta.Info.Coin, Meta.Info.Stamina, CreatDataJson.SaveAchievement.KillEnemy, PlayerPrefs.GetInt("Achievement1")));
    }

    [Fact]
    public void LastAchievementTierIsClaimedOnceAfterTheRowIsReopened()
    {
        const string Row = "Canvas/PanelAchievement/ContentAchi/Achievement1/";
        // Achievement1 at 8 with 2500 kills puts the row on its last tier, with the goal already
        // met.
        Meta.Start(() => { PlayerPrefs.SetInt("Achievement1", 8); CreatDataJson.SaveAchievement.KillEnemy = 2500; CreatDataJson.SaveSetAchievement(); });
        Run("tap " + Meta.Menu + "BtnPanelAchievement", "wait 0.6", "tap " + Row + "BtnClaim", "tap Canvas/PanelAchievement/Back");
        Run("tap " + Meta.Menu + "BtnPanelAchievement", "wait 0.6");
        // Reopened, the last tier shows 1500/1500 with its claim button back.
        Assert.Equal(("Defeat 1500 monsters", "1500/1500", true, false), (Text(Row + "TxtDes"), Text(Row + "TxtReq"), Shown(Row + "BtnClaim"), Shown(Row + "ImgClaim")));
        Run("tap " + Row + "BtnClaim");
        // Worked: the first claim gave 1800 and this one adds 2000, 3800 in all, and the claimed
        // mark replaces the button.
        Assert.Equal((1800 + 2000, false, true), (Meta.Info.Coin, Shown(Row + "BtnClaim"), Shown(Row + "ImgClaim")));

        Host.Boot();
        Run("wait 4", "tap Canvas/PanelLoading/BtnPlay", "wait 1", "tap " + Meta.Menu + "BtnPanelAchievement", "wait 0.6");
        // After a reboot the last tier stays claimed and the coins stay at 3800.
        Assert.Equal(("Defeat 1500 monsters", false, true, 3800), (Text(Row + "TxtDes"), Shown(Row + "BtnClaim"), Shown(Row + "ImgClaim"), Meta.Info.Coin));
    }
}
