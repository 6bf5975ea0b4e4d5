// The shops' tile prefabs: ShopItemNew (a tile of the equipment shop's lists) and ShopItem (an offer of the
// random item shop). Art is blank.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Prefabs
{
    public static GameObject ShopItemNew, ShopItem;

    static partial void ShopPrefabs()
    {
        // Equipment shop tile: its icon, the selection frame and the button that selects it (bound by ShopItemNew.Start).
        ShopItemNew = Asset("ShopItemNew", typeof(RectTransform), typeof(ShopItemNew));
        var tile = ShopItemNew.GetComponent<ShopItemNew>();
        tile.BtnClick = Button(ShopItemNew.transform, "BtnClick", null);
        Fill(tile);

        // Random shop offer: the item's image, its price, the buy button (bound by ShopItem.Start) and the lock shown once bought.
        ShopItem = Asset("ShopItem", typeof(RectTransform), typeof(ShopItem));
        var offer = ShopItem.GetComponent<ShopItem>();
        offer.BtnBuy = Button(ShopItem.transform, "BtnBuy", null);
        offer.TxtCost = Add<TextMeshProUGUI>(offer.BtnBuy.transform, "TxtCost");
        Fill(offer);
        offer.ImgLock.SetActive(false);
    }
}
