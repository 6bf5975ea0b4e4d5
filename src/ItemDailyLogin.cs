/*
 * Drives one day slot of the daily login panel. On Start it reads PanelDailyControl.SaveDayDaily:
 * a received day shows as claimed, and only the slot whose Id equals DayReward and is not yet
 * received gets an active button. A click grants DailyData.Number of the configured reward kind,
 * switches the slot to its claimed look and saves the received flag. Id counts from 1, so slot 1
 * maps to ReceivedDate[0].
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;
using DG.Tweening;


public class ItemDailyLogin : MonoBehaviour {
    public DailyLoginConfig DailyData;
    public Image ImgIcon;
    public Image CheNen;
    public Image ImgClamed;
    public Image ImgdayReward;
    public TextMeshProUGUI TxtNumber;
    public TextMeshProUGUI TxtDay;
    public Button BtnClamp;
    public int Id;

    void Awake()
    {
        // Everything starts hidden and the button locked; Start turns on only what the saved state
        // allows.
        CheNen.gameObject.SetActive(false);
        ImgClamed.gameObject.SetActive(false);
        BtnClamp.interactable = false;
        ImgdayReward.gameObject.SetActive(false);
    }

    void Start()
    {
        BtnClamp.onClick.AddListener(ClampClick);
        // Id must run from 1 to the length of ReceivedDate, since it is used as a zero-based index
        // after subtracting one.
        bool receiveddate = PanelDailyControl.SaveDayDaily.ReceivedDate[Id - 1];
        if (receiveddate)
        {
            CheNen.gameObject.SetActive(true);
            ImgClamed.gameObject.SetActive(true);
        }

        // A received day skips this block, so its button stays locked even on the reward day.
        if (Id == PanelDailyControl.SaveDayDaily.DayReward && !receiveddate)
        {
            BtnClamp.interactable = true;
            ImgdayReward.gameObject.SetActive(true);
        } 
    }

    public void LoadData(string path)
    {
        // DailyData has to be loaded before a click, because ClampClick reads its type and Number.
        DailyData = Resources.Load<DailyLoginConfig>(path);
    }
    void ClampClick()
    {
        // Each case grants the reward and marks the day; a kind with no case does nothing and
        // leaves the button active.
        switch (DailyData.TypeItemDL)
        {
            case TypeItemDailyLogin.Coin:
                {
                    print("Coin");
                    // Arguments are coin, gem and stamina in that order, so Coin passes Number
                    // first and Gem passes it second.
                    ClampCoinGem(DailyData.Number, 0, 0);
                }
                break;
            case TypeItemDailyLogin.ItemHealth:
                {
                    ClampHealth();
                    print("ItemHealth");
                }
                break;
            case TypeItemDailyLogin.ItemBread:
                {
                    ClampItem(TagAndPrefaps.Ins._items.bread);
                    print("ItemBread");
                }
                break;
            case TypeItemDailyLogin.ItemStamina:
                {
                     ClampItem(TagAndPrefaps.Ins._items.stamina);
                     print("ItemStamina");
                }
                break;
            case TypeItemDailyLogin.ItemMeats:
                {
                     ClampItem(TagAndPrefaps.Ins._items.meats);
                     print("ItemMeats");
                }
                break;
            case TypeItemDailyLogin.Itemx2Coin:
                {
                     ClampItem(TagAndPrefaps.Ins._items.x2coin);
                     print("Itemx2Coin");
                }
                break;
            case TypeItemDailyLogin.ItemTicket:
                {
                     ClampItem(TagAndPrefaps.Ins._items.ticket);
                     print("ItemTicket");
                }
                break;
            case TypeItemDailyLogin.Gem:
                {
                    print("Gem");
                    ClampCoinGem(0, DailyData.Number, 0);
                }
                break;
            case TypeItemDailyLogin.GuradianShard:
                {
                    ClampGradianShard();
                }
                break;
        }
    }

    void ClampItem(GameObject obj)
    {
        ActiveClamed();
        SaveDayDailyReceived();
        // Adds one inventory entry per unit: a Number of 3 adds three copies of the prefab's item
        // data.
        for (int i = 0; i < DailyData.Number; ++i)
        {
            // The given prefab must carry an ItemControll, whose Infomations supplies every field
            // copied below.
            ItemControll InfoItem = obj.GetComponent<ItemControll>();
            Items _iteminfo = new Items();
            _iteminfo.Id = InfoItem.Infomations.Id;
            _iteminfo.ItemName = InfoItem.Infomations.ItemName;
            _iteminfo.AddStamina = InfoItem.Infomations.AddStamina;
            _iteminfo.AddCoin = InfoItem.Infomations.AddCoin;
            _iteminfo.BuyCost = InfoItem.Infomations.BuyCost;
            _iteminfo.SellCost = InfoItem.Infomations.SellCost;

            CreatDataJson.ListDataItems.Add(_iteminfo);
        }
        CreatDataJson.SaveSetDataItems();
        BtnClamp.interactable = false;
    }

    void ClampHealth()
    {
        ActiveClamed();
        SaveDayDailyReceived();
        // Health items are kept as a counter in the player info, not as inventory entries.
        CreatDataJson.SaveDataInfo.SlgItemHealth += DailyData.Number;
        CreatDataJson.SaveSetDataInfo();
        BtnClamp.interactable = false;
    }

    void ClampCoinGem(int _c, int _g, int _s)
    {
        ActiveClamed();
        SaveDayDailyReceived();
        CreatDataJson.SaveDataInfo.Coin += _c;
        CreatDataJson.SaveDataInfo.Gem += _g;
        CreatDataJson.SaveDataInfo.Stamina += _s;
        CreatDataJson.SaveSetDataInfo();

        CoinGem coingem = new CoinGem();
        coingem.Coin = CreatDataJson.SaveDataInfo.Coin;
        coingem.Gem = CreatDataJson.SaveDataInfo.Gem;
        coingem.Stamina = CreatDataJson.SaveDataInfo.Stamina;

        // Posts the new totals so listeners can refresh; the other reward paths in this class post
        // no event.
        this.PostEvent(EventID.BuyCoinSuccess, coingem);

    }

    void ClampGradianShard()
    {
        ActiveClamed();
        SaveDayDailyReceived();
        // Shards go to the first entry of ListDataPlayer, which is then saved with the player
        // data.
        CreatDataJson.ListDataPlayer[0].SlgShard += DailyData.Number;
        CreatDataJson.SaveSetDataPlayer();
        print(CreatDataJson.ListDataPlayer.Length);
        print("GuradianShard");
    }

    void ActiveClamed()
    {
        // Shows ImgClamed and CheNen, locks the button and hides the reward-day marker.
        ImgClamed.gameObject.SetActive(true);
        BtnClamp.interactable = false;
        CheNen.gameObject.SetActive(true);
        ImgdayReward.gameObject.SetActive(false);
    }
    
    void SaveDayDailyReceived()
    {
        // Marks the day from DayReward rather than Id; the button is only active on the slot where
        // the two match.
        int day = PanelDailyControl.SaveDayDaily.DayReward;
        PanelDailyControl.SaveDayDaily.ReceivedDate[day - 1] = true;
        PanelDailyControl.SetSaveDataSaveDay();
    }
}
