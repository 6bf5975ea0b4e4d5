/*
 * Drives one shop button that buys a gem pack, a monthly gem pass or ad removal, with the purchase
 * chosen by the ID set in the inspector. Start loads how many times this pack was bought from
 * PlayerPrefs under UnityIapKey.GemPack[ID - 1] and wires the click. The click routes to one of
 * three purchase calls. Each success callback updates the saved gem total through CreatDataJson
 * and announces the amount through the event dispatcher.
 */
using UnityEngine;
using UnityEngine.UI;

public class GemItem : MonoBehaviour
{
    public int ID;
    public Button BtnBuy;
    public Image Img;
    public Text TxtNumber;
    public Text TxtNumberY;
    public Text TxtCost;
    public GemShopConfig DataConfig;
    public GemShopMonth DataMonth;
    public RemoveAdsConfig DataRemoveAds;

    private int NumberBuy = 0;

    void Start()
    {
        // This runs for every ID, including 6, so GemPack needs an entry at index ID - 1 for each
        // tile; ID 1 maps to index 0.
        NumberBuy = PlayerPrefs.GetInt(UnityIapKey.GemPack[ID - 1].Key, 0);
        BtnBuy.onClick.AddListener(BuyGemClick);
    }

    void BuyGemClick()
    {
        // An ID outside 1 to 6 does nothing on click.
        switch (ID)
        {
            case 1:
                BuyGemMonth(ID);
                break;
            case 2:
                CheckGem(ID);
                break;
            case 3:
                CheckGem(ID);
                break;
            case 4:
                CheckGem(ID);
                break;
            case 5:
                CheckGem(ID);
                break;
            case 6:
                RemoveAds();
                break;
        }
    }
    private void CheckGem(int id)
    {
        UnityIap.Instance.BuyNonConsumable(UnityIapKey.GemPack[id - 1].Key, () =>
        {
            NumberBuy++;
            PlayerPrefs.SetInt(UnityIapKey.GemPack[ID - 1].Key, NumberBuy);
            // The first purchase of a pack on this device grants double. With DataConfig.Number
            // 100, the first buy adds 200 gems and every later buy adds 100.
            if (NumberBuy <= 1)
            {
                CreatDataJson.SaveDataInfo.Gem += DataConfig.Number * 2;
                CreatDataJson.SaveSetDataInfo();
                this.PostEvent(EventID.BuyGemSucess, DataConfig.Number * 2);
            }
            else
            {
                CreatDataJson.SaveDataInfo.Gem += DataConfig.Number;
                CreatDataJson.SaveSetDataInfo();
                this.PostEvent(EventID.BuyGemSucess, DataConfig.Number);
            }
        }, null);
    }
    void BuyGemMonth(int id)
    {
        UnityIap.Instance.BuyNonConsumable(UnityIapKey.GemPack[id - 1].Key, () =>
        {
            CreatDataJson.SaveDataInfo.Gem += DataMonth.NumberX;
            CreatDataJson.SaveSetDataInfo();
            // The 30 days remaining saved here are read back by GemMonthHasBuy for its label.
            PlayerPrefs.SetInt("BuyGemMonth", 30);
            PlayerPrefs.SetInt("DayBuyPack", System.DateTime.Now.Day);
            this.PostEvent(EventID.BuyGemSucess, DataMonth.NumberX);
            // Two events go out: the gem amount first, then the 30-day pass length.
            this.PostEvent(EventID.BuyGemMonth, 30);
        }, null);
    }
    private void RemoveAds()
    {
        UnityIap.Instance.BuyConsumable("gt.removeads", () =>
        {
            // The stored string under the key RemoveAds acts as the purchase flag.
            PlayerPrefs.SetString("RemoveAds", "RemoveAds");
        }, null);
    }
}
