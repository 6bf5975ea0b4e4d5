/*
 * Drives the treasure panel through Host.Run taps and waits, then checks coin and gem balances,
 * the reward icons each opened box shows, and what is still saved after Host.Boot restarts the
 * game. Some tests swap a box's probability config for a fresh ScriptableObject so every roll
 * lands in one band. AssertBands and the rare-reward test call RandomItem and RandomProbability
 * directly many times and compare how often each result comes up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static OpenboxParent;
using static OpenboxParent.TypeTreasure;

/// <summary>The treasure boxes: normal for coins, epic for gems, one or ten at a time.</summary>
public class TreasureTests : GameTest
{
    /// <summary>
    /// The trailing slash lets child names be appended directly to form full scene paths.
    /// </summary>
    const string Panel = "Canvas/PanelTreasure/";

    static PanelTreasureControl Treasure => Kit.Find(Panel).GetComponent<PanelTreasureControl>();
    /// <summary>
    /// Only active children that carry an ItemRotate count as reward icons; each yields its sprite
    /// name, or null without a sprite.
    /// </summary>
    static string[] Icons(Transform box) => Enumerable.Range(0, box.childCount).Select(box.GetChild)
        .Where(c => c.gameObject.activeSelf && c.GetComponent<ItemRotate>()).Select(c => c.GetComponent<Image>().sprite?.name).ToArray();
    /// <summary>
    /// The tests treat one equipment entry as present before any box opens, hence Owned - 1 here
    /// and Skip(1) on the equipment list.
    /// </summary>
    static int Owned => CreatDataJson.ListDataItems.Count + CreatDataJson.ListDataEquip.Count;

    [Fact]
    public void NormalBoxTakesCoinsAndSavesItsRewardButTooFewCoinsOrGemsChargeNothing()
    {
        // This balance is too little for ten normal boxes and for one epic box, so both purchases
        // open a top-up popup instead of charging.
        Meta.Start(() => { Meta.Info.Coin = 1500; Meta.Info.Gem = 49; });
        Run("tap " + Meta.Menu + "BtnPanelTreasure", "tap " + Panel + "BtnBuy10N");
        Assert.True(Shown(Panel + "PopupbuyCoin"));
        // Declining the coin popup charges nothing; accepting the gem popup leads to the gem shop
        // and closes the panel.
        Run("tap " + Panel + "PopupbuyCoin/NoBuyCoin", "tap " + Panel + "BtnEpic", "tap " + Panel + "BtnBuy1E", "tap " + Panel + "PopupbuyGem/YesBuyGem");
        Assert.True(Shown(Meta.GemShop) && !Shown(Panel));
        Assert.Equal((1500, 49), (Meta.Info.Coin, Meta.Info.Gem));

        Run("tap " + Meta.Menu + "BtnPanelTreasure", "tap " + Panel + "BtnNormal", "tap " + Panel + "BtnBuy1N");
        // One normal box costs 1000 coins: 1500 becomes 500.
        Assert.Equal(500, Meta.Info.Coin);
        // The wait gives the opening time to place the reward icon before it is counted.
        Run("wait 1.5");
        Assert.Single(Icons(Treasure.openBoxNormal.transform));
        // Rebooting reloads from the profile folder, so the next check sees only what was saved.
        Host.Boot();
        // One reward: an item or a piece of equipment (one more entry), or coins or gems.
        Assert.Equal(1, Owned - 1 + (Meta.Info.Coin > 500 ? 1 : 0) + (Meta.Info.Gem > 49 ? 1 : 0));
    }

    [Fact]
    public void TenEpicBoxesTakeGemsAndSaveEachItemAndEquipment()
    {
        Meta.Start(() => { Meta.Info.Coin = 70; Meta.Info.Gem = 500; });
        Run("tap " + Meta.Menu + "BtnPanelTreasure", "tap " + Panel + "BtnEpic", "tap " + Panel + "BtnBuy10E");
        // Ten epic boxes cost 450 gems: 500 becomes 50, and coins stay at 70, as the menu texts
        // show.
        Assert.Equal(("50", "70"), (Text(Meta.Menu + "_textGem"), Text(Meta.Menu + "_textCoin")));
        Run("wait 7");
        var icons = Icons(Treasure.openBoxEpic.transform);
        Assert.Equal(10, icons.Length);
        // Items and equipment are saved, each as shown; guardians and shards are only shown.
        var saved = CreatDataJson.ListDataItems.Select(i => i.ItemName).Concat(CreatDataJson.ListDataEquip.Skip(1).Select(e => e.ItemName)).ToList();
        // Icons named Shard1 or Guardian1 are left out because those rewards are only shown, not
        // saved.
        Assert.Equal(icons.Where(n => n != "Shard1" && n != "Guardian1").OrderBy(n => n), saved.OrderBy(n => n));

        Run("tap " + Panel + "OpenBoxEpic/BtnBacks");
        Assert.False(Shown(Panel + "OpenBoxEpic"));
        Host.Boot();
        Assert.Equal((50, saved.Count), (Meta.Info.Gem, Owned - 1));
    }

    [Fact]
    public void NormalBoxShowsAShardForARollInTheShardBand()
    {
        Meta.Start(() => Meta.Info.Coin = 9000);
        // A normal box whose every roll falls in the guardian shard band.
        Treasure.openBoxNormal.Probability = ScriptableObject.CreateInstance<TreasureProbabilityConfig>();
        // All weight sits in the third of five bands, so each of the ten rolls must show Shard1.
        Treasure.openBoxNormal.Probability.ArrProbability = new[] { 0, 0, 100, 0, 0 };
        Run("tap " + Meta.Menu + "BtnPanelTreasure", "tap " + Panel + "BtnBuy10N", "wait 7");
        Assert.Equal(Enumerable.Repeat("Shard1", 10), Icons(Treasure.openBoxNormal.transform));
    }

    [Fact]
    public void EquipmentFromABoxIsSavedWithItsRank()
    {
        Meta.Start(() => Meta.Info.Gem = 50);
        // An epic box whose roll falls in the equipment band.
        Treasure.openBoxEpic.Probability = ScriptableObject.CreateInstance<TreasureProbabilityConfig>();
        // All weight sits in the second of four bands, so the one roll is equipment.
        Treasure.openBoxEpic.Probability.ArrProbability = new[] { 0, 100, 0, 0 };
        Run("tap " + Meta.Menu + "BtnPanelTreasure", "tap " + Panel + "BtnEpic", "tap " + Panel + "BtnBuy1E", "wait 1.5");
        Host.Boot();
        var won = CreatDataJson.ListDataEquip.Last();
        // The saved rank must match the Rate on the equipment prefab loaded from Resources under
        // the same name.
        Assert.Equal(Resources.Load<GameObject>("equipment/" + won.ItemName).GetComponent<EquipController>().Infomations.Rate, won.Rate);
        Assert.NotEqual(0, won.Rate);
    }

    [Fact]
    public void RewardKindsFollowTheConfiguredBands()
    {
        Meta.Start();
        Run("tap " + Meta.Menu + "BtnPanelTreasure");
        AssertBands(Treasure.openBoxNormal, (Item, .40), (Equip, .25), (Coin, .25), (Gem, .10));
        AssertBands(Treasure.openBoxEpic, (Item, .40), (Equip, .30), (GuradianShard, .20), (Guradian, .10));
    }

    /// <summary>Each reward kind comes up at its band's share of many rolls (within 3%).</summary>
    static void AssertBands(OpenboxParent box, params (TypeTreasure kind, double share)[] bands)
    {
        box.gameObject.SetActive(true);
        // Resetting to None before each roll means a roll that sets no kind shows up as None and
        // fails the distinct-kinds check.
        var kinds = Enumerable.Range(0, 10000).Select(_ => { box.typeTreasure = None; box.RandomItem(Vector2.zero); return box.typeTreasure; }).ToList();
        // Clears anything the 10,000 rolls left running on the box.
        box.StopAllCoroutines();
        Assert.Equal(bands.Select(b => b.kind).OrderBy(k => k), kinds.Distinct().OrderBy(k => k));
        // With a tolerance of 0.03, a 0.40 share accepts between 3700 and 4300 of the 10,000
        // rolls.
        foreach (var (kind, share) in bands) Assert.InRange(kinds.Count(k => k == kind) / 10000.0, share - .03, share + .03);
    }

    [Fact]
    public void RareRewardIsKeptOnlyAtItsChance()
    {
        Meta.Start();
        var box = Treasure.openBoxNormal;
        // Of four rewards, the last is rare: kept at its chance, else rolled again.
        int Count(int chance) =>
            Enumerable.Range(0, 4000).Count(_ => { box.RandomProbability(new List<int> { 0, 0, 0, 0 }, new List<int> { 3 }, new[] { chance }); return box.IndexRandom == 3; });
        Assert.Equal(0, Count(0));
        // At chance 100 the rare reward comes up about one draw in four, near 1000 of 4000.
        Assert.InRange(Count(100), 850, 1150);
        Assert.InRange(Count(50), 480, 660);
    }
}
