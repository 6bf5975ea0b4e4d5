/*
 * Sells a fixed NumStamina amount of stamina for NumGem gems, both set in the inspector.
 * BuyStamina checks the saved gem total. On success it updates and saves gems and stamina, posts
 * BuyStaminaSuccess with the new totals and closes the panel; otherwise it opens a popup whose Yes
 * button leads to the gem shop.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using DG.Tweening; 

public class PanelShopStaminaControl : MonoBehaviour {

    public TextMeshProUGUI TxtStamina;
    public TextMeshProUGUI TxtGem;
    [SerializeField]
    int NumGem;
    [SerializeField]
    int NumStamina;
    [SerializeField]
    private GameObject PopupBuyGem;

    private void OnEnable()
    {
        // The popup is hidden each time the panel opens.
        PopupBuyGem.SetActive(false);

    }
    void Start()
    {
        TxtGem.text = NumGem.ToString();
        TxtStamina.text = (NumStamina).ToString();
    }
    public void BuyStamina()
    {
        
        int Gem = CreatDataJson.SaveDataInfo.Gem;
        int numStamina = CreatDataJson.SaveDataInfo.Stamina;
        // Equal gems suffice; e.g. 50 gems with NumGem 20, NumStamina 10 and 5 stamina give 30
        // gems and 15 stamina.
        if (Gem >= NumGem)
        {
            // Marks the purchase for the BuyStamina daily quest.
            PlayerPrefs.SetInt("BuystaminaX1", 1);
            CoinGem cg = new CoinGem();
            Gem -= NumGem;
            cg.Gem = Gem;
            cg.Coin = CreatDataJson.SaveDataInfo.Coin;
            CreatDataJson.SaveDataInfo.Gem = Gem;
            numStamina += NumStamina;
            cg.Stamina = numStamina;
            CreatDataJson.SaveDataInfo.Stamina = numStamina;
            CreatDataJson.SaveSetDataInfo();
            // The event carries the new gem and stamina totals with the unchanged coin total.
            this.PostEvent(EventID.BuyStaminaSuccess, cg);
            
            gameObject.SetActive(false);

        }
        else
        {
            BuyFail();          
        }
    }
    public void YesBtnClick()
    {
        gameObject.SetActive(false);
        GameData.Instance.ShowPanelShopGem();      
       
    }
    public void NoBtnClick()
    {
        PopupBuyGem.SetActive(false);
    }
    void BuyFail()
    {
        PopupBuyGem.SetActive(true);
    }
    public void BtnBack()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
        gameObject.SetActive(false);
    }


}
