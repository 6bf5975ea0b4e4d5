/*
 * Asset describing one gem shop entry, created from the ShopData/GemShop menu; Cost is kept as a
 * string.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data",
     menuName = "ShopData/GemShop",
    order = 1)]
public class GemShopConfig : ScriptableObject
{
    public string Title;
    public string Cost;
    public int Number;
    public Sprite Img;
}
