// The shops: the equipment shop (PanelShopNew) with its four lists, the random item shop (PanelShopControl) with
// its countdown, the coin shop and the stamina shop, their popups, and the main menu buttons that open the item
// and stamina shops (OnClick: the panel's GameObject.SetActive(true)).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scene
{
    static partial void ShopsScene(GameData gd)
    {
        var coin = gd.PanelShopCoin.GetComponent<PanelShopCoinControl>();
        ShopValue(coin, "NumGem", 10);
        ShopValue(coin, "NumCoin", 1000);
        ShopPopup(coin, "PopupBuyGem", coin.YesBtnClick, coin.NoBtnClick);

        var stamina = Panel<PanelShopStaminaControl>("PanelShopStamina", false, "BuyStamina", "BtnBack");
        ShopValue(stamina, "NumGem", 5);
        ShopValue(stamina, "NumStamina", 30);
        ShopPopup(stamina, "PopupBuyGem", stamina.YesBtnClick, stamina.NoBtnClick);

        var items = ItemShop();
        Button(gd.PanelMainMenu, "BtnPanelShopItem", () => items.gameObject.SetActive(true));
        Button(gd.PanelMainMenu, "BtnShopStamina", () => stamina.gameObject.SetActive(true));
    }

    /// <summary>The equipment shop: four tabs, each with a scroll list of its equipment prefabs, the card and the buy popups.</summary>
    static Transform EquipmentShop()
    {
        var go = Obj("PanelShop", Canvas, typeof(Image), typeof(PanelShopNew));
        go.SetActive(false);
        var shop = go.GetComponent<PanelShopNew>();
        var t = go.transform;
        // The tabs' OnClick is bound by PanelShopNew.Start.
        shop.BtnWeapon = Button(t, "BtnWeapon", null);
        shop.BtnArmors = Button(t, "BtnArmors", null);
        shop.BtnArtifacts = Button(t, "BtnArtifacts", null);
        shop.BtnSpells = Button(t, "BtnSpells", null);
        shop.ScrollWeapon = Obj("ScrollWeapon", t);
        shop.ScrollArmors = Obj("ScrollArmors", t);
        shop.ScrollArtifacts = Obj("ScrollArtifacts", t);
        shop.ScrollSpells = Obj("ScrollSpells", t);
        shop.ContentWeapon = Obj("ContentWeapon", shop.ScrollWeapon.transform).transform;
        shop.ContentArmor = Obj("ContentArmor", shop.ScrollArmors.transform).transform;
        shop.ContentArtifac = Obj("ContentArtifac", shop.ScrollArtifacts.transform).transform;
        shop.ContentSpell = Obj("ContentSpell", shop.ScrollSpells.transform).transform;
        shop.ListWeapons = ShopEquipment("Weapon");
        shop.ListArmors = ShopEquipment("Armor");
        shop.ListArtifacts = ShopEquipment("Artifact");
        shop.ListSpells = ShopEquipment("spell");
        shop.ShopItem = Prefabs.ShopItemNew;
        shop.BtnBuy = Button(t, "BtnBuy", shop.BtnBuyClick);
        shop.BtnClose = Button(t, "BtnClose", shop.BtnCloseClick);
        shop.Popup = Obj("Popup", t);
        Button(shop.Popup.transform, "BtnXPopupClick", shop.BtnXPopupClick);
        shop.PopupBuy = Obj("PopupBuy", t);
        shop.IconBuy = Add<Image>(shop.PopupBuy.transform, "IconBuy");
        shop.TxtCost = Add<Text>(shop.PopupBuy.transform, "TxtCost");
        Button(shop.PopupBuy.transform, "YesBuy", shop.YesBuy);
        Button(shop.PopupBuy.transform, "NoBuy", shop.NoBuy);
        Fill(shop);
        return t;
    }

    static List<GameObject> ShopEquipment(string type) => Resources.LoadAll<EquipController>("equipment")
        .Where(e => e.Infomations.Type == type).OrderBy(e => e.Infomations.Id).Select(e => e.gameObject).ToList();

    /// <summary>The random item shop: eight offers from its item list (filled by its own AddListItemLock/AddListItem), a countdown and a reset for gems.</summary>
    static PanelShopControl ItemShop()
    {
        var go = Obj("PanelShopItem", Canvas, typeof(Image), typeof(PanelShopControl));
        go.SetActive(false);
        var shop = go.GetComponent<PanelShopControl>();
        shop.TimeCountDown = 43200;
        ShopValue(shop, "GemReset", 5);
        shop.ShopItemPrefab = Prefabs.ShopItem;
        shop.BtnResetTime = Button(go.transform, "BtnResetTime", null); // bound by PanelShopControl.Start
        shop.ListAllItem = new List<GameObject>();
        shop.ListIdRare = new List<int>();
        shop.ListItemLock = new List<string>();
        shop.AddListItemLock();
        shop.AddListItem();
        Fill(shop);
        shop.countDown.MaxTime = shop.TimeCountDown;
        ShopPopup(shop, "PopbuyItem", shop.BtnYesItem, shop.BtnNoItem);
        ShopPopup(shop, "PopupbuyCoin", shop.BtnYesCoin, shop.BtnNoCoin);
        ShopPopup(shop, "PopupbuyGem", shop.YesClick, shop.NoClick);
        Buttons(shop, "BtnBack");
        return shop;
    }

    /// <summary>A popup of the panel (hidden at first) with its Yes and No buttons.</summary>
    static void ShopPopup(Component panel, string popup, System.Action yes, System.Action no)
    {
        var p = panel.transform.Find(popup);
        Button(p, yes.Method.Name, yes);
        Button(p, no.Method.Name, no);
        p.gameObject.SetActive(false);
    }

    /// <summary>A serialized value as set in the inspector.</summary>
    static void ShopValue(Component c, string field, int value) =>
        c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, value);
}
