/*
 * Fills three text fields with the saved stamina, coin and gem totals once, when the panel starts;
 * BtnBack hides the panel with a closing sound.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PanelMaplvControl : MonoBehaviour
{
    public TextMeshProUGUI _textStamina;
    public TextMeshProUGUI _textCoin;
    public TextMeshProUGUI _textGem;
    
    void Start()
    {
        _textStamina.text = CreatDataJson.SaveDataInfo.Stamina.ToString();
        _textCoin.text = CreatDataJson.SaveDataInfo.Coin.ToString();
        _textGem.text = CreatDataJson.SaveDataInfo.Gem.ToString();
    }
    
    public void BtnBack()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out, 1f);
        gameObject.SetActive(false);
    }

    
}
