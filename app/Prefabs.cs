// The prefabs of the Resources folders, built in code and handed to the Resources stand-in, with the components
// and values their jobs need. Art is blank.
using System;
using System.Linq;
using UnityEngine;
using static Kit;

public static partial class Prefabs
{
    /// <summary>A prefab asset registered under its Resources path (e.g. "enemy/E1"), named after its last part.</summary>
    public static GameObject Prefab(string path, params Type[] components)
    {
        var go = Obj(path.Split('/').Last(), null, components);
        Resources.Register(path, go);
        return go;
    }

    /// <summary>A prefab the scene references directly (not under Resources).</summary>
    public static GameObject Asset(string name, params Type[] components)
    {
        var go = Obj(name, null, components);
        Engine.MarkAsset(go);
        return go;
    }

    /// <summary>The object's box collider (added if it has none) with its size, offset and trigger flag.</summary>
    static BoxCollider2D Box(GameObject go, Vector2 size, Vector2 offset = default, bool trigger = true)
    {
        var box = go.GetComponent<BoxCollider2D>() ?? go.AddComponent<BoxCollider2D>();
        box.size = size;
        box.offset = offset;
        box.isTrigger = trigger;
        return box;
    }

    public static void Build()
    {
        Equipment();
        Effects();
        LevelPieces();
        ItemPrefabs();
        EnemyPrefabs();
        BossPrefabs();
        ObstaclePrefabs();
        ShopPrefabs();
        MetaPrefabs();
    }

    // Each area of the game adds its prefabs in its own file (Prefabs.<Area>.cs).
    static partial void ItemPrefabs();
    static partial void EnemyPrefabs();
    static partial void BossPrefabs();
    static partial void ObstaclePrefabs();
    static partial void ShopPrefabs();
    static partial void MetaPrefabs();

    /// <summary>Effects despawn themselves after a while; textDame shows the damage in its first child's TextMesh.</summary>
    static void Effects()
    {
        foreach (var f in typeof(effects).GetFields())
        {
            var go = Prefab("effects/" + f.Name, typeof(SpriteRenderer), typeof(DespawnEffect));
            if (f.Name == "textDame") Obj("Text", go.transform, typeof(TextMesh));
        }
    }

    // Equipment: name, Id, Type, Class, level, hp, damage, buy and sell cost.
    static readonly (string name, int id, string type, int cls, int level, float hp, float dame, int buy, int sell)[] EquipmentTable =
        Enumerable.Range(1, 4).Select(i => ($"Eam{i}", i, "Armor", i % 2 + 1, i * 2 - 1, 50f * i, 0f, 800 * i, 200 * i))
        .Concat(Enumerable.Range(1, 5).Select(i => ($"Eat{i}", i, "Artifact", i % 2 + 1, i * 2 - 1, 20f * i, 5f * i, 1000 * i, 250 * i)))
        .Concat(Enumerable.Range(1, 13).Select(i => ($"Es{i}", i, "Weapon", i % 2 + 1, i, 0f, 10f * i, 600 * i, 150 * i)))
        .Concat(new[] { "fireball", "iceshard", "healing", "fireballadv", "iceshardadv", "manashield", "lighting", "slow", "hex", "lightingbolt", "drbreath" }
            .Select((s, i) => ($"spell{i + 1}_{s}", i + 1, "spell", 0, i + 1, 0f, 15f * (i + 1), 1000 * (i + 1), 250 * (i + 1))))
        .ToArray();

    static void Equipment()
    {
        foreach (var e in EquipmentTable)
        {
            var go = Prefab("equipment/" + e.name, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(EquipController));
            go.GetComponent<BoxCollider2D>().isTrigger = true;
            go.GetComponent<SpriteRenderer>().sprite = Art<Sprite>(e.name);
            go.GetComponent<EquipController>().Infomations = new Equipments
            {
                Id = e.id, Type = e.type, Rate = (e.level + 2) / 3, Class = e.cls, LevelEquipment = e.level, AddHp = e.hp, AddDame = e.dame,
                BuyCost = e.buy, SellCost = e.sell, ItemName = e.name,
            };
        }
    }
}
