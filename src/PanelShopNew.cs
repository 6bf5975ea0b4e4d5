/*
 * Runs an equipment shop panel with four tabs (weapons, armors, artifacts, spells). Each tab has a
 * list of objects carrying EquipController data and a sprite array whose element n pairs with list
 * element n-1. Awake selects the weapon tab and fills each tab's scroll with one entry per list
 * element, and OnEnable and the tab buttons show a tab's first item. A selected entry arrives as
 * an ItemObject through the ShopItem event, which sets TypeItem and IndexItem. Buying parses the
 * cost from the shown buy-cost text, checks coins, asks for confirmation, then deducts coins and
 * appends the item's stats to the saved equipment list.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using TMPro;

public class PanelShopNew : MonoBehaviour
{
    public Button BtnWeapon;
    public Button BtnArmors;
    public Button BtnArtifacts;
    public Button BtnSpells;
    public Button BtnBuy;
    public Button BtnClose;

    public GameObject ScrollWeapon;
    public GameObject ScrollArmors;
    public GameObject ScrollArtifacts;
    public GameObject ScrollSpells;
    public GameObject Popup;
    public GameObject PopupBuy;

    public Transform ContentWeapon;
    public Transform ContentArmor;
    public Transform ContentArtifac;
    public Transform ContentSpell;
    /// <summary>
    /// Scratch vector reused by SetAnchorPosition; only its x and y are ever assigned, so z stays
    /// 0.
    /// </summary>
    private Vector3 VtPos;

    /// <summary>
    /// For the shop entry numbered n, element n-1 of each list supplies the EquipController and
    /// element n of the matching GameData sprite array supplies the picture.
    /// </summary>
    public List<GameObject> ListWeapons;
    public List<GameObject> ListArmors;
    public List<GameObject> ListArtifacts;
    public List<GameObject> ListSpells;

    public GameObject ShopItem;

    public Image Icon;
    public Image IconBuy;
    public Text TxtCost;

    public TextMeshProUGUI TxtCoin;
    public TextMeshProUGUI TxtGem;
    public TextMeshProUGUI TxtName;
    public TextMeshProUGUI TxtClass;
    public TextMeshProUGUI TxtRank;
    public TextMeshProUGUI TxtLevel;
    public TextMeshProUGUI TxtHp;
    public TextMeshProUGUI TxtDmg;
    public TextMeshProUGUI TxtBuy;
    public TextMeshProUGUI TxtSell;

    /// <summary>
    /// Set by BtnBuyClick from the displayed buy-cost text and spent by YesBuy, so YesBuy charges
    /// whatever was parsed at the last Buy click.
    /// </summary>
    private int CostBuy;
    /// <summary>
    /// One-based, matching the numbering made by CreateItem, so every list access subtracts 1.
    /// </summary>
    private int IndexItem;
    /// <summary>
    /// Tab of the selected item; YesBuy uses it together with IndexItem to pick the list to buy
    /// from.
    /// </summary>
    TypeItems TypeItem;

    /// <summary>
    /// Assigned only by YesBuy; SetInitData and CheckIndex declare their own local Info, which
    /// hides this field.
    /// </summary>
    private EquipController Info;
    /// <summary>
    /// Class labels chosen by SetData from Infomations.Class: 1, 2, 3, or any other value for All.
    /// </summary>
    private string _warrior = "Warrior";
    private string _dualblade = "Dualblade";
    private string _battleMage = "BattleMage";
    private string _all = "All";
    private void Awake ()
    {
        // SetInit runs before CreateItem, so the weapon tab is already highlighted and TypeItem is
        // Weapon when the first OnEnable refreshes the details.
        SetInit();
        CreateItem();
       
    }

    private void OnEnable ()
    {
        // Each time the panel is shown, the current tab goes back to its first item; a TypeItem
        // outside the four cases leaves the view unchanged.
        switch (TypeItem)
        {
            case TypeItems.Weapon:
                SetInitData(GameData.Instance.SpriteEs, ListWeapons);
                break;
            case TypeItems.Armor:
                SetInitData(GameData.Instance.SpriteEam, ListArmors);
                break;
            case TypeItems.Artifact:
                SetInitData(GameData.Instance.SpriteEat, ListArtifacts);
                break;
            case TypeItems.Spell:
                SetInitData(GameData.Instance.SpriteEsp, ListSpells);
                break;
        }
    }

    private void Start ()
    {
        // The ShopItem listener is registered here, after Awake and the first OnEnable; within
        // this class the gem text is set only here and the coin text only here and in YesBuy.
        RegisterEvent();
        AddBtnListener();
        TxtCoin.text = CreatDataJson.SaveDataInfo.Coin.ToString();
        TxtGem.text = CreatDataJson.SaveDataInfo.Gem.ToString();

    }

    void SetInit() {
        Popup.SetActive(false);
        PopupBuy.SetActive(false);
        SetColorButton(BtnWeapon, ScrollWeapon);

        TypeItem = TypeItems.Weapon;
        IndexItem = 1;
    }

    private void CreateItem() {
        CreateItem(ContentWeapon, ListWeapons, GameData.Instance.SpriteEs, TypeItems.Weapon);
        CreateItem(ContentArmor, ListArmors, GameData.Instance.SpriteEam, TypeItems.Armor);
        CreateItem(ContentArtifac, ListArtifacts, GameData.Instance.SpriteEat, TypeItems.Artifact);
        CreateItem(ContentSpell, ListSpells, GameData.Instance.SpriteEsp, TypeItems.Spell);
    }

    /// <summary>
    /// Shows item 1 of a tab: sprite at position 1 at native size, IndexItem reset to 1, details
    /// from list[0]. Needs at least two sprites and one list element.
    /// </summary>
    private void SetInitData (Sprite[] arrSp, List<GameObject> list) {
        Icon.sprite = arrSp[1];
        Icon.SetNativeSize();
        IndexItem = 1;

        EquipController Info = list[0].GetComponent<EquipController>();
        SetData(Info);
    }

    void RegisterEvent ()
    {
        // The event parameter is cast straight to ItemObject before CheckIndex runs.
        EventDispatcher.Instance.RegisterListener(EventID.ShopItem, (param) => CheckIndex((ItemObject)param));
    }

    void AddBtnListener ()
    {
        BtnWeapon.onClick.AddListener(BtnWeaponClick);
        BtnArmors.onClick.AddListener(BtnArmorsClick);
        BtnArtifacts.onClick.AddListener(BtnArtifactsClick);
        BtnSpells.onClick.AddListener(BtnSpellsClick);
    }

    /// <summary>
    /// Switches the view to the entry's tab and item: io.Index picks sprite io.Index and list
    /// element io.Index - 1, e.g. Index 3 shows sprite 3 with the stats of the third list object.
    /// The highlighted tab button and visible scroll are not changed.
    /// </summary>
    private void CheckIndex (ItemObject io) {
        TypeItem = io.TypeItem;
        switch (io.TypeItem)
        {
            case TypeItems.Weapon:
                Icon.sprite = GameData.Instance.SpriteEs[io.Index];
                IndexItem = io.Index;

                // This local Info is declared in the Weapon case but shared by every case of the
                // switch, and it hides the Info field, which stays untouched here.
                EquipController Info = ListWeapons[io.Index - 1].GetComponent<EquipController>();
                SetData(Info);
                break;
            case TypeItems.Armor:
                Icon.sprite = GameData.Instance.SpriteEam[io.Index];
                IndexItem = io.Index;

                Info = ListArmors[io.Index - 1].GetComponent<EquipController>();
                SetData(Info);
                break;
            case TypeItems.Artifact:
                Icon.sprite = GameData.Instance.SpriteEat[io.Index];
                IndexItem = io.Index;

                Info = ListArtifacts[io.Index - 1].GetComponent<EquipController>();
                SetData(Info);
                break;
            case TypeItems.Spell:
                Icon.sprite = GameData.Instance.SpriteEsp[io.Index];
                IndexItem = io.Index;

                Info = ListSpells[io.Index - 1].GetComponent<EquipController>();
                SetData(Info);
                break;
        }
    }

    /// <summary>
    /// Fills the detail texts from the item's Infomations; the buy-cost line is read back later by
    /// BtnBuyClick.
    /// </summary>
    void SetData (EquipController _script) {
        TxtName.text = _script.Infomations.ItemName;
        string strClass ;
        if (_script.Infomations.Class == 1)
        {
            strClass = _warrior;
        }
        else if (_script.Infomations.Class == 2)
        {
            strClass = _dualblade;
        }
        else if (_script.Infomations.Class == 3)
        {
            strClass = _battleMage;
        }
        else
        {
            strClass = _all;
        }
        TxtClass.text = strClass;
        TxtRank.text = "Rank: " + _script.Infomations.Rate;
        TxtLevel.text = "Level: " + _script.Infomations.LevelEquipment;
        TxtHp.text = "Add HP: " + _script.Infomations.AddHp;
        TxtDmg.text = "Add DMG: " + _script.Infomations.AddDame;
        // BtnBuyClick strips exactly this "Buy cost: " prefix and parses the rest, so the two
        // strings must stay identical; e.g. BuyCost 250 shows "Buy cost: 250", which parses back
        // to 250.
        TxtBuy.text = "Buy cost: " + _script.Infomations.BuyCost;
        TxtSell.text = "Sell cost: " + _script.Infomations.SellCost;
    }

    public void BtnCloseClick ()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
        gameObject.SetActive(false);
    }

    //Button trên cửa sổ thông báo
    public void BtnXPopupClick ()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
        Popup.SetActive(false);
    }

    public void BtnBuyClick ()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Sell);
        // int.Parse throws if anything but an integer follows the prefix.
        CostBuy =int.Parse( TxtBuy.text.Replace("Buy cost: ",string.Empty));
        // Equal coins are enough: 300 coins buy a 300-cost item and leave 0. Otherwise the
        // not-enough popup opens and nothing is charged.
        if (CreatDataJson.SaveDataInfo.Coin >= CostBuy)
        {
            PopupBuy.SetActive(true);
            TxtCost.text = CostBuy.ToString();
            IconBuy.sprite = Icon.sprite;
            IconBuy.SetNativeSize();
        }
        else {
            Popup.SetActive(true);
        }
    }

    /// <summary>
    /// Charges CostBuy as set by the last BtnBuyClick, which opens this confirmation only when the
    /// coins covered that cost at that moment.
    /// </summary>
    public void YesBuy ()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        // Coins are deducted and saved first; the equipment list is saved separately at the end.
        CreatDataJson.SaveDataInfo.Coin -= CostBuy;
        CreatDataJson.SaveSetDataInfo();

        // OnCoinChanged receives the new coin total.
        GameData.Instance.OnCoinChanged.Invoke(CreatDataJson.SaveDataInfo.Coin);
        TxtCoin.text = CreatDataJson.SaveDataInfo.Coin.ToString();
        PopupBuy.SetActive(false);

        // The bought item is the one at IndexItem in the current tab, e.g. Armor with IndexItem 2
        // takes ListArmors[1]; this assigns the Info field.
        switch (TypeItem)
        {
            case TypeItems.Weapon:
                Info = ListWeapons[IndexItem - 1].GetComponent<EquipController>();
                break;
            case TypeItems.Armor:
                Info = ListArmors[IndexItem - 1].GetComponent<EquipController>();
                break;
            case TypeItems.Artifact:
                Info = ListArtifacts[IndexItem - 1].GetComponent<EquipController>();
                break;
            case TypeItems.Spell:
                Info = ListSpells[IndexItem - 1].GetComponent<EquipController>();
                break;
        }
        // Copies the stat fields one by one; fields not listed here keep their defaults in the
        // saved entry.
        Equipments eqm =  new Equipments();
        eqm.Id = Info.Infomations.Id;
        eqm.Type = Info.Infomations.Type;
        eqm.Rate = Info.Infomations.Rate;
        eqm.ItemName =Info.Infomations.ItemName;
        eqm.Class = Info.Infomations.Class;
        eqm.LevelEquipment = Info.Infomations.LevelEquipment;
        eqm.AddHp = Info.Infomations.AddHp;
        eqm.AddDame = Info.Infomations.AddDame;
        eqm.AddAttackSpeed = Info.Infomations.AddAttackSpeed;
        eqm.AddMoveSpeed = Info.Infomations.AddMoveSpeed;
        eqm.BuyCost = Info.Infomations.BuyCost;
        eqm.SellCost = Info.Infomations.SellCost;
        // Each purchase appends a new entry, so buying the same item twice gives two entries.
        CreatDataJson.ListDataEquip.Add(eqm);
        CreatDataJson.SaveSetDataEquip();
    }

    public void NoBuy ()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        PopupBuy.SetActive(false);
    }

    //Button trên Panel ShopEquip
    public void BtnWeaponClick ()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        // Choosing a tab always returns it to its item 1, even if another item of that tab was
        // selected before.
        SetInitData(GameData.Instance.SpriteEs, ListWeapons);
        TypeItem = TypeItems.Weapon;
        SetColorButton(BtnWeapon, ScrollWeapon);
    }

    public void BtnArmorsClick ()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        SetInitData(GameData.Instance.SpriteEam, ListArmors);
        TypeItem = TypeItems.Armor;
        SetColorButton(BtnArmors, ScrollArmors);
    }

    public void BtnArtifactsClick ()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        SetInitData(GameData.Instance.SpriteEat, ListArtifacts);
        TypeItem = TypeItems.Artifact;
        SetColorButton(BtnArtifacts, ScrollArtifacts);
    }

    public void BtnSpellsClick ()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        SetInitData(GameData.Instance.SpriteEsp, ListSpells);
        TypeItem = TypeItems.Spell;
        SetColorButton(BtnSpells, ScrollSpells);
    }

    /// <summary>
    /// Resets all four tab buttons to gray, scale 1 and x -355 and hides all four scrolls. It then
    /// makes the selected button white, tweens its scale to 1.2 over 0.15 s, moves it to x -375 and
    /// shows its scroll. Resetting everything first means callers pass only the new selection.
    /// </summary>
    void SetColorButton (Button btnSelect, GameObject scrollActive)
    {
        BtnWeapon.GetComponent<Image>().color = Color.gray;
        BtnArmors.GetComponent<Image>().color = Color.gray;
        BtnArtifacts.GetComponent<Image>().color = Color.gray;
        BtnSpells.GetComponent<Image>().color = Color.gray;

        BtnWeapon.transform.localScale = Vector3.one;
        BtnArmors.transform.localScale = Vector3.one;
        BtnArtifacts.transform.localScale = Vector3.one;
        BtnSpells.transform.localScale = Vector3.one;

        SetAnchorPosition(BtnWeapon, -355f);
        SetAnchorPosition(BtnArmors, -355f);
        SetAnchorPosition(BtnArtifacts, -355f);
        SetAnchorPosition(BtnSpells, -355f);

        ScrollWeapon.SetActive(false);
        ScrollArmors.SetActive(false);
        ScrollArtifacts.SetActive(false);
        ScrollSpells.SetActive(false);

        btnSelect.GetComponent<Image>().color = Color.white;
        btnSelect.transform.DOScale(Vector3.one * 1.2f, 0.15f);

        SetAnchorPosition(btnSelect, -375f);
        scrollActive.SetActive(true);
    }

    /// <summary>
    /// Changes only x of the button's anchored position and keeps its current y.
    /// </summary>
    void SetAnchorPosition (Button Btn, float detaX)
    {
        VtPos.x = detaX;
        VtPos.y = Btn.rectTransform().anchoredPosition.y;
        Btn.rectTransform().anchoredPosition = VtPos;
    }

    /// <summary>
    /// Builds one entry per list element under content, after content is passed to
    /// GameHelper.RemoveAllChildOnEditor. Entry i gets sprite i+1 and Index i+1, so arrSp needs
    /// list.Count + 1 elements; e.g. 5 weapons use sprites 1 to 5.
    /// </summary>
    public void CreateItem (Transform content, List<GameObject> list, Sprite[] arrSp, TypeItems type)
    {
        GameHelper.RemoveAllChildOnEditor(content);
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = Instantiate(ShopItem, Vector3.zero, Quaternion.identity);
            // SetParent keeps the world transform by default, so the local scale is set back to
            // one right after.
            go.transform.SetParent(content);
            go.transform.localScale = Vector3.one;
            ShopItemNew sIn = go.GetComponent<ShopItemNew>();

            sIn.Icon.sprite = arrSp[i + 1];
            sIn.Icon.SetNativeSize();
            sIn.Index = i + 1;
            sIn.TypeItem = type;
        }
    }
}
