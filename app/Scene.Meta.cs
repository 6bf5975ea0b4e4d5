// The meta game's panels: the gem shop (the monthly pack, four gem packs and remove ads, each a GemItem row), the
// daily panel (30 login days, the daily quests and the monthly pack's daily gem bonus, on three tabs), the
// achievements and the treasure boxes. Each row is given its config, a data asset under Resources; the rows' texts
// hold what the designer typed from it. The panels' buttons are bound as in the scene; the rows' own buttons are
// bound by their scripts (Start).
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scene
{
    /// <summary>
    /// Each panel's control component is taken from the GameData object that holds it, then filled
    /// with rows, configs and buttons.
    /// </summary>
    static partial void MetaScene(GameData gd)
    {
        GemShop(gd.PanelShopGem.GetComponent<PanelShopGemControl>());
        Daily(gd.PanelDaily.GetComponent<PanelDailyControl>());
        Achievements(gd.PanelAchievement.GetComponent<PanelAchievementControl>());
        Treasure(gd.PanelTreasure.GetComponent<PanelTreasureControl>());
    }

    static void GemShop(PanelShopGemControl shop)
    {
        // The content object must exist first, since every gem row is added beneath it and ordered
        // by creation.
        shop.ContentGem = Obj("ContentGem", shop.transform).transform;
        // Child 0 is the monthly pack (hidden once owned); GemItem.ID indexes UnityIapKey.GemPack.
        var month = GemRow(shop.ContentGem, "PackMonth", 1);
        // The pack's texts are read from the loaded Month asset, so it has to be assigned before
        // GemTexts runs.
        month.DataMonth = Resources.Load<GemShopMonth>("DataShop/Gem/Month");
        GemTexts(month, month.DataMonth.NumberX + " GEMS", "+" + month.DataMonth.NumberY + " GEMS A DAY", month.DataMonth.Cost, month.DataMonth.Img);
        // Pack1 to Pack4 get IDs 2 to 5 (Pack3 is ID 4) and sit as children 1 to 4 after the
        // monthly pack.
        for (int i = 1; i <= 4; i++)
        {
            var pack = GemRow(shop.ContentGem, "Pack" + i, i + 1);
            pack.DataConfig = Resources.Load<GemShopConfig>("DataShop/Gem/Pack" + i);
            GemTexts(pack, pack.DataConfig.Number + " GEMS", "x2 FIRST TIME", pack.DataConfig.Cost, pack.DataConfig.Img);
        }
        // RemoveAds is ID 6 and the last child. It has no second line, so its TxtNumberY is left
        // empty.
        var ads = GemRow(shop.ContentGem, "RemoveAds", 6);
        ads.DataRemoveAds = Resources.Load<RemoveAdsConfig>("DataShop/Gem/RemoveAds");
        GemTexts(ads, "NO ADS", "", ads.DataRemoveAds.Cost, ads.DataRemoveAds.Img);

        // The owned notice starts hidden, and its TxtDay text object is created and handed to
        // GemMonthHasBuy in the same step.
        shop.ObjbuyMonth = Obj("ObjbuyMonth", shop.transform);
        Add<TextMeshProUGUI>(shop.ObjbuyMonth.transform, "TxtOwned").text = "MONTHLY PACK OWNED";
        shop.ObjbuyMonth.AddComponent<GemMonthHasBuy>().TxtDay = Add<TextMeshProUGUI>(shop.ObjbuyMonth.transform, "TxtDay");
        shop.ObjbuyMonth.SetActive(false);
        Fill(shop, "GemItems", "GemItemMonth", "RemoveAds");
        Buttons(shop, "BtnBack");
    }

    static GemItem GemRow(Transform content, string name, int id)
    {
        // The caller sets exactly one of the three data fields after this, according to the kind
        // of row.
        var row = Fill(Add<GemItem>(content, name), "DataConfig", "DataMonth", "DataRemoveAds");
        row.ID = id;
        return row;
    }

    static void GemTexts(GemItem row, string number, string numberY, string cost, Sprite img)
    {
        row.TxtNumber.text = number;
        row.TxtNumberY.text = numberY;
        row.TxtCost.text = cost;
        row.Img.sprite = img;
    }

    static void Daily(PanelDailyControl daily)
    {
        var t = daily.transform;
        daily.TxtTitle = Add<TextMeshProUGUI>(t, "TxtTitle");
        // The three tabs: each Button's Image shows its on or off sprite.
        daily.ImgBtnLogin = Button(t, "BtnLogin", daily.BtnLoginClick).GetComponent<Image>();
        daily.ImgBtnQuest = Button(t, "BtnQuest", daily.BtnQuestClick).GetComponent<Image>();
        daily.ImgBtnBonus = Button(t, "BtnBonus", daily.BtnBonusClick).GetComponent<Image>();

        daily.DailyLogin = Obj("DailyLogin", t);
        daily.ContentDLogin = Obj("ContentDLogin", daily.DailyLogin.transform).transform;
        // Thirty slots Day1 to Day30 are created, and each Id equals its day number. Each reads
        // its own DailyLogin/DayN asset, so a config with Number 50 shows "x50".
        for (int day = 1; day <= 30; day++)
        {
            var slot = Fill(Add<ItemDailyLogin>(daily.ContentDLogin, "Day" + day), "DailyData");
            slot.Id = day;
            slot.DailyData = Resources.Load<DailyLoginConfig>("DailyLogin/Day" + day);
            slot.ImgIcon.sprite = slot.DailyData.ImgIcon;
            slot.TxtNumber.text = "x" + slot.DailyData.Number;
            slot.TxtDay.text = "DAY " + day;
        }

        daily.DailyQuest = Obj("DailyQuest", t);
        daily.ContentDQuest = Obj("ContentDQuest", daily.DailyQuest.transform).transform;
        // The four quests start with an empty progress bar and the claimed marker hidden.
        for (int id = 1; id <= 4; id++)
        {
            var quest = Fill(Add<ItemDailyQuest>(daily.ContentDQuest, "Quest" + id), "DailyData");
            quest.Id = id;
            quest.DailyData = Resources.Load<DailyQuestConfig>("DailyQuest/Quest" + id);
            quest.TxtName.text = quest.DailyData.MissionName;
            quest.TxtCoin.text = quest.DailyData.CoinReward.ToString();
            quest.TxtStamina.text = quest.DailyData.StaminaReward.ToString();
            quest.ImgClamed.SetActive(false);
            quest.ImgProgress.fillAmount = 0;
        }
        // Only the login tab is left active, so the panel opens on it. The quest and bonus tabs
        // are deactivated once built.
        daily.DailyQuest.SetActive(false);

        daily.DailyBonus = Obj("DailyBonus", t);
        var bonus = daily.DailyBonus.AddComponent<DailyBonusControll>();
        bonus.BtnClamp = Button(daily.DailyBonus.transform, "BtnClamp", bonus.ClampClick).gameObject;
        // The bonus tab reads the same Month asset as the gem shop's monthly pack, so both show
        // the same daily gem data.
        bonus.DataGem = Resources.Load<GemShopMonth>("DataShop/Gem/Month");
        Fill(bonus, "DataGem");
        daily.DailyBonus.SetActive(false);

        Fill(daily, "ItemLogin", "ItemQuest");
        Buttons(daily, "BackClick");
    }

    static void Achievements(PanelAchievementControl panel)
    {
        panel.ContentAchi = Obj("ContentAchi", panel.transform).transform;
        // The Ids 1 to 3 pick their type by position, so Achievement1 counts kills, Achievement2
        // stamina and Achievement3 gems spent. A fourth type would need an Achievement4 asset.
        var types = new[] { ItemAchievement.TypeItemAchi.KillMosnter, ItemAchievement.TypeItemAchi.UserStamina, ItemAchievement.TypeItemAchi.SpenGem };
        for (int id = 1; id <= types.Length; id++)
        {
            var row = Fill(Add<ItemAchievement>(panel.ContentAchi, "Achievement" + id), "AchieData");
            row.Id = id;
            row.typeItem = types[id - 1];
            row.AchieData = Resources.Load<AchievementConfig>("Achievement/Achievement" + id);
        }
        Buttons(panel, "Back");
    }

    static void Treasure(PanelTreasureControl panel)
    {
        var t = panel.transform;
        // Each cost config is loaded once and used both for the panel's private field and for the
        // buy buttons' labels, so a Cost1 of 100 shows "100 COINS".
        var normalCost = Resources.Load<CostTreasureConfig>("Treasure/CostNormal");
        var epicCost = Resources.Load<CostTreasureConfig>("Treasure/CostEpic");
        SetField(panel, "CostbuyNormal", normalCost);
        SetField(panel, "CostbuyEpic", epicCost);
        // The tabs and the buy buttons are bound by PanelTreasureControl.Start.
        panel.BtnNormal = Button(t, "BtnNormal", null);
        panel.BtnEpic = Button(t, "BtnEpic", null);
        panel.BtnBuy1N = BuyButton(t, "BtnBuy1N", normalCost.Cost1 + " COINS");
        panel.BtnBuy10N = BuyButton(t, "BtnBuy10N", normalCost.Cost10 + " COINS");
        panel.BtnBuy1E = BuyButton(t, "BtnBuy1E", epicCost.Cost1 + " GEMS");
        panel.BtnBuy10E = BuyButton(t, "BtnBuy10E", epicCost.Cost10 + " GEMS");
        panel.BtnBack = Button(t, "BtnBack", panel.BtnBackClick);
        SetField(panel, "PopupbuyCoin", Popup(Obj("PopupbuyCoin", t), panel.YesBuyCoin, panel.NoBuyCoin));
        SetField(panel, "PopupbuyGem", Popup(Obj("PopupbuyGem", t), panel.YesBuyGem, panel.NoBuyGem));
        // The list order fixes each item's index, for example index 3 is "x2coin".
        panel.ListItem = new[] { "bread", "meats", "stamina", "x2coin", "ticket" }.Select(n => Resources.Load<GameObject>("items/" + n)).ToList();
        panel.ItemTreasure = Prefabs.ItemTreasure;
        panel.ItemCoinGem = Prefabs.ItemCoinGem;
        panel.spCoin = Art<Sprite>("Coin");
        panel.spGem = Art<Sprite>("Gem");

        // Rare entries: the index in the reward list, and the percent chance that a roll on it is kept.
        var normal = OpenBox<OpenBoxNormal>(panel, "OpenBoxNormal", "Treasure/ProbabilityNormal", new[] { "Eam1", "Eat1", "Es1", "Es2", "Es3" }, 4, 30);
        // With a rare index of 3 and 10 percent, the 1000-coin entry is kept on a tenth of its
        // rolls. For gems, index 2 is the 20-gem entry, also at 10 percent. For equipment, index 4
        // is Es3 at 30 percent.
        normal.ListCoinReward = new List<int> { 100, 200, 500, 1000 };
        normal.ListCoinQuyHiem = new List<int> { 3 };
        normal.ArrProbabilityCoin = new[] { 10 };
        normal.ListGemReward = new List<int> { 5, 10, 20 };
        normal.ListGemQuyHiem = new List<int> { 2 };
        normal.ArrProbabilityGem = new[] { 10 };
        panel.openBoxNormal = normal;
        panel.BoxNormal = normal.gameObject;

        // The epic box's rare equipment is index 5 (Es13) at 20 percent. Its guardian list has one
        // prefab and no rare entries.
        var epic = OpenBox<OpenBoxEpic>(panel, "OpenBoxEpic", "Treasure/ProbabilityEpic", new[] { "Eam3", "Eam4", "Eat4", "Eat5", "Es10", "Es13" }, 5, 20);
        epic.ListGuradians = new List<GameObject> { Prefabs.Guardian };
        epic.ListGuradiansQuyHiem = new List<int>();
        epic.ArrProbabilityGuradian = new int[0];
        panel.openBoxEpic = epic;
        panel.BoxEpic = epic.gameObject;
    }

    /// <summary>An opening box (inactive until bought): the box's skeleton, its Back button and its reward lists.</summary>
    static T OpenBox<T>(PanelTreasureControl panel, string name, string probability, string[] equipment, int rareEquip, int rareChance)
        where T : OpenboxParent
    {
        // T lets the normal and epic boxes share one setup, and each box carries a SetAnimation
        // component.
        var box = Obj(name, panel.transform, typeof(T), typeof(SetAnimation)).GetComponent<T>();
        box.Anim = Add<SkeletonGraphic>(box.transform, "Box");
        // The box and its SetAnimation drive the same SkeletonGraphic, which is loaded with the
        // TreasureBox skeleton.
        box.Anim.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/TreasureBox");
        box.Box = box.Anim.rectTransform;
        box.GetComponent<SetAnimation>().Anim = box.Anim;
        box.Probability = Resources.Load<TreasureProbabilityConfig>(probability);
        box.PanelTreasure = panel;
        box.BtnBacks = Button(box.transform, "BtnBacks", box.BackClick);
        box.ListallObj = new List<GameObject>();
        // The names load the equipment prefabs that Prefabs registers under "equipment/" from its
        // table (Eam1-4, Eat1-5, Es1-13).
        box.ListEquip = equipment.Select(e => Resources.Load<GameObject>("equipment/" + e)).ToList();
        box.ListEquipQuyHiem = new List<int> { rareEquip };
        box.ArrProbabilityEquip = new[] { rareChance };
        // In both boxes, item index 3 is the rare one and is kept on 30 percent of its rolls.
        box.ListItemQuyHiem = new List<int> { 3 };
        box.ArrProbabilityItem = new[] { 30 };
        // Both boxes hold one shard prefab and no rare shard entries.
        box.ListGuradianShard = new List<GameObject> { Resources.Load<GameObject>("items/Shard1") };
        box.ListShardQuyHiem = new List<int>();
        box.ArrProGuraShard = new int[0];
        // The box stays inactive until a purchase opens it.
        box.gameObject.SetActive(false);
        return box;
    }

    static Button BuyButton(Transform parent, string name, string price)
    {
        // The button gets no listener here and a TxtCost child shows its price, since
        // PanelTreasureControl binds the buy buttons itself.
        var button = Button(parent, name, null);
        Add<TextMeshProUGUI>(button.transform, "TxtCost").text = price;
        return button;
    }

}
