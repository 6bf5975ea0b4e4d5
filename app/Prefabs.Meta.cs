// The treasure screen's reward icons (UI prefabs spawned from the "prefaps" pool: ItemTreasure shows a reward's
// sprite, ItemCoinGem a coin or gem amount) and the guardian the epic box can show.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Prefabs
{
    public static GameObject ItemTreasure, ItemCoinGem, Guardian;

    static partial void MetaPrefabs()
    {
        ItemTreasure = Asset("ItemTreasure", typeof(Image), typeof(ItemRotate));
        ItemCoinGem = Asset("ItemCoinGem", typeof(Image), typeof(ItemRotate), typeof(ItemCoinGem));
        ItemCoinGem.GetComponent<ItemCoinGem>().TxtValue = Add<TextMeshProUGUI>(ItemCoinGem.transform, "TxtValue");
        Guardian = Asset("Guardian1", typeof(SpriteRenderer));
        Guardian.GetComponent<SpriteRenderer>().sprite = Art<Sprite>("Guardian1");
    }
}
