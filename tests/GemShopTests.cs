/*
 * Checks gem-shop purchases and the daily panel's monthly-pack bonus. Meta.Start boots the game,
 * runs an optional callback that edits PlayerPrefs or the profile, calls SaveSetDataInfo and taps
 * through the loading panel to the main menu. A test may call it several times, and values stored
 * earlier in the test stay in place across these boots. Purchases are granted only for product
 * keys that UnityIap.TestPaid accepts, and results are read from SaveDataInfo, PlayerPrefs and
 * panel texts.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Shared steps of the meta-game tests (gem shop, daily panel, achievements, treasure).</summary>
static class Meta
{
    public const string Menu = "Canvas/PanelMainMenu/", GemShop = "Canvas/PanelShopGem/", Daily = "Canvas/PanelDaily/";
    /// <summary>
    /// Gives a day of the month from 1 to 28 that never equals today's: the 5th gives 6, the 28th
    /// gives 1 and the 31st gives 4. Tests store it to make a saved day differ from today.
    /// </summary>
    public static readonly int OtherDay = DateTime.Now.Day % 28 + 1;
    public static SaveDataInfo Info => CreatDataJson.SaveDataInfo;

    /// <summary>Boots into the main menu, after setting up the saved profile.</summary>
    public static void Start(Action profile = null)
    {
        Host.Boot();
        // The callback runs after boot and before SaveSetDataInfo, so its edits are in place
        // before the menu is reached.
        profile?.Invoke();
        CreatDataJson.SaveSetDataInfo();
        foreach (var line in new[] { "wait 4", "tap Canvas/PanelLoading/BtnPlay", "wait 1" }) Host.Run(line);
    }

}

public class GemShopTests : GameTest
{
    /// <summary>
    /// Both prefixes end in a slash so a child name can be appended directly.
    /// </summary>
    const string Packs = Meta.GemShop + "ContentGem/", Bonus = Meta.Daily + "DailyBonus/";

    [Fact]
    public void GemPackIsGrantedOnlyWhenPaidAndPaysDoubleTheFirstTime()
    {
        Meta.Start();
        Run("tap " + Meta.Menu + "BtnShopGem", "tap " + Packs + "Pack1/BtnBuy");
        // Before TestPaid is assigned in this test, the tap grants no gems and writes no
        // purchase-count key.
        Assert.Equal(0, Meta.Info.Gem);
        Assert.False(PlayerPrefs.HasKey("gt.gempack1"));

        UnityIap.TestPaid = key => key == "gt.gempack1";
        Run("tap " + Packs + "Pack1/BtnBuy");
        Assert.Equal(("120", "120"), (Text(Meta.GemShop + "TxtGem"), Text(Meta.Menu + "_textGem")));
        // The gt.gempack1 counter reaches 2 after the two paid pack-1 taps, and the gem total read
        // after the reboot is 180, against 120 after the first.
        Run("tap " + Packs + "Pack1/BtnBuy", "tap " + Packs + "Pack2/BtnBuy");
        Assert.Equal(2, PlayerPrefs.GetInt("gt.gempack1"));
        Host.Boot();
        Assert.Equal(180, Meta.Info.Gem);
    }

    [Fact]
    public void MonthlyPackShowsOwnedAndCountsItsDaysDown()
    {
        Meta.Start();
        UnityIap.TestPaid = key => true;
        Run("tap " + Meta.Menu + "BtnShopGem", "tap " + Packs + "PackMonth/BtnBuy");
        // Buying the monthly pack gives 300 gems, sets BuyGemMonth to 30 and records today's day
        // in DayBuyPack. The pack's own entry is then hidden and the owned block shows the days
        // left.
        Assert.Equal((300, 30, DateTime.Now.Day), (Meta.Info.Gem, PlayerPrefs.GetInt("BuyGemMonth"), PlayerPrefs.GetInt("DayBuyPack")));
        Assert.False(Shown(Packs + "PackMonth"));
        Assert.Equal("30 has left", Text(Meta.GemShop + "ObjbuyMonth/TxtDay"));

        // Only DayBuyPack is moved to another day; BuyGemMonth from the purchase is still 30, and
        // the shop now shows one day fewer.
        Meta.Start(() => PlayerPrefs.SetInt("DayBuyPack", Meta.OtherDay));
        Run("tap " + Meta.Menu + "BtnShopGem");
        Assert.Equal("29 has left", Text(Meta.GemShop + "ObjbuyMonth/TxtDay"));
    }

    [Fact]
    public void RemoveAdsIsMarkedOnlyWhenPaid()
    {
        Meta.Start();
        Run("tap " + Meta.Menu + "BtnShopGem", "tap " + Packs + "RemoveAds/BtnBuy");
        Assert.False(PlayerPrefs.HasKey("RemoveAds"));
        UnityIap.TestPaid = key => key == "gt.removeads";
        Run("tap " + Packs + "RemoveAds/BtnBuy");
        Host.Boot();
        Assert.Equal("RemoveAds", PlayerPrefs.GetString("RemoveAds"));
    }

    [Fact]
    public void MonthlyPackBonusIsClaimedOnceADay()
    {
        Meta.Start();
        Run("tap " + Meta.Menu + "BtnPanelDaily");
        // With no monthly pack bought, the bonus button is hidden.
        Assert.False(Shown(Meta.Daily + "BtnBonus"));

        Meta.Start(() => { PlayerPrefs.SetInt("BuyGemMonth", 30); PlayerPrefs.SetInt("DayBuyPack", DateTime.Now.Day); });
        Run("tap " + Meta.Menu + "BtnPanelDaily", "tap " + Meta.Daily + "BtnBonus");
        Assert.Equal(("30 DAY LEFT", "50 GEMS EVERYDAY"), (Text(Bonus + "TextDay"), Text(Bonus + "TextGem")));
        Run("tap " + Bonus + "BtnClamp");
        Assert.Equal(50, Meta.Info.Gem);
        Assert.True(Shown(Bonus + "ImgClamed"));

        Meta.Start();
        Run("tap " + Meta.Menu + "BtnPanelDaily", "tap " + Meta.Daily + "BtnBonus");
        // On a second boot the same day the claim button cannot be tapped, and Run returns text
        // beginning "nothing to tap".
        Assert.StartsWith("nothing to tap", Run("tap " + Bonus + "BtnClamp"));

        Meta.Start(() => PlayerPrefs.SetInt("DayclampGem", Meta.OtherDay));
        Run("tap " + Meta.Menu + "BtnPanelDaily", "tap " + Meta.Daily + "BtnBonus", "tap " + Bonus + "BtnClamp");
        // With the stored claim day moved to another day the claim works again; the total of 100
        // shows that the first 50 survived the boots in between.
        Assert.Equal(100, Meta.Info.Gem);
    }
}
