/*
 * Asset for the monthly gem pack; DailyBonusControll adds NumberY gems on each daily claim.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "Data",
     menuName = "ShopData/GemShopMonth",
    order = 2)]
public class GemShopMonth : ScriptableObject
{
    public string Title;
    public string Cost;
    public int NumberX;
    public int NumberY;
    public Sprite Img;
}
