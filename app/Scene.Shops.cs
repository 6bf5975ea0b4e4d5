// The shops: the equipment shop (PanelShopNew) with its four lists, the random item shop (PanelShopControl) with
// its countdown, the coin shop and the stamina shop, their popups, and the main menu buttons that open the item
// and stamina shops (OnClick: the panel's GameObject.SetActive(true)).
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scene
{
    static partial void ShopsScene(GameData gd)
    {
        var coin = gd.PanelShopCoin.GetComponent<PanelShopCoinControl>();
        SetField(coin, "NumGem", 10);
        SetField(coin, "NumCoin", 1000);
        Popup(coin.transform.Find("PopupBuyGem").gameObject, coin.YesBtnClick, coin.NoBtnClick);

        var stamina = Panel<PanelShopStaminaControl>("PanelShopStamina", false, "BuyStamina", "BtnBack");
        SetField(stamina, "NumGem", 5);
        SetField(stamina, "NumStamina", 30);
        Popup(stamina.transform.Find("PopupBuyGem").gameObject, stamina.YesBtnClick, stamina.NoBtnClick);

        var items = ItemShop();
        Button(gd.PanelMainMenu, "BtnPanelShopItem", () => items.gameObject.SetActive(true));
        Button(gd.PanelMainMenu, "BtnShopStamina", () => stamina.gameObject.SetActive(true));
    }

    /// <summary>The equipment shop: four tabs, each with a scroll list of its equipment prefabs, the card and the buy popups.</summary>
    static Transform EquipmentShop()
    {
        var shop = BarePanel<PanelShopNew>("PanelShop");
        var t = shop.transform;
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
        var shop = BarePanel<PanelShopControl>("PanelShopItem");
        shop.TimeCountDown = 43200;
        SetField(shop, "GemReset", 5);
        shop.ShopItemPrefab = Prefabs.ShopItem;
        shop.BtnResetTime = Button(shop.transform, "BtnResetTime", null); // bound by PanelShopControl.Start
        shop.ListAllItem = new List<GameObject>();
        shop.ListIdRare = new List<int>();
        shop.ListItemLock = new List<string>();
        shop.AddListItemLock();
        shop.AddListItem();
        Fill(shop);
        shop.countDown.MaxTime = shop.TimeCountDown;
        Popup(shop.transform.Find("PopbuyItem").gameObject, shop.BtnYesItem, shop.BtnNoItem);
        Popup(shop.transform.Find("PopupbuyCoin").gameObject, shop.BtnYesCoin, shop.BtnNoCoin);
        Popup(shop.transform.Find("PopupbuyGem").gameObject, shop.YesClick, shop.NoClick);
        Buttons(shop, "BtnBack");
        return shop;
    }
}
