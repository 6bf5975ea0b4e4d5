/// <summary>
/// Kind of a shop prefab, stored on its TypeItem component: a consumable item or equipment.
/// </summary>
public enum EnumTypeItem
{
    Item,
    Equip
}
