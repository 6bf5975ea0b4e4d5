/*
 * Checks the hero screen's level and rank upgrades, the inventory tabs and the equipment info
 * panel's equip, unequip, sell and use buttons. Start boots, writes coins and the first hero's
 * level, rank and shards, then adds a copy of each named equipment prefab's data plus one purse
 * item. It saves these four parts and taps through to the main menu. Tests then tap panels and
 * compare texts, the rows from Rows, the hero's Hp and Damage, and CreatDataJson's worn-gear
 * references; a later Host.Boot checks what was saved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The hero screen, the inventory and the equip / unequip / sell / use panel.</summary>
public class HeroTests : GameTest
{
    const string Hero = "Canvas/PanelCharacter/", Inv = "Canvas/PanelInventory/", Info = "Canvas/PanelEquipInfo/";
    /// <summary>
    /// Taps append #n to this path to pick the nth row, counting from 1: with rows spell1_fireball*
    /// and spell2_iceshard, #2 opens the iceshard.
    /// </summary>
    const string Row = Inv + "Content/EquipPrefaps(Clone)";

    static Player Knight => CreatDataJson.ListDataPlayer[0];

    /// <summary>Boots into the main menu with a profile holding these coins, hero stats and gear.</summary>
    static void Start(int coin = 0, int level = 1, int rank = 1, int shard = 0, params string[] gear)
    {
        Host.Boot();
        CreatDataJson.SaveDataInfo.Coin = coin;
        Knight.Level = level;
        Knight.Rank = rank;
        Knight.SlgShard = shard;
        foreach (var name in gear)
        {
            var e = new Equipments();
            // Each gear name is loaded from Resources under equipment/, and its
            // EquipController.Infomations is copied into a new Equipments entry.
            e.Copy(Resources.Load<GameObject>("equipment/" + name).GetComponent<EquipController>().Infomations);
            CreatDataJson.ListDataEquip.Add(e);
        }
        // This purse is added in every Start; it sells for 40 and adds 500 coins when used, as
        // UnequipSellAndUseAreSavedAndRefresh checks.
        CreatDataJson.ListDataItems.Add(new Items { Id = 2, AddCoin = 500, SellCost = 40, ItemName = "purse" });
        // All four parts are saved before the menu is reached.
        CreatDataJson.SaveSetDataInfo();
        CreatDataJson.SaveSetDataPlayer();
        CreatDataJson.SaveSetDataEquip();
        CreatDataJson.SaveSetDataItems();
        Run("wait 4", "tap Canvas/PanelLoading/BtnPlay", "wait 1");
    }

    static string[] Rows() => Enumerable.Range(0, Kit.Find(Inv + "Content").childCount)
        .Select(i => Kit.Find(Inv + "Content").GetChild(i))
        .Select(r => r.GetComponent<PrefapsEquip>().Eqm.ItemName + (r.Find("ImageEquiped").gameObject.activeSelf ? "*" : "")).ToArray();

    [Fact]
    public void HeroScreenLevelsUpRanksUpAndShowsAbilities()
    {
        Start(coin: 1000, level: 40, shard: 25);
        Run("tap Canvas/PanelMainMenu/BtnPanelCharacter");
        Assert.Contains("Level : 40", Text(Hero + "_textDes"));
        // Coins held over the level-up cost, which is 4400 at level 40.
        Assert.Equal("1000/4400", Text(Hero + "_textCoinUpLv"));
        // 25 shards are held against 20 needed for the next rank. The B ability button cannot be
        // tapped yet, and Run returns the not-interactable message.
        Assert.Equal("25/20", Text(Hero + "_textShard"));
        Assert.Equal("not interactable: " + Hero + "_btnAbilitiB", Run("tap " + Hero + "_btnAbilitiB"));

        Run("tap " + Hero + "BtnUpgradeRank");
        // Ranking up spends 20 of the 25 shards, leaving 5, and sets Hp to 600 and Damage to 140.
        Assert.Equal((2, 5, 600f, 140f), (Knight.Rank, Knight.SlgShard, Knight.Hp, Knight.Damage));
        Assert.Contains("Rank : B", Text(Hero + "_textDes"));
        Assert.Equal("5/120", Text(Hero + "_textShard"));
        var pc = PlayerController.Ins;
        Assert.True(pc.RankMesh[0].activeSelf);
        // At rank 2 the hero shows the first rank mesh and the second player texture.
        Assert.Same(GameData.Instance.TexturePlayer[1], pc.OutlineObj.GetTexture("_Texture"));

        Run("tap " + Hero + "_btnAbilitiB");
        Assert.Equal("KienCuong", Text(Hero + "_panelAbilitiInfo/_textNameAbiliti"));
        Assert.Equal("AbilitiB", Kit.Find(Hero + "_panelAbilitiInfo/ImgAvatarAbiliti").GetComponent<Image>().sprite.name);
        Run("tap " + Hero + "_panelAbilitiInfo/BtnBack");
        Assert.False(Shown(Hero + "_panelAbilitiInfo"));

        CreatDataJson.SaveDataInfo.Coin = 5000;
        // Coins are set directly, so the panel is opened again before upgrading.
        Run("tap Canvas/PanelMainMenu/BtnPanelCharacter", "tap " + Hero + "BtnUpgrade");
        // From 5000 coins, the level-40 cost of 4400 leaves 600, and Hp rises by 20 to 620.
        Assert.Equal((41, 600, 620f), (Knight.Level, CreatDataJson.SaveDataInfo.Coin, Knight.Hp));
        Assert.Equal("600", Text(Hero + "_textCoin"));

        Host.Boot();
        Assert.Equal((41, 2, 600), (Knight.Level, Knight.Rank, CreatDataJson.SaveDataInfo.Coin));
    }

    [Theory]
    [InlineData(5, 1, 400, 0, "not enough coin!")]      // level 5 costs 500
    [InlineData(40, 1, 99999, 0, "not enough rank!")]   // rank C caps at 40
    [InlineData(60, 2, 99999, 0, "not enough rank!")]
    [InlineData(100, 4, 99999, 0, "max level!")]
    [InlineData(39, 1, 99999, 20, "not enough level!")] // rank up needs the cap level
    [InlineData(80, 3, 99999, 239, "not enough shard!")]
    [InlineData(100, 4, 0, 999, "max rank!")]
    public void UpgradeRefusalShowsWhyAndChargesNothing(int level, int rank, int coin, int shard, string error)
    {
        Start(coin, level, rank, shard);
        // A nonzero shard count selects the rank button and zero the level button, so the rows
        // with 20, 239 and 999 shards test rank refusals.
        Run("tap Canvas/PanelMainMenu/BtnPanelCharacter", "tap " + Hero + (shard > 0 ? "BtnUpgradeRank" : "BtnUpgrade"));
        Assert.Equal(error, Text(Hero + "_textNotEnough"));
        Assert.True(Shown(Hero + "_textNotEnough"));
        // A refusal changes none of level, rank, coins or shards.
        Assert.Equal((level, rank, coin, shard), (Knight.Level, Knight.Rank, CreatDataJson.SaveDataInfo.Coin, Knight.SlgShard));
    }

    [Theory]
    [InlineData(10, 1000)]
    [InlineData(11, 1200)]
    [InlineData(25, 2800)]
    [InlineData(35, 3900)]
    [InlineData(50, 5500)]
    public void LevelUpCostGrowsByBand(int level, int cost)
    {
        // Rank 3 lets each listed level be raised, and the coins equal the cost, so the label
        // reads cost/cost and a level-up leaves 0.
        Start(coin: cost, level: level, rank: 3);
        Run("tap Canvas/PanelMainMenu/BtnPanelCharacter");
        Assert.Equal(cost + "/" + cost, Text(Hero + "_textCoinUpLv"));
        Run("tap " + Hero + "BtnUpgrade");
        Assert.Equal((level + 1, 0), (Knight.Level, CreatDataJson.SaveDataInfo.Coin));
    }

    [Fact]
    public void InventoryTabsListWhatTheProfileHolds()
    {
        Start(gear: new[] { "Eam1", "Es1", "Es2", "Eat1", "spell2_iceshard" });
        Run("tap Canvas/PanelMainMenu/BtnPanelInventory");
        // The item tab opens first, listing the purse, and the info panel shows it.
        Assert.Equal("purse", Kit.Find(Inv + "Content/ItemsPrefaps(Clone)").GetComponent<PrefapsItem>().Item.ItemName);
        Assert.Equal("purse", Text(Info + "TextNameEquipInfo"));
        Run("tap " + Inv + "BtnWeapons");
        Assert.Equal(new[] { "Es1", "Es2" }, Rows());
        Run("tap " + Inv + "BtnSpells");
        // The starting fireball is listed as worn ahead of the added iceshard; the info panel
        // opens on the worn spell, so UnEquip shows.
        Assert.Equal(new[] { "spell1_fireball*", "spell2_iceshard" }, Rows());
        Assert.True(Shown(Info + "ButtonUnEquip"));
        Run("tap " + Row + "#2");
        Assert.Equal("spell2_iceshard", Text(Info + "TextNameEquipInfo"));
        Assert.Equal("Esp2", Kit.Find(Info + "AvatarEquipInfo").GetComponent<Image>().sprite.name);
        Assert.True(Shown(Info + "ButtonChage") && !Shown(Info + "ButtonUnEquip"));
        Run("tap " + Inv + "ButtonEquipment");
        // Six rows: the starting fireball plus the five added pieces.
        Assert.Equal(6, Rows().Length);
        Run("tap " + Inv + "BtnArtifacts");
        Assert.Equal(new[] { "Eat1" }, Rows());
    }

    [Fact]
    public void TheAllEquipmentListActsOnTheOpenedRowsKindAndUnequippingASpellKeepsTheOtherGear()
    {
        Start(gear: new[] { "Eam1" });
        Run("tap Canvas/PanelMainMenu/BtnPanelInventory", "tap " + Inv + "BtnWeapons", "tap " + Inv + "ButtonEquipment");
        Assert.Equal(new[] { "spell1_fireball*", "Eam1" }, Rows());
        // Though the weapons tab was chosen last, equipping row 2 from the all-equipment list
        // wears Eam1 as armour and leaves the sword slot empty.
        Run("tap " + Row + "#2", "tap " + Info + "ButtonChage");
        Assert.Equal(("Eam1", null), (CreatDataJson.ChangeAmor?.ItemName, CreatDataJson.ChangeSword));

        Run("tap " + Inv + "ButtonEquipment", "tap " + Row + "#1", "tap " + Info + "ButtonUnEquip");
        // Unequipping the fireball from row 1 clears only the first spell slot; the armour stays
        // worn and still marked Equiped in the saved list.
        Assert.Null(CreatDataJson.ChangeSpell1);
        Assert.Equal("Eam1", CreatDataJson.ChangeAmor?.ItemName);
        Assert.True(CreatDataJson.ListDataEquip.Single(e => e.ItemName == "Eam1").Equiped);
    }

    [Fact]
    public void EquipChecksLevelAndSpellsAskForASlot()
    {
        Start(level: 2, gear: new[] { "Es3", "Es1", "spell2_iceshard" });
        // BtnVukhi opens the first weapon, Es3, which the level-2 hero cannot wear.
        Run("tap Canvas/PanelMainMenu/BtnPanelCharacter", "tap " + Hero + "BtnVukhi", "tap " + Info + "ButtonChage");
        Assert.True(Shown(Info + "NotEnoughLevel"));
        Assert.Null(CreatDataJson.ChangeSword);

        Run("tap " + Row + "#2", "tap " + Info + "ButtonChage");
        Assert.Equal("Es1", CreatDataJson.ChangeSword.ItemName);
        Assert.Equal(new[] { "Es3", "Es1*" }, Rows());
        // Wearing Es1 shows the second sword model and hides the first.
        Assert.True(PlayerController.Ins.Sword[1].activeSelf && !PlayerController.Ins.Sword[0].activeSelf);
        Assert.Equal("Es1", Kit.Find(Hero + "ImgVukhi").GetComponent<Image>().sprite.name);

        Run("tap " + Hero + "BtnSpell2", "tap " + Row + "#2", "tap " + Info + "ButtonChage");
        // Equipping a spell opens the slot chooser instead of wearing it at once.
        Assert.True(Shown(Info + "PanelChooseSlot"));
        Run("tap " + Info + "PanelChooseSlot/ButtonSlot2");
        Assert.Equal(("spell2_iceshard", 2), (CreatDataJson.ChangeSpell2.ItemName, CreatDataJson.ChangeSpell2.SlotEquip));
        Assert.Equal("Esp2", Kit.Find(Hero + "ImgSpell2").GetComponent<Image>().sprite.name);

        Host.Boot();
        Assert.Equal(("Es1", "spell2_iceshard"), (CreatDataJson.ChangeSword.ItemName, CreatDataJson.ChangeSpell2.ItemName));
    }

    [Fact]
    public void ReplacingOrSellingWornGearTakesItsBonusOffAndAWornSlotSellsItsOwnPiece()
    {
        Start(level: 10, gear: new[] { "Eam1", "Eam2", "Es1", "Es2" });
        Run("tap Canvas/PanelMainMenu/BtnPanelCharacter", "tap " + Hero + "BtnGiap", "tap " + Info + "ButtonChage");
        // The base Hp is 200, so Eam1 adds 50; replacing it with Eam2 gives 300, not 350, because
        // Eam1's bonus is taken off.
        Assert.Equal(250f, Knight.Hp);
        Run("tap " + Row + "#2", "tap " + Info + "ButtonChage");
        Assert.Equal(("Eam2", 300f), (CreatDataJson.ChangeAmor.ItemName, Knight.Hp));

        Run("tap " + Hero + "BtnVukhi", "tap " + Info + "ButtonChage", "tap " + Row + "#2", "tap " + Info + "ButtonChage");
        // Base Damage is 20; wearing Es2 after Es1 gives 40.
        Assert.Equal(("Es2", 40f), (CreatDataJson.ChangeSword.ItemName, Knight.Damage));
        // Selling the worn Es2 takes its bonus off, so Damage returns to 20.
        Run("tap " + Row + "#2", "tap " + Info + "ButtonSell");
        Assert.Equal(new[] { "Es1" }, Rows());
        Assert.Equal((300f, 20f), (Knight.Hp, Knight.Damage));

        // The hero screen's worn armour slot opens Eam2, and its Sell sells Eam2.
        Run("tap " + Hero + "BtnGiap");
        Assert.Equal("Eam2", Text(Info + "TextNameEquipInfo"));
        Run("tap " + Info + "ButtonSell");
        Assert.Equal(new[] { "Eam1" }, Rows());
        Assert.Null(CreatDataJson.ChangeAmor);
        // Selling Eam2 drops Hp back to the base 200 and leaves the spell slot untouched.
        Assert.Equal((200f, 20f), (Knight.Hp, Knight.Damage));
        Assert.Equal("spell1_fireball", CreatDataJson.ChangeSpell1?.ItemName);

        Host.Boot();
        Assert.Equal((200f, 20f), (Knight.Hp, Knight.Damage));
        // The saved list keeps the starting fireball first, then the unsold gear in the order
        // added.
        Assert.Equal(new[] { "spell1_fireball", "Eam1", "Es1" }, CreatDataJson.ListDataEquip.Select(e => e.ItemName));
    }

    [Fact]
    public void ASpellPutInSlotOneLeavesSlotTwo()
    {
        Start(level: 2, gear: new[] { "spell2_iceshard" });
        Run("tap Canvas/PanelMainMenu/BtnPanelCharacter", "tap " + Hero + "BtnSpell2", "tap " + Row + "#2", "tap " + Info + "ButtonChage",
            "tap " + Info + "PanelChooseSlot/ButtonSlot2");
        Assert.Equal("spell2_iceshard", CreatDataJson.ChangeSpell2?.ItemName);

        // The worn iceshard is chosen and the slot chooser opened on it (no button opens it for a worn spell).
        Run("tap " + Row + "#2");
        Kit.Find(Info + "PanelChooseSlot").gameObject.SetActive(true);
        Run("tap " + Info + "PanelChooseSlot/ButtonSlot1");
        // Moving the spell to slot 1 empties slot 2, whose image reverts to the Spell2 sprite.
        Assert.Equal(("spell2_iceshard", null), (CreatDataJson.ChangeSpell1?.ItemName, CreatDataJson.ChangeSpell2));
        Assert.Equal(("Esp2", "Spell2"), (Kit.Find(Hero + "ImgSpell1").GetComponent<Image>().sprite.name,
            Kit.Find(Hero + "ImgSpell2").GetComponent<Image>().sprite.name));
        Host.Boot();
        Assert.Null(CreatDataJson.ChangeSpell2);
    }

    [Fact]
    public void UnequipSellAndUseAreSavedAndRefresh()
    {
        Start(coin: 100, gear: new[] { "Eam1", "Eam2" });
        Run("tap Canvas/PanelMainMenu/BtnPanelCharacter", "tap " + Hero + "BtnGiap", "tap " + Info + "ButtonChage");
        // Eam1 adds 50 Hp to the base 200 and nothing to Damage.
        Assert.Equal((250f, 20f), (Knight.Hp, Knight.Damage));
        Run("tap " + Hero + "BtnGiap");
        Assert.Equal("Eam1", Text(Info + "TextNameEquipInfo"));
        Run("tap " + Info + "ButtonUnEquip");
        Assert.Null(CreatDataJson.ChangeAmor);
        Assert.Equal(200f, Knight.Hp);
        // Unequipping keeps both pieces listed, neither marked as worn.
        Assert.Equal(new[] { "Eam1", "Eam2" }, Rows());

        Run("tap " + Row + "#2", "tap " + Info + "ButtonSell");
        // Selling the unworn Eam2 adds 400 to the 100 held, and both the hero screen and main menu
        // coin labels update to 500.
        Assert.Equal(100 + 400, CreatDataJson.SaveDataInfo.Coin);
        Assert.Equal(new[] { "Eam1" }, Rows());
        Assert.Equal("500", Text(Hero + "_textCoin"));
        Assert.Equal("500", Text("Canvas/PanelMainMenu/_textCoin"));

        Run("tap " + Inv + "BtnItem", "tap " + Info + "ButtonChage");
        // Using the purse adds its 500 coins and removes it from the item list.
        Assert.Equal(1000, CreatDataJson.SaveDataInfo.Coin);
        Assert.Empty(CreatDataJson.ListDataItems);

        Host.Boot();
        Assert.Equal(1000, CreatDataJson.SaveDataInfo.Coin);
        Assert.Empty(CreatDataJson.ListDataItems);
        Assert.Equal("Eam1", Assert.Single(CreatDataJson.ListDataEquip, e => e.Type == "Armor").ItemName);
    }
}
