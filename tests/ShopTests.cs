/*
 * Buys through each shop from the main menu and checks charges, refusals, and what a reboot reads
 * back. Start boots with chosen coins and gems, and a later Host.Boot shows whether purchases were
 * saved. The item shop keeps its eight-item offer and countdown in PlayerPrefs, so some tests seed
 * keys such as LanDau and SaveListItemShop before opening it, to fix what it shows. Prices seen
 * here: Eam3 costs 2400 coins, Es1 costs 600, 10 gems buy 1000 coins, 5 gems buy 30 stamina, and 5
 * gems buy a new offer.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The equipment shop, the random item shop, the coin shop and the stamina shop.</summary>
public class ShopTests : GameTest
{
    const string Menu = "Canvas/PanelMainMenu/", Shop = "Canvas/PanelShop/", Items = "Canvas/PanelShopItem/";
    const string CoinShop = "Canvas/PanelShopCoin/", StaminaShop = "Canvas/PanelShopStamina/";

    static SaveDataInfo Info => CreatDataJson.SaveDataInfo;

    /// <summary>Boots into the main menu with a profile holding these coins and gems.</summary>
    static void Start(int coin, int gem)
    {
        Host.Boot();
        // Values are set after the boot and saved before the loading screen's Play is tapped.
        Info.Coin = coin;
        Info.Gem = gem;
        CreatDataJson.SaveSetDataInfo();
        Run("wait 4", "tap Canvas/PanelLoading/BtnPlay", "wait 1");
    }

    /// <summary>
    /// Found by path on each read, so it is whichever item shop screen exists at that moment.
    /// </summary>
    static PanelShopControl ItemShop => Kit.Find(Items).GetComponent<PanelShopControl>();
    /// <summary>
    /// Folds h:m:s into seconds: "11:59:59" gives (11*60+59)*60+59 = 43199; int.Parse throws on any
    /// part that is not a number.
    /// </summary>
    static int Seconds(string time) => time.Split(':').Aggregate(0, (s, part) => s * 60 + int.Parse(part));
    /// <summary>
    /// Counts equipment plus items, so a purchase of either kind raises it by one.
    /// </summary>
    static int Owned => CreatDataJson.ListDataEquip.Count + CreatDataJson.ListDataItems.Count;

    [Fact]
    public void EquipmentShopSellsTheShownCardAfterConfirm()
    {
        Start(coin: 3000, gem: 0);
        Run("tap " + Menu + "BtnPanelShop", "tap " + Shop + "BtnArmors", "tap " + Shop + "ScrollArmors/ContentArmor/ShopItemNew(Clone)#3/BtnClick");
        // Both arrays are in the same order, pairing each text child with its expected string.
        Assert.Equal(new[] { "Eam3", "Dualblade", "Rank: 2", "Level: 5", "Add HP: 150", "Add DMG: 0", "Buy cost: 2400", "Sell cost: 600" },
            new[] { "TxtName", "TxtClass", "TxtRank", "TxtLevel", "TxtHp", "TxtDmg", "TxtBuy", "TxtSell" }.Select(n => Text(Shop + n)));
        Assert.Equal(4, Kit.Find(Shop + "ScrollArmors/ContentArmor").childCount);

        Run("tap " + Shop + "BtnBuy");
        // The confirm popup repeats the 2400 cost; NoBuy closes it without charging.
        Assert.Equal("2400", Kit.Find(Shop + "PopupBuy/TxtCost").GetComponent<UnityEngine.UI.Text>().text);
        Run("tap " + Shop + "PopupBuy/NoBuy");
        Assert.False(Shown(Shop + "PopupBuy"));
        Assert.Equal(3000, Info.Coin);

        Run("tap " + Shop + "BtnBuy", "tap " + Shop + "PopupBuy/YesBuy");
        // 3000 less 2400 leaves 600, shown both in the shop and on the main menu.
        Assert.Equal("600", Text(Shop + "TxtCoin"));
        Assert.Equal("600", Text(Menu + "_textCoin"));
        Host.Boot();
        Assert.Equal(600, Info.Coin);
        // The bought armor is saved last in the equipment list with rate 2, the rank its card
        // showed.
        Assert.Equal(("Eam3", 2), (CreatDataJson.ListDataEquip.Last().ItemName, CreatDataJson.ListDataEquip.Last().Rate));
    }

    [Fact]
    public void EquipmentShopSellsTheFirstCardATabOrAReopenShows()
    {
        Start(coin: 3000, gem: 0);
        // Picking an armor card and then switching to the weapon tab shows that tab's first card,
        // Es1.
        Run("tap " + Menu + "BtnPanelShop", "tap " + Shop + "BtnArmors", "tap " + Shop + "ScrollArmors/ContentArmor/ShopItemNew(Clone)#3/BtnClick",
            "tap " + Shop + "BtnWeapon");
        Assert.Equal("Es1", Text(Shop + "TxtName"));
        Run("tap " + Shop + "BtnBuy", "tap " + Shop + "PopupBuy/YesBuy");
        // Es1 costs 600, so 3000 becomes 2400.
        Assert.Equal((2400, "Es1"), (Info.Coin, CreatDataJson.ListDataEquip.Last().ItemName));

        // Closing and reopening the shop shows Es1 again, even though another weapon card was
        // chosen before.
        Run("tap " + Shop + "ScrollWeapon/ContentWeapon/ShopItemNew(Clone)#3/BtnClick", "tap " + Shop + "BtnClose", "tap " + Menu + "BtnPanelShop");
        Assert.Equal("Es1", Text(Shop + "TxtName"));
        Run("tap " + Shop + "BtnBuy", "tap " + Shop + "PopupBuy/YesBuy");
        Assert.Equal((1800, "Es1"), (Info.Coin, CreatDataJson.ListDataEquip.Last().ItemName));
    }

    [Fact]
    public void ItemShopSellsAnOfferAndKeepsItsOffersAcrossLaunches()
    {
        Start(coin: 100000, gem: 0);
        Run("tap " + Menu + "BtnPanelShopItem", "wait 1.5");
        // The ids are copied into an array because the offer is compared again after a reboot.
        var offer = ItemShop.ListItemRandom.ListId.ToArray();
        Assert.Equal(8, offer.Distinct().Count());
        int left = Seconds(Text(Items + "txtCountDown"));
        Run("wait 3");
        // The countdown must fall by about 3 during a 3 s wait; the range 2 to 4 allows for frame
        // timing.
        Assert.InRange(left - Seconds(Text(Items + "txtCountDown")), 2, 4);

        var tile = Items + "ContentShop/ShopItem(Clone)#1/";
        int cost = int.Parse(Text(tile + "BtnBuy/TxtCost")), owned = Owned;
        Run("tap " + tile + "BtnBuy", "tap " + Items + "PopbuyItem/BtnYesItem");
        Assert.Equal(100000 - cost, Info.Coin);
        Assert.Equal(owned + 1, Owned);
        // A bought tile shows its lock image.
        Assert.True(Shown(tile + "ImgLock"));
        Assert.Equal((100000 - cost).ToString(), Text(Menu + "_textCoin"));

        Host.Boot();
        // After the reboot, the same eight ids, the coins, the owned count and the lock on tile 1
        // alone must come back.
        Run("wait 4", "tap Canvas/PanelLoading/BtnPlay", "wait 1", "tap " + Menu + "BtnPanelShopItem");
        Assert.Equal(offer, ItemShop.ListItemRandom.ListId);
        Assert.Equal(100000 - cost, Info.Coin);
        Assert.Equal(owned + 1, Owned);
        Assert.True(Shown(tile + "ImgLock"));
        Assert.False(Shown(Items + "ContentShop/ShopItem(Clone)#2/ImgLock"));
    }

    [Fact]
    public void ItemShopOpenedAgainAfterASceneLoadLeavesTheOldScreensAloneAndKeepsTheRank()
    {
        Start(coin: 100000, gem: 0);
        int eam3 = ItemShop.ListAllItem.FindIndex(g => g.name == "Eam3"), es1 = ItemShop.ListAllItem.FindIndex(g => g.name == "Es1");
        PlayerPrefs.SetInt("LanDau", 1);
        // With LanDau set, this seeded offer of Eam3 then Es1 makes tile 1 the Eam3 armor.
        PlayerPrefs.SetString("SaveListItemShop", $"{{\"ListId\":[{eam3},{es1}]}}");
        Run("tap " + Menu + "BtnPanelShopItem");
        // References into the screen shown before the reboot, kept to check that the later
        // purchase leaves them untouched.
        var oldTile = Kit.Find(Items + "ContentShop/ShopItem(Clone)#1").GetComponent<ShopItem>();
        var oldPopup = Kit.Find(Items + "PopbuyItem").gameObject;
        var oldCoin = Kit.Find(Menu + "_textCoin").GetComponent<TMPro.TMP_Text>();

        Host.Boot();
        Run("wait 4", "tap Canvas/PanelLoading/BtnPlay", "wait 1", "tap " + Menu + "BtnPanelShopItem");
        Run("tap " + Items + "ContentShop/ShopItem(Clone)#1/BtnBuy");
        Assert.False(oldPopup.activeSelf);
        Run("tap " + Items + "PopbuyItem/BtnYesItem");
        // The saved purchase list holds Eam3's index once.
        Assert.Equal(new[] { eam3 }, PanelShopControl.ListIDBuy.ListId);
        Assert.False(oldTile.ImgLock.activeSelf);
        // The old coin text still reads 100000, while the current one reads 100000 - 2400 = 97600.
        Assert.Equal(("100000", "97600"), (oldCoin.text, Text(Menu + "_textCoin")));
        Assert.Equal(("Eam3", 2), (CreatDataJson.ListDataEquip.Last().ItemName, CreatDataJson.ListDataEquip.Last().Rate));
    }

    [Fact]
    public void ItemShopsFirstOfferRunsToNoonOrMidnightInAnyCulture()
    {
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("ja-JP"); // its day periods are not "AM" and "PM"
        try
        {
            Start(coin: 0, gem: 0);
            var now = DateTime.Now;
            // Before noon the first offer ends at 12:00:00, so it is 43200 minus the seconds since
            // midnight (at 09:00:00 that is 10800); from noon on it ends at 23:59:59, which is
            // 86399 s after midnight.
            int left = now.Hour < 12 ? 43200 - (int)now.TimeOfDay.TotalSeconds : (int)(now.Date.AddSeconds(86399) - now).TotalSeconds;
            Run("tap " + Menu + "BtnPanelShopItem", "wait 1.5");
            // The shown time may be up to 4 s below the value computed before the 1.5 s wait.
            Assert.InRange(Seconds(Text(Items + "txtCountDown")), left - 4, left);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ItemShopRollsANewOfferWhenTheCountdownEndsOrForGems()
    {
        // A profile whose offer has three seconds left.
        PlayerPrefs.SetInt("LanDau", 1);
        // Ids 1 to 8 are seeded so that a rolled offer can be told apart from them.
        PlayerPrefs.SetString("SaveListItemShop", "{\"ListId\":[1,2,3,4,5,6,7,8]}");
        PlayerPrefs.SetInt("countDownd", 0);
        PlayerPrefs.SetInt("countDownc", 3);
        PlayerPrefs.SetString("countDownl", DateTime.Now.ToString());
        Start(coin: 0, gem: 7);
        Run("tap " + Menu + "BtnPanelShopItem");
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, ItemShop.ListItemRandom.ListId);
        // After 5 s the 3 s countdown has ended: a new offer is rolled, and a fresh countdown of
        // just under 12 hours starts at 11:59:5x.
        Run("wait 5");
        var rolled = ItemShop.ListItemRandom.ListId.ToArray();
        Assert.NotEqual(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, rolled);
        Assert.StartsWith("11:59:5", Text(Items + "txtCountDown"));

        // A reset costs 5 gems, so 7 leaves 2; it rolls another offer and restarts the countdown
        // at exactly 11:59:59.
        Run("tap " + Items + "BtnResetTime");
        Assert.Equal(2, Info.Gem);
        Assert.NotEqual(rolled, ItemShop.ListItemRandom.ListId);
        Assert.Equal("11:59:59", Text(Items + "txtCountDown"));
        Host.Boot();
        Assert.Equal(2, Info.Gem);
    }

    [Fact]
    public void CoinShopTradesGemsForCoinsOrOffersTheGemShop()
    {
        Start(coin: 50, gem: 15);
        // 10 gems buy 1000 coins, so 15 gems and 50 coins become 5 and 1050, and the coin shop
        // closes.
        Run("tap " + Menu + "BtnShopCoin", "tap " + CoinShop + "BuyCoin");
        Assert.False(Shown(CoinShop));
        Assert.Equal(("1050", "5"), (Text(Menu + "_textCoin"), Text(Menu + "_textGem")));
        Assert.Equal(1, PlayerPrefs.GetInt("BuycoinX1"));

        // With 5 gems left the trade is refused, and the popup offers the gem shop instead.
        Run("tap " + Menu + "BtnShopCoin", "tap " + CoinShop + "BuyCoin");
        Assert.True(Shown(CoinShop + "PopupBuyGem"));
        Run("tap " + CoinShop + "PopupBuyGem/NoBtnClick");
        Assert.False(Shown(CoinShop + "PopupBuyGem"));
        // Yes closes the coin shop and opens the gem shop without charging anything.
        Run("tap " + CoinShop + "BuyCoin", "tap " + CoinShop + "PopupBuyGem/YesBtnClick");
        Assert.False(Shown(CoinShop));
        Assert.True(Shown("Canvas/PanelShopGem"));
        Host.Boot();
        Assert.Equal((1050, 5), (Info.Coin, Info.Gem));
    }

    [Fact]
    public void StaminaShopTradesGemsForStamina()
    {
        Start(coin: 70, gem: 6);
        // 5 gems buy 30 stamina, so 6 gems and 120 stamina become 1 and 150, with coins unchanged.
        Run("tap " + Menu + "BtnShopStamina", "tap " + StaminaShop + "BuyStamina");
        Assert.False(Shown(StaminaShop));
        Assert.Equal(("150", "1", "70"), (Text(Menu + "_textStamina"), Text(Menu + "_textGem"), Text(Menu + "_textCoin")));
        Host.Boot();
        Assert.Equal((150, 1), (Info.Stamina, Info.Gem));
    }

    [Fact]
    public void TooFewCoinsOrGemsChargesNothing()
    {
        Start(coin: 500, gem: 4);
        // 500 coins are below the 600 of the first card, Es1, so the shortfall popup opens instead
        // of the confirm popup.
        Run("tap " + Menu + "BtnPanelShop", "tap " + Shop + "BtnBuy");
        Assert.True(Shown(Shop + "Popup"));
        Assert.False(Shown(Shop + "PopupBuy"));
        Run("tap " + Shop + "Popup/BtnXPopupClick", "tap " + Shop + "BtnClose");
        Assert.False(Shown(Shop + "Popup"));

        Run("tap " + Menu + "BtnPanelShopItem");
        var offer = ItemShop.ListItemRandom.ListId.ToArray();
        // Picks the first offer tile that costs more than 500; First throws if every tile costs
        // 500 or less.
        var tile = Items + "ContentShop/" + Enumerable.Range(1, 8).Select(i => $"ShopItem(Clone)#{i}/")
            .First(t => int.Parse(Text(Items + "ContentShop/" + t + "BtnBuy/TxtCost")) > 500);
        Run("tap " + tile + "BtnBuy", "tap " + Items + "PopbuyItem/BtnYesItem");
        Assert.True(Shown(Items + "PopupbuyCoin"));
        // The tile stays unlocked, because nothing was bought.
        Assert.False(Shown(tile + "ImgLock"));
        Run("tap " + Items + "PopupbuyCoin/BtnYesCoin");
        Assert.True(Shown(CoinShop));
        // A reset with 4 gems, below its price of 5, opens the gem popup and keeps the same offer.
        Run("tap " + CoinShop + "BtnBack", "tap " + Items + "BtnResetTime");
        Assert.True(Shown(Items + "PopupbuyGem"));
        Assert.Equal(offer, ItemShop.ListItemRandom.ListId);

        Run("tap " + Menu + "BtnShopStamina", "tap " + StaminaShop + "BuyStamina");
        Assert.True(Shown(StaminaShop + "PopupBuyGem"));
        Host.Boot();
        // The reboot shows nothing was charged: 500 coins, 4 gems, the default 120 stamina and
        // only the starting spell.
        Assert.Equal((500, 4, 120, 1), (Info.Coin, Info.Gem, Info.Stamina, CreatDataJson.ListDataEquip.Count));
        Assert.Empty(CreatDataJson.ListDataItems);
    }
}
