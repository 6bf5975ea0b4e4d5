/*
 * Controls a treasure shop with a Normal tier paid in coins and an Epic tier paid in gems, each
 * offering a single and a ten-pack purchase priced by its CostTreasureConfig. The two tier buttons
 * act as tabs: the chosen one is shown full size and opaque, and only its buy buttons are enabled.
 * When the saved balance covers a purchase, the currency is deducted and saved, BuyCoinSuccess is
 * posted with all totals, and the tier's box is activated before its open component's Buy1 or
 * Buy10 is called. Otherwise a popup offers to open the coin or gem shop.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PanelTreasureControl : MonoBehaviour
{

    [SerializeField]
    CostTreasureConfig CostbuyNormal;
    [SerializeField]
    CostTreasureConfig CostbuyEpic;
    public Button BtnBuy1N;
    public Button BtnBuy10N;
    public Button BtnBuy1E;
    public Button BtnBuy10E;
    public Button BtnNormal;
    public Button BtnEpic;
    public Button BtnBack;
    [SerializeField]
    GameObject PopupbuyCoin;
    [SerializeField]
    GameObject PopupbuyGem;
    [Space(10)]
    public List<GameObject> ListItem;
    public GameObject BoxNormal;
    public GameObject BoxEpic;
    public GameObject ItemTreasure;
    public GameObject ItemCoinGem;
    public OpenBoxNormal openBoxNormal;
    public OpenBoxEpic openBoxEpic;
    Image ImgBtnNormal;
    Image ImgBtnEpic;
    Color colorDefault;
    Color colorOpacity;
    Vector3 vtScale;
    public Sprite spCoin;
    public Sprite spGem;
    // Use this for initialization
    void Awake()
    {
        // Images are cached before BtnNormalClick uses them; the Epic button starts at 0.75 scale
        // and half alpha and both box-opening objects start hidden, so the panel opens on the
        // Normal tier.
        ImgBtnNormal = BtnNormal.GetComponent<Image>();
        ImgBtnEpic = BtnEpic.GetComponent<Image>();
        colorDefault = new Color(1, 1, 1, 1);
        colorOpacity = new Color(1, 1, 1, 0.5f);
        vtScale = new Vector3(0.75f, 0.75f, 0.75f);
        ImgBtnNormal.rectTransform.localScale = Vector3.one;
        ImgBtnEpic.rectTransform.localScale = vtScale;
        ImgBtnEpic.color = colorOpacity;
        openBoxNormal.gameObject.SetActive(false);
        openBoxEpic.gameObject.SetActive(false);
        BtnNormalClick();
    }
    private void OnEnable()
    {
        // Both not-enough popups are hidden every time the panel is shown.
        PopupbuyCoin.SetActive(false);
        PopupbuyGem.SetActive(false);
    }

    void Start()
    {
        // Listeners are added here, while Awake already calls BtnNormalClick directly to set the
        // starting tier.
        BtnEpic.onClick.AddListener(BtnEpicClick);
        BtnNormal.onClick.AddListener(BtnNormalClick);
        BtnBuy1N.onClick.AddListener(Buy1Normal);
        BtnBuy10N.onClick.AddListener(Buy10Normal);
        BtnBuy1E.onClick.AddListener(Buy1Epic);
        BtnBuy10E.onClick.AddListener(Buy10Epic);
    }
    void BtnNormalClick()
    {
        // Disables the Normal tab button itself, enables the Epic one and enables only the Normal
        // buy buttons; the selected image tweens to scale 1 over 0.3 s and the other to 0.75.
        // BtnEpicClick mirrors this.
        BtnNormal.interactable = false;
        BtnEpic.interactable = true;
        BtnBuy1E.interactable = false;
        BtnBuy10E.interactable = false;
        BtnBuy1N.interactable = true;
        BtnBuy10N.interactable = true;
        ImgBtnNormal.transform.DOScale(Vector3.one, 0.3f);
        ImgBtnEpic.transform.DOScale(vtScale, 0.3f);
        ImgBtnNormal.color = colorDefault;
        ImgBtnEpic.color = colorOpacity;
    }
    void BtnEpicClick()
    {
        BtnEpic.interactable = false;
        BtnNormal.interactable = true;
        BtnBuy1N.interactable = false;
        BtnBuy10N.interactable = false;
        BtnBuy1E.interactable = true;
        BtnBuy10E.interactable = true;
        ImgBtnEpic.transform.DOScale(Vector3.one, 0.3f);
        ImgBtnNormal.transform.DOScale(vtScale, 0.3f);
        ImgBtnEpic.color = colorDefault;
        ImgBtnNormal.color = colorOpacity;
    }
    public void Buy1Normal()
    {        
        int coin = CreatDataJson.SaveDataInfo.Coin;
        // Equal coins suffice, e.g. 100 coins with Cost1 100 leave 0. The balance is saved and
        // announced before the box opens.
        if (coin >= CostbuyNormal.Cost1)
        {
            coin = coin - CostbuyNormal.Cost1;
            CreatDataJson.SaveDataInfo.Coin = coin;
            CreatDataJson.SaveSetDataInfo();
            EventChangeCoin();            
            BoxNormal.SetActive(true);
            // isReset is cleared before Buy1 is called on the box.
            openBoxNormal.isReset = false;
            openBoxNormal.Buy1();
        }
        else {
            PopupbuyCoin.SetActive(true);
        }

    }
    public void Buy1Epic()
    {
        
        int gem = CreatDataJson.SaveDataInfo.Gem;
        // Gem purchases follow the same steps as coin ones, with PopupbuyGem on a shortfall.
        if (gem >= CostbuyEpic.Cost1)
        {
            gem = gem - CostbuyEpic.Cost1;
            CreatDataJson.SaveDataInfo.Gem = gem;
            CreatDataJson.SaveSetDataInfo();
            EventChangeGem();           
            
            BoxEpic.SetActive(true);
            openBoxEpic.isReset = false;
            openBoxEpic.Buy1();
        }
        else {
            PopupbuyGem.SetActive(true);
        }
    }
    public void Buy10Normal()
    {
        int coin = CreatDataJson.SaveDataInfo.Coin;
        // Cost10 is read from the config as set; it is not derived from Cost1 here.
        if (coin >= CostbuyNormal.Cost10 )
        {
            coin = coin - CostbuyNormal.Cost10 ;
            CreatDataJson.SaveDataInfo.Coin = coin;
            CreatDataJson.SaveSetDataInfo();
            EventChangeCoin();
            BoxNormal.SetActive(true);
            openBoxNormal.isReset = false;
            openBoxNormal.Buy10();
        }
        else
        {
            PopupbuyCoin.SetActive(true);
        }

    }
    public void Buy10Epic()
    {
        int gem = CreatDataJson.SaveDataInfo.Gem;
        if (gem >= CostbuyEpic.Cost10 )
        {
            gem = gem - CostbuyEpic.Cost10 ;
            CreatDataJson.SaveDataInfo.Gem = gem;
            CreatDataJson.SaveSetDataInfo();
            EventChangeGem();
           
            BoxEpic.SetActive(true);
            openBoxEpic.isReset = false;
            openBoxEpic.Buy10();
        }
        else
        {
            PopupbuyGem.SetActive(true);
        }
    }

    public void YesBuyGem()
    {
        // Closes the popup and this panel and opens the gem shop.
        PopupbuyGem.SetActive(false);
        GameData.Instance.ShowPanelShopGem();
        gameObject.SetActive(false);
    }
    public void NoBuyCoin()
    {
        PopupbuyCoin.SetActive(false);        
    }
    public void YesBuyCoin()
    {
        // Closes the popup and this panel and opens the coin shop.
        PopupbuyCoin.SetActive(false);
        GameData.Instance.ShowPanelShopCoin();
        gameObject.SetActive(false);
    }
    public void NoBuyGem()
    {
        PopupbuyGem.SetActive(false);  
    }
    public void BtnBackClick()
    {
        gameObject.SetActive(false);
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
    }
    
    void EventChangeCoin()
    {
        // Posts all three saved totals after a coin change; EventChangeGem sends the same data.
        CoinGem cg = new CoinGem();
        cg.Coin = CreatDataJson.SaveDataInfo.Coin;
        cg.Gem = CreatDataJson.SaveDataInfo.Gem;
        cg.Stamina = CreatDataJson.SaveDataInfo.Stamina;
        this.PostEvent(EventID.BuyCoinSuccess, cg);
    }
    void EventChangeGem()
    {
        CoinGem cg = new CoinGem();
        cg.Gem = CreatDataJson.SaveDataInfo.Gem;
        cg.Coin = CreatDataJson.SaveDataInfo.Coin;
        cg.Stamina = CreatDataJson.SaveDataInfo.Stamina;
        // The gem change is posted under BuyCoinSuccess, the same ID used for coins, with all
        // three totals.
        this.PostEvent(EventID.BuyCoinSuccess, cg);
    }



}
