// The pickups of the Resources "items" folder: coins, potions, gems, shards and the inventory items that enemies,
// vases and chests drop. Each falls with a Rigidbody2D and lands on the ground with its solid box (off for its first
// half second, as ItemControll sets); the hero's trigger body collects it on touch.
using System;
using UnityEngine;
using static Kit;

public static partial class Prefabs
{
    // Prefab name, component, Id (the inventory sprite index), stamina, coins, buy and sell cost.
    static readonly (string name, Type type, int id, int stamina, int coin, int buy, int sell)[] ItemTable =
    {
        ("I11", typeof(ItemCoin), 11, 0, 1, 0, 0),
        ("I3", typeof(ItemHealthy), 3, 0, 0, 200, 50),
        ("I12", typeof(ItemGem), 12, 0, 0, 0, 0),
        ("bread", typeof(ItemControll), 1, 5, 0, 100, 25),
        ("meats", typeof(ItemControll), 2, 10, 0, 200, 50),
        ("stamina", typeof(ItemTangStamina), 4, 20, 0, 300, 75),
        ("x2coin", typeof(ItemX2Coin), 5, 0, 0, 500, 125),
        ("ticket", typeof(ItemControll), 6, 0, 0, 400, 100),
        ("bag", typeof(ItemTangCoin), 7, 0, 500, 1000, 250),
        ("superbag", typeof(ItemTangCoin), 8, 0, 2000, 4000, 1000),
        ("tres", typeof(ItemTangCoin), 9, 0, 5000, 10000, 2500),
    };

    static partial void ItemPrefabs()
    {
        foreach (var i in ItemTable)
        {
            var item = (ItemControll)Pickup(i.name, i.type).GetComponent(i.type);
            item.Infomations = new Items
            {
                Id = i.id, AddStamina = i.stamina, AddCoin = i.coin, BuyCost = i.buy, SellCost = i.sell, ItemName = i.name,
            };
            item.gameObject.AddComponent<TypeItem>().Type = EnumTypeItem.Item;
        }
        // A guardian shard of the first hero (Id = its index in the hero list).
        Pickup("Shard1", typeof(ShardController)).GetComponent<ShardController>().Id = 0;
    }

    static GameObject Pickup(string name, Type type)
    {
        var go = Prefab("items/" + name, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D), type);
        go.GetComponent<SpriteRenderer>().sprite = Art<Sprite>(name);
        Box(go, new Vector2(0.4f, 0.4f), default, false);
        go.GetComponent<Rigidbody2D>().freezeRotation = true;
        return go;
    }
}
