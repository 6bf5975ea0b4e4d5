// The hero screen's prefabs that are not under Resources: the inventory rows (spawned from the "prefaps" pool)
// and the level-up and rank-up effects (spawned from the "effects" pool). Art is blank.
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Prefabs
{
    /// <summary>An inventory row for a piece of equipment: its icon, the equipped mark and its Button.</summary>
    public static GameObject EquipRow()
    {
        var go = Asset("EquipPrefaps", typeof(Image), typeof(Button), typeof(PrefapsEquip));
        var row = go.GetComponent<PrefapsEquip>();
        row.Eqm = new Equipments();
        row.Images = Add<Image>(go.transform, "Images");
        row.ImageEquiped = Obj("ImageEquiped", go.transform, typeof(Image));
        return go;
    }

    /// <summary>An inventory row for an item: its icon and its Button.</summary>
    public static GameObject ItemRow()
    {
        var go = Asset("ItemsPrefaps", typeof(Image), typeof(Button), typeof(PrefapsItem));
        var row = go.GetComponent<PrefapsItem>();
        row.Item = new Items();
        row.Images = Add<Image>(go.transform, "Images");
        return go;
    }

    /// <summary>A screen effect that returns to its pool after a second.</summary>
    public static GameObject UiEffect(string name) => Asset(name, typeof(DespawnEffect));
}
