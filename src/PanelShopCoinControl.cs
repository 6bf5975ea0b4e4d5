/*
 * Sells a fixed pack of NumCoin coins for NumGem gems from the saved balance. On success it saves
 * and notifies others; on a shortfall it shows a popup offering the gem shop. CoinGem carries the
 * resulting balances to listeners of the success event.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PanelShopCoinControl : MonoBehaviour
{
    public TextMeshProUGUI TxtCoin, TxtGem;
    [SerializeField]
    private int NumGem, NumCoin;
    [SerializeField]
    private GameObject PopupBuyGem;
    private void OnEnable()
    {
        // The shortfall popup is reset to hidden every time the panel opens.
        PopupBuyGem.SetActive(false);
    }
    void Start()
    {
        // These labels show the pack's price and size from the serialized fields, not the player's
        // balances. They are set once in Start.
        TxtGem.text = NumGem.ToString();
        TxtCoin.text = NumCoin.ToString();
    }
    public void BuyCoin()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Buy);
        int gem = CreatDataJson.SaveDataInfo.Gem;
        int coin = CreatDataJson.SaveDataInfo.Coin;
        // An equal balance is enough. For example, 10 gems with NumGem 10 leaves 0 gems.
        if (gem >= NumGem)
        {
            // This PlayerPrefs flag is set to 1 on every successful purchase and is not read in
            // this class.
            PlayerPrefs.SetInt("BuycoinX1", 1);
            CoinGem coinGem = new CoinGem();
            gem -= NumGem;
            coinGem.Gem = gem;
            CreatDataJson.SaveDataInfo.Gem = gem;
            coin += NumCoin;
            coinGem.Coin = coin;
            coinGem.Stamina = CreatDataJson.SaveDataInfo.Stamina;
            CreatDataJson.SaveDataInfo.Coin = coin;
            // The save is written before GameData and event listeners are told, so they see the
            // persisted values.
            CreatDataJson.SaveSetDataInfo();
            GameData.Instance.OnCoinChanged(CreatDataJson.SaveDataInfo.Coin);
            GameData.Instance.OnGemChanged(CreatDataJson.SaveDataInfo.Gem);
            // Listeners receive the new coin and gem totals plus the unchanged stamina.
            this.PostEvent(EventID.BuyCoinSuccess, coinGem);
            gameObject.SetActive(false);
        }
        else
        {
            BuyFail();
        }
    }
    /// <summary>
    /// Confirms the shortfall popup: this panel closes and the gem shop opens in its place.
    /// </summary>
    public void YesBtnClick()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        gameObject.SetActive(false);
        GameData.Instance.ShowPanelShopGem();
    }
    public void NoBtnClick()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        PopupBuyGem.SetActive(false);
    }
    private void BuyFail()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
        PopupBuyGem.SetActive(true);
    }
    public void BtnBack()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
        gameObject.SetActive(false);
    }
}
/// <summary>
/// Plain payload of the three balances, filled in by BuyCoin.
/// </summary>
public class CoinGem
{
    public int Coin;
    public int Gem;
    public int Stamina;
    public CoinGem()
    {

    }
}
