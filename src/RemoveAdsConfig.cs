/*
 * Asset holding an image and a cost string for one shop entry.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "Data",
     menuName = "ShopData/RemoveAds",
    order = 3)]
public class RemoveAdsConfig : ScriptableObject {
    public Sprite Img;
    public string Cost;
}
