/// <summary>
/// Equipment shop tab (PanelShopNew, ShopItemNew).
/// </summary>
public enum TypeItems
{
    Weapon,
    Armor,
    Artifact,
    Spell
}
