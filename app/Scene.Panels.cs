// GameData and the canvas: the loading screen, the main menu, every panel with its control component, the
// touch buttons, and the Buttons' OnClick bindings.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scene
{
    static GameData BuildGameData()
    {
        var gd = Obj("GameData", null, typeof(GameData)).GetComponent<GameData>();
        gd.CreatDataMission = Obj("CreatDataMission", null).transform;
        gd.CreatDuongChay = Obj("CreatDuongChay", null).transform;
        gd.SpriteEam = Arts<Sprite>("Eam", 12);
        gd.SpriteEat = Arts<Sprite>("Eat", 14);
        // Sized by SwordCount, the same count BuildPlayer uses for the hero's Sword children and
        // MainMenu uses for the SwordUI children, so the three lists stay in step.
        gd.SpriteEs = Arts<Sprite>("Es", SwordCount);
        gd.SpriteEsp = Arts<Sprite>("Esp", 12);
        gd.SpriteItem = Arts<Sprite>("Item", 20);
        gd.TexturePlayer = Arts<Texture2D>("TexturePlayer", 4);

        var controls = Obj("Controls", Canvas, typeof(RectTransform)).transform;
        // The Controls object is parented to Canvas, so Build has to assign Canvas before it calls
        // this method.
        foreach (var name in new[] { "BtnLeft", "BtnRight", "BtnJump", "BtnAttack", "BtnHealing", "BtnSkill", "BtnSPell1", "BtnSPell2" })
        {
            var b = Obj(name, controls, typeof(Image), typeof(ETCButton));
            // GetField finds the public field by this exact name, so each entry must match a
            // GameData field as spelled (BtnSPell1, BtnSPell2). An unmatched name gives null, and
            // the SetValue call then throws.
            typeof(GameData).GetField(name).SetValue(gd, b.GetComponent<ETCButton>());
        }
        // BtnHealing is read through the field the loop above just set by reflection, so this line
        // has to come after the loop.
        Add<TextMeshProUGUI>(gd.BtnHealing.transform, "Count");
        foreach (var b in new[] { gd.BtnSkill, gd.BtnSPell1, gd.BtnSPell2 })
        {
            var cool = b.gameObject.AddComponent<CoolDownControll>();
            cool.ImgSkill = Add<Image>(b.transform, "ImgCoolDown");
            // A touch reaches the button through its cooldown image, which CoolDownControll turns off while cooling.
            b.GetComponent<Image>().raycastTarget = false;
        }
        // Only BtnSkill gets an explicit Delay. The two spell buttons keep whatever Delay
        // CoolDownControll starts with.
        gd.BtnSkill.GetComponent<CoolDownControll>().Delay = 0.2f;
        // These are the same Image objects the spell buttons' CoolDownControll components hold, so
        // GameData and the cooldowns share one image per spell button.
        gd.ImageCoolDown1 = gd.BtnSPell1.GetComponent<CoolDownControll>().ImgSkill;
        gd.ImageCoolDown2 = gd.BtnSPell2.GetComponent<CoolDownControll>().ImgSkill;
        gd.TextRoundMis4 = Obj("TextRoundMis4", Canvas, typeof(TextMeshProUGUI));
        gd.CheckSwanpBee = true;
        return gd;
    }

    /// <summary>
    /// Of the panels made here through Panel or BarePanel, only PanelMenuGame, PanelMapLevel and
    /// PanelMissionStart start active. PanelLose2 and PanelPause are turned off by hand. The area
    /// builders that Build calls next reach every panel through these GameData fields.
    /// </summary>
    static void BuildPanels(GameData gd)
    {
        var loading = Obj("PanelLoading", Canvas, typeof(CanvasGroup), typeof(LoadingController)).GetComponent<LoadingController>();
        loading.Canvas = loading.GetComponent<CanvasGroup>();
        loading.BtnPlay = Button(loading.transform, "BtnPlay", loading.BtnPlayGame).gameObject;
        Fill(loading);

        gd.PanelMainMenu = MainMenu(gd);
        gd.PanelMenuGame = Panel<TopbarControll>("PanelMenuGame", true).transform;
        gd.PanelWin = Panel<PanelWinControl>("PanelWin").transform;
        // Here gd is the target of the bound buttons, while the handler names passed to Panel are
        // bound to the panel's own control component. BtnHome and BtnRestart appear on the win,
        // lose and pause panels alike.
        Buttons(gd, gd.PanelWin, "BtnHome", "BtnNextLevel", "BtnRestart");
        // PanelLose2 and PanelPause are built with Obj rather than Panel, so they carry an Image
        // but no control component.
        gd.PanelLose2 = Obj("PanelLose2", Canvas, typeof(Image)).transform;
        gd.PanelLose2.gameObject.SetActive(false);
        Buttons(gd, gd.PanelLose2, "CoinContinue", "AdsContinue", "BtnRestart", "BtnHome");
        gd.PanelPause = Obj("PanelPause", Canvas, typeof(Image)).transform;
        gd.PanelPause.gameObject.SetActive(false);
        Buttons(gd, gd.PanelPause, "HidePause", "BtnRestart", "BtnHome");
        // ShowPause sits on the in-game top bar and HidePause on PanelPause, so the pause panel is
        // opened from one panel and closed from the other.
        Buttons(gd, gd.PanelMenuGame, "ShowPause");
        gd.PanelMapLevel = Panel<PanelMaplvControl>("PanelMapLevel", true, "BtnBack").transform;
        gd.PanelMissionStart = Panel<PanelMissionStartControl>("PanelMissionStart", true, "BtnPlay", "BtnBack").transform;
        gd.PanelCharacter = Panel<PanelCharacterControl>("PanelCharacter", false, "BtnBack", "BtnUpgrade", "BtnUpgradeRank", "BtnGiap", "BtnVukhi", "BtnCoVat", "BtnSpell1", "BtnSpell2").transform;
        gd.PanelSetting = Panel<PanelSettingsControl>("PanelSetting", false, "BtnSound", "BtnMusic", "BtnBack").transform;
        gd.PanelShopCoin = Panel<PanelShopCoinControl>("PanelShopCoin", false, "BuyCoin", "BtnBack").transform;
        gd.PanelShopGem = BarePanel<PanelShopGemControl>("PanelShopGem").transform;
        gd.PanelShop = EquipmentShop();
        gd.PanelTreasure = BarePanel<PanelTreasureControl>("PanelTreasure").transform;
        gd.PanelInventory = Panel<PanelInventoryControl>("PanelInventory", false, "BtnBack").transform;
        gd.PanelAchievement = BarePanel<PanelAchievementControl>("PanelAchievement").transform;
        gd.PanelDaily = BarePanel<PanelDailyControl>("PanelDaily").transform;
        gd.PanelEquipInfo = Panel<PanelEquipInfoControl>("PanelEquipInfo", false, "BtnBack").transform;
        var info = gd.PanelEquipInfo;
        // The equipment info widgets are stored on GameData, not on PanelEquipInfoControl.
        gd.AvatarEquipInfo = Add<Image>(info, "AvatarEquipInfo");
        gd.TextNameEquipInfo = Add<TextMeshProUGUI>(info, "TextNameEquipInfo");
        gd.TextClassEquipInfo = Add<TextMeshProUGUI>(info, "TextClassEquipInfo");
        gd.TextDesEquipInfo = Add<TextMeshProUGUI>(info, "TextDesEquipInfo");
    }

    static Transform MainMenu(GameData gd)
    {
        var mm = Panel<MainMenuControl>("PanelMainMenu", false, "BtnShopGem", "BtnShopCoin", "BtnPanelSettings", "BtnAdventure", "BtnPanelShop",
            "BtnPanelTreasure", "BtnPanelCharacter", "BtnPanelInventory", "BtnPanelAchievement", "BtnPanelDaily", "BtnPlayerLeftUi", "BtnPlayerRighttUi");
        Buttons(gd, mm.transform, "BtnPlay");
        // Transform.Find returns null when no child has that name. These two lookups therefore
        // depend on the Panel call above having made BtnPlayerLeftUi and BtnPlayerRighttUi,
        // spelled exactly so, as children of the panel.
        gd.CharUiBtnLeft = mm.transform.Find("BtnPlayerLeftUi").gameObject;
        gd.CharUiBtnRight = mm.transform.Find("BtnPlayerRighttUi").gameObject;
        // PlayerUi is read from the component as soon as Panel returns; this file never assigns
        // it.
        var hero = mm.PlayerUi;
        mm.SwordUI = Children(hero, "SwordUI", SwordCount);
        // These counts mirror BuildPlayer: 14 swords, 14 - 1 = 13 particle objects and 2 rank
        // meshes. The menu's hero therefore carries the same sets as the one in play.
        mm.ParticleSwordUI = Children(hero, "ParticleSwordUI", SwordCount - 1);
        mm.RankMeshUI = Children(hero, "RankMeshUI", 2);
        return mm.transform;
    }

    /// <summary>A panel under the canvas with its control component, filled, and its handler buttons.</summary>
    static T Panel<T>(string name, bool active = false, params string[] handlers) where T : Component
    {
        // Fill runs before Buttons, so the component has already gone through Fill when its
        // handler buttons are bound.
        var c = Fill(BarePanel<T>(name, active));
        Buttons(c, handlers);
        return c;
    }

    /// <summary>A panel under the canvas with only its control component; its area's code builds the rest.</summary>
    static T BarePanel<T>(string name, bool active = false) where T : Component
    {
        var go = Obj(name, Canvas, typeof(Image), typeof(T));
        // active defaults to false, so a panel starts hidden unless its caller asks otherwise.
        go.SetActive(active);
        return go.GetComponent<T>();
    }
}
