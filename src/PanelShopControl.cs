/*
 * Runs a rotating shop of eight randomly picked entries from ListAllItem, refreshed when a
 * countdown ends or when gems are spent. The picked ids persist in PlayerPrefs as JSON. Awake
 * loads the saved id lists, and Start redraws the saved offer with Create2. On the very first run,
 * LanDau picks a fresh offer and times the first refresh to noon or midnight. Tapping a tile
 * raises ShopItem.EventBuy, which records the cost and id. BtnYesItem then charges coins and
 * appends a copy of the item's data to the saved inventory.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using System;

public class PanelShopControl : MonoBehaviour
{
    /// <summary>
    /// Length in seconds of a full refresh period, used whenever the countdown restarts after a
    /// refresh.
    /// </summary>
    public int TimeCountDown;
    public LocalCountDown countDown;
    public TextMeshProUGUI txtCountDown;
    public GameObject ShopItemPrefab;
    public Transform ContentShop;
    /// <summary>
    /// Saved ids are positions in this list, so reordering or rebuilding it changes which prefab a
    /// stored id means. Index 0 is never offered.
    /// </summary>
    public List<GameObject> ListAllItem;
    public List<int> ListIdRare;
    public GameObject PopupbuyCoin;
    public GameObject PopupbuyGem;
    public GameObject PopbuyItem;
    private int CostItem;
    private int IDItem;
    /// <summary>
    /// Ids of the eight entries currently on offer, as saved under "SaveListItemShop".
    /// </summary>
    public ListIdRandom ListItemRandom;
    /// <summary>
    /// Static so that SetSaveDataIdBuy can write it without an instance. Every refresh clears it.
    /// </summary>
    public static ListIdBuy ListIDBuy;
    [SerializeField]
    private int GemReset;
    public Button BtnResetTime;
    /// <summary>
    /// Raised with the cost and ListAllItem index after a purchase has been paid and saved.
    /// </summary>
    public static event System.Action<int, int> BuyItemSuccess;
    /// <summary>
    /// Prefab names that AddListItem leaves out of ListAllItem.
    /// </summary>
    public List<string> ListItemLock;
    /// <summary>
    /// Both saved lists are loaded here so that Create2 in Start has ids to draw. Creating new
    /// instances first covers nothing, because both getters replace them.
    /// </summary>
    private void Awake()
    {
        ListItemRandom = new ListIdRandom();
        ListIDBuy = new ListIdBuy();
        txtCountDown.text = string.Empty;
        GetDataId();
        GetDataIdBuy();
    }
    private void OnEnable()
    {
        PopupbuyGem.SetActive(false);
    }
    void Start()
    {
        ShopItem.EventBuy += EventBuy;
        BtnResetTime.onClick.AddListener(ResetTime);
        // Create2 draws the saved offer. On a first run, LanDau then replaces it with a fresh pick
        // and starts the first countdown.
        Create2();
        LanDau();
        CheckTimeCountDown();
    }
    private void OnDestroy()
    {
        // The tiles' event is static, so a destroyed shop leaves it here.
        ShopItem.EventBuy -= EventBuy;
    }
    private void CheckTimeCountDown()
    {
        // Only Start calls this, so each handler is attached once per shop instance.
        countDown.OnTick += () =>
        {
            txtCountDown.text = countDown.GetTime();
        };
        // Each completion picks a new offer and restarts a full TimeCountDown period, so later
        // refreshes follow that period rather than the clock.
        countDown.OnComplete += () =>
         {
             Debug.Log("Complete Time!");
             txtCountDown.text = string.Empty;
             CreateItem();
             countDown.MaxTime = TimeCountDown;
             countDown.StartCountDown(true);
         };

    }
    public void LanDau()
    {
        // The "LanDau" key makes this branch run once per install; later launches rely on the
        // countdown alone.
        if (!PlayerPrefs.HasKey("LanDau"))
        {
            PlayerPrefs.SetInt("LanDau", 1);
            CreateItem();
            DateTime dateTime = DateTime.Now;
            // The AM or PM marker is read in the invariant culture, so one branch runs whatever
            // the device's culture.
            string AMorPM = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:tt}", dateTime);
            // Morning: seconds elapsed since midnight are subtracted from TimeCountDown. For
            // example, with TimeCountDown 43200 at 09:00:00, 32400 seconds have elapsed, giving
            // 10800 seconds, which ends at noon.
            if (AMorPM == "AM" || AMorPM == "am")
            {
                DateTime d1 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                TimeSpan t = DateTime.Now - d1;
                int nowTime = (int)(TimeCountDown - t.TotalSeconds);
                // Any running countdown coroutine is stopped and Done is cleared before the new
                // MaxTime starts.
                countDown.StopAllCoroutines();
                countDown.Done = false;
                // Abs keeps MaxTime positive when more time has elapsed than TimeCountDown.
                countDown.MaxTime = Mathf.Abs(nowTime);
                countDown.StartCountDown(true);
            }
            else if (AMorPM == "PM" || AMorPM == "pm")
            {
                // Afternoon: the countdown runs until 23:59:59 today. For example, at 18:00:00 it
                // lasts 21599 seconds.
                DateTime date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
                var time1 = date.ToString("HH:mm:ss");
                TimeSpan time = date - DateTime.Now;
                countDown.StopAllCoroutines();
                countDown.Done = false;
                countDown.MaxTime = Mathf.Abs((int)time.TotalSeconds);
                countDown.StartCountDown(true);
            }
        }
    }
    /// <summary>
    /// Only stores the tile's cost and id for the confirm popup. The balance is checked later, in
    /// BtnYesItem.
    /// </summary>
    private void EventBuy(int costItem, int idItem)
    {
        PopbuyItem.SetActive(true);
        CostItem = costItem;
        IDItem = idItem;
    }
    public void BtnBack()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
        gameObject.SetActive(false);
    }
    public void BtnYesItem()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        int coinData = CreatDataJson.SaveDataInfo.Coin;
        // IDItem comes from the tile, which was given its ListAllItem index when drawn.
        TypeItem Has_Type = ListAllItem[IDItem].GetComponent<TypeItem>();
        // An equal balance is enough; the result may reach 0.
        if (coinData >= CostItem)
        {
            coinData -= CostItem;
            // Coins are deducted and saved before the item is recorded.
            CreatDataJson.SaveDataInfo.Coin = coinData;
            CreatDataJson.SaveSetDataInfo();
            PopbuyItem.SetActive(false);
            // A new record is copied from the prefab's data on each purchase, so buying the same
            // id twice adds two inventory entries.
            if (Has_Type.Type == EnumTypeItem.Equip)
            {
                EquipController equip = ListAllItem[IDItem].GetComponent<EquipController>();
                Equipments data = new Equipments();
                data.Id = equip.Infomations.Id;
                data.Type = equip.Infomations.Type;
                data.Rate = equip.Infomations.Rate;
                data.ItemName = equip.Infomations.ItemName;
                data.Class = equip.Infomations.Class;
                data.LevelEquipment = equip.Infomations.LevelEquipment;
                data.AddHp = equip.Infomations.AddHp;
                data.AddDame = equip.Infomations.AddDame;
                data.AddAttackSpeed = equip.Infomations.AddAttackSpeed;
                data.AddMoveSpeed = equip.Infomations.AddMoveSpeed;
                data.BuyCost = equip.Infomations.BuyCost;
                data.SellCost = equip.Infomations.SellCost;
                CreatDataJson.ListDataEquip.Add(data);
                CreatDataJson.SaveSetDataEquip();
                // The static event may have no subscribers, hence the null check.
                if (BuyItemSuccess != null)
                {
                    BuyItemSuccess(CostItem, IDItem);
                }
            }
            else
            {
                // Any type other than Equip is read through ItemControll.
                ItemControll items = ListAllItem[IDItem].GetComponent<ItemControll>();
                Items data = new Items();
                data.Id = items.Infomations.Id;
                data.ItemName = items.Infomations.ItemName;
                data.AddStamina = items.Infomations.AddStamina;
                data.AddCoin = items.Infomations.AddCoin;
                data.BuyCost = items.Infomations.BuyCost;
                data.SellCost = items.Infomations.SellCost;
                CreatDataJson.ListDataItems.Add(data);
                CreatDataJson.SaveSetDataItems();

                if (BuyItemSuccess != null)
                {
                    BuyItemSuccess(CostItem, IDItem);
                }
            }
        }
        else
        {
            // On a shortfall the confirm popup closes and the buy-coins popup opens, with nothing
            // charged.
            PopupbuyCoin.SetActive(true);
            PopbuyItem.SetActive(false);
        }
    }
    public void BtnNoItem()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
        PopbuyItem.SetActive(false);
    }
    public void BtnYesCoin()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        GameData.Instance.ShowPanelShopCoin();
        PopupbuyCoin.SetActive(false);
    }
    /// <summary>
    /// Spending GemReset gems forces an immediate new offer and restarts a full period. An equal
    /// balance is enough.
    /// </summary>
    public void ResetTime()
    {
        if (CreatDataJson.SaveDataInfo.Gem >= GemReset)
        {
            CreatDataJson.SaveDataInfo.Gem -= GemReset;
            CreatDataJson.SaveSetDataInfo();
            CreateItem();
            txtCountDown.text = string.Empty;
            // The old countdown coroutine is stopped so that two timers do not run together.
            countDown.StopAllCoroutines();
            countDown.MaxTime = TimeCountDown;
            countDown.StartCountDown(true);
        }
        else
        {
            // Without enough gems, only the popup offering the gem shop appears.
            PopupbuyGem.SetActive(true);
        }
    }
    public void NoClick()
    {
        PopupbuyGem.SetActive(false);
    }
    /// <summary>
    /// Leaves the item shop for the gem shop.
    /// </summary>
    public void YesClick()
    {
        PopupbuyGem.SetActive(false);
        gameObject.SetActive(false);
        GameData.Instance.ShowPanelShopGem();
    }
    public void BtnNoCoin()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
        PopupbuyCoin.SetActive(false);
    }
    /// <summary>
    /// Returns all pooled tiles, clears the offer and bought lists, picks eight distinct ids and
    /// saves them, then spawns one tile per id.
    /// </summary>
    public void CreateItem()
    {
        PopbuyItem.SetActive(false);
        // The count is taken once, before any tile is despawned.
        int CountChild = ContentShop.childCount;
        for (int i = 0; i < CountChild; i++)
        {
            if (GameData.Instance.prefaps.IsSpawned(ContentShop.GetChild(i)))
            {
                GameData.Instance.prefaps.Despawn(ContentShop.GetChild(i));
            }
        }
        ListItemRandom.ListId.Clear();
        ListIDBuy.ListId.Clear();
        // The emptied bought list is written to PlayerPrefs straight away.
        SetSaveDataIdBuy();
        int numItemCheck = 0;
        // Repeats random draws until eight distinct ids are found. It needs at least nine entries
        // in ListAllItem; with fewer, eight distinct ids in the range 1 to Count-1 cannot be found
        // and the loop does not end.
        while (numItemCheck < 8)
        {
            // The integer Range excludes its upper bound, so draws fall in 1 to Count-1.
            int rd = UnityEngine.Random.Range(1, ListAllItem.Count);
            if (!ListItemRandom.ListId.Contains(rd))
            {
                ListItemRandom.ListId.Add(rd);
                numItemCheck++;
            }
        }
        SetSaveDataId();
        for (int i = 0; i < ListItemRandom.ListId.Count; i++)
        {
            int index = ListItemRandom.ListId[i];
            // The inner scan matches only j == index, so each id spawns exactly one tile.
            for (int j = 0; j < ListAllItem.Count; j++)
            {
                if (j == index)
                {
                    Transform trans = GameData.Instance.prefaps.Spawn(ShopItemPrefab, Vector3.zero, Quaternion.identity);
                    trans.transform.SetParent(ContentShop);
                    // SetParent keeps the world scale by default, so the local scale is reset to 1
                    // under the UI content.
                    trans.transform.localScale = Vector3.one;
                    ShopItem item = trans.GetComponent<ShopItem>();
                    item.ImgItem.sprite = ListAllItem[j].GetComponent<SpriteRenderer>().sprite;
                    item.ID = index;
                    // Fresh tiles always have their lock image hidden.
                    item.ImgLock.SetActive(false);
                    EnumTypeItem typeHas = ListAllItem[index].GetComponent<TypeItem>().Type;
                    // The cost comes from ItemControll for Item entries and from EquipController
                    // for everything else.
                    if (typeHas == EnumTypeItem.Item)
                    {
                        item.CostCoin = ListAllItem[index].GetComponent<ItemControll>().Infomations.BuyCost;
                        item.TxtCost.text = item.CostCoin.ToString();
                    }
                    else
                    {
                        item.CostCoin = ListAllItem[index].GetComponent<EquipController>().Infomations.BuyCost;
                        item.TxtCost.text = item.CostCoin.ToString();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Redraws tiles from the saved ids without picking new ones or writing to PlayerPrefs.
    /// </summary>
    private void Create2()
    {
        PopbuyItem.SetActive(false);
        int CountChild = ContentShop.childCount;
        for (int i = 0; i < CountChild; i++)
        {
            if (GameData.Instance.prefaps.IsSpawned(ContentShop.GetChild(i)))
            {
                GameData.Instance.prefaps.Despawn(ContentShop.GetChild(i));
            }
        }
        for (int i = 0; i < ListItemRandom.ListId.Count; i++)
        {
            int index = ListItemRandom.ListId[i];
            for (int j = 0; j < ListAllItem.Count; j++)
            {
                if (j == index)
                {
                    Transform trans = GameData.Instance.prefaps.Spawn(ShopItemPrefab, Vector3.zero, Quaternion.identity);
                    trans.transform.SetParent(ContentShop);
                    trans.transform.localScale = Vector3.one;
                    ShopItem item = trans.GetComponent<ShopItem>();
                    item.ImgItem.sprite = ListAllItem[j].GetComponent<SpriteRenderer>().sprite;
                    item.ID = index;
                    EnumTypeItem typeHas = ListAllItem[index].GetComponent<TypeItem>().Type;
                    if (typeHas == EnumTypeItem.Item)
                    {
                        item.CostCoin = ListAllItem[index].GetComponent<ItemControll>().Infomations.BuyCost;
                        item.TxtCost.text = item.CostCoin.ToString();
                    }
                    else
                    {
                        item.CostCoin = ListAllItem[index].GetComponent<EquipController>().Infomations.BuyCost;
                        item.TxtCost.text = item.CostCoin.ToString();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Editor context-menu action that replaces ListItemLock with a fixed set of prefab names.
    /// </summary>
    [ContextMenu("Add list item lock")]
    public void AddListItemLock()
    {
        ListItemLock.Clear();
        ListItemLock.Add("Eam7");
        ListItemLock.Add("Eam8");
        ListItemLock.Add("Eam9");
        ListItemLock.Add("Eam10");
        ListItemLock.Add("Eam11");
        ListItemLock.Add("Eat2");
        ListItemLock.Add("Eat3");
        ListItemLock.Add("Eat4");
        ListItemLock.Add("Eat5");
        ListItemLock.Add("Eat10");
        ListItemLock.Add("Eat11");
        ListItemLock.Add("Eat12");
        ListItemLock.Add("Eat13");
        ListItemLock.Add("spell9_hex");
        ListItemLock.Add("spell10_lightingbolt");
        ListItemLock.Add("spell11_drbreath");
        ListItemLock.Add("I11");
        ListItemLock.Add("I3");
        ListItemLock.Add("Shard1");
        ListItemLock.Add("I12");
    }
    /// <summary>
    /// Rebuilds ListAllItem from the Resources folders "items/" then "equipment/". A prefab without
    /// TypeItem is tagged Item or Equip according to its folder, and a prefab whose name is in
    /// ListItemLock is skipped. Items come before equipment, which fixes the ids.
    /// </summary>
    public void AddListItem()
    {
        ListAllItem.Clear();
        Transform[] Items = Resources.LoadAll<Transform>("items/"); // ham dc dung de load vat the nam trong folder item
        foreach (Transform pointobj in Items)
        {
            TypeItem hasType = pointobj.gameObject.GetComponent<TypeItem>();
            if (hasType == null)
            {
                pointobj.gameObject.AddComponent<TypeItem>().SetType(EnumTypeItem.Item);
            }
            if (!ListItemLock.Contains(pointobj.gameObject.name))
            {
                ListAllItem.Add(pointobj.gameObject);
            }
        }
        Transform[] Equipment = Resources.LoadAll<Transform>("equipment/");
        foreach (Transform pointobj in Equipment)
        {
            if (pointobj.gameObject.GetComponent<TypeItem>() == null)
            {
                pointobj.gameObject.AddComponent<TypeItem>().SetType(EnumTypeItem.Equip);
            }
            if (!ListItemLock.Contains(pointobj.gameObject.name))
            {
                ListAllItem.Add(pointobj.gameObject);
            }
        }
    }
    public void ClearListItem()
    {
        ListAllItem.Clear();
    }
    public void SetCoinTest()
    {

    }
    // Save data get
    private void SetDataId()
    {
        ListIdRandom d2 = new ListIdRandom();
        string jsontDataUnlocked = JsonUtility.ToJson(d2, true);
        PlayerPrefs.SetString("SaveListItemShop", jsontDataUnlocked);
    }
    private void GetDataId()
    {
        // A missing key reads as empty, which triggers the initial save before parsing.
        if (PlayerPrefs.GetString("SaveListItemShop", string.Empty) == string.Empty)
        {
            SetDataId();
        }
        string loadTextReceive = PlayerPrefs.GetString("SaveListItemShop");
        ListItemRandom = JsonUtility.FromJson<ListIdRandom>(loadTextReceive);
    }
    /// <summary>
    /// Saves the offer and then replaces ListItemRandom with an instance parsed back from the same
    /// JSON.
    /// </summary>
    private void SetSaveDataId()
    {
        string jsontDataUnlocked = JsonUtility.ToJson(ListItemRandom, true);
        PlayerPrefs.SetString("SaveListItemShop", jsontDataUnlocked);

        ListItemRandom = JsonUtility.FromJson<ListIdRandom>(jsontDataUnlocked);
    }
    private void SetIdBuyData()
    {
        ListIdBuy ListIdDataBuy = new ListIdBuy();
        string jsontData = JsonUtility.ToJson(ListIdDataBuy, true);
        PlayerPrefs.SetString("SaveListIdBuy", jsontData);
    }
    /// <summary>
    /// Same pattern as GetDataId for the bought list, under "SaveListIdBuy".
    /// </summary>
    private void GetDataIdBuy()
    {
        if (PlayerPrefs.GetString("SaveListIdBuy", string.Empty) == string.Empty)
        {
            SetIdBuyData();
        }
        string loadTextReceive = PlayerPrefs.GetString("SaveListIdBuy");
        ListIDBuy = JsonUtility.FromJson<ListIdBuy>(loadTextReceive);
    }
    /// <summary>
    /// Serializes the static ListIDBuy and then replaces it with a freshly parsed copy.
    /// </summary>
    public static void SetSaveDataIdBuy()
    {
        string jsontData = JsonUtility.ToJson(ListIDBuy, true);
        PlayerPrefs.SetString("SaveListIdBuy", jsontData);

        ListIDBuy = JsonUtility.FromJson<ListIdBuy>(jsontData);
    }
}
/// <summary>
/// Serializable so that JsonUtility can write its ListId. The constructor starts with an empty
/// list.
/// </summary>
[Serializable]
public class ListIdRandom
{
    public List<int> ListId;
    public ListIdRandom()
    {
        ListId = new List<int>();
    }
}
/// <summary>
/// The bought-id list, serialized the same way as ListIdRandom.
/// </summary>
[Serializable]
public class ListIdBuy
{
    public List<int> ListId;
    public ListIdBuy()
    {
        ListId = new List<int>();
    }
}
