/*
 * Shows the gem balance and keeps it updated after gem purchases through the EventDispatcher. It
 * swaps the monthly pack tile for the "bought" marker once a monthly purchase exists. The swap is
 * read from the "BuyGemMonth" PlayerPrefs key in Awake and repeated when the BuyGemMonth event
 * arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PanelShopGemControl : MonoBehaviour
{

    public TextMeshProUGUI TxtGem;
    public Transform ContentGem;
    public GameObject GemItems;
    public GameObject GemItemMonth;
    public GameObject RemoveAds;
    public GameObject ObjbuyMonth;
    public List<GameObject> ListItem;
    private readonly string PathDataGem = "DataShop/Gem/Pack";
    private void Awake()
    {
        // The first child of ContentGem is treated as the monthly pack tile, hidden while
        // ObjbuyMonth is shown.
        if (PlayerPrefs.HasKey("BuyGemMonth"))
        {
            ObjbuyMonth.SetActive(true);
            ContentGem.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            ObjbuyMonth.SetActive(false);
            ContentGem.GetChild(0).gameObject.SetActive(true);
        }
    }
    void Start()
    {
        TxtGem.text = CreatDataJson.SaveDataInfo.Gem.ToString();
        // Listeners are registered in Start, so events sent before the panel first starts are not
        // handled here.
        EventDispatcher.Instance.RegisterListener(EventID.BuyGemSucess, (param) =>
        {
            BuyGemSuccess((int)param);
        });
        EventDispatcher.Instance.RegisterListener(EventID.BuyGemMonth, (param) =>
        {
            BuyGemMonth();
        });
    }
    public void BtnBack()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// The event value is not used; the label and GameData are refreshed from the saved balance.
    /// </summary>
    private void BuyGemSuccess(int value)
    {
        TxtGem.text = CreatDataJson.SaveDataInfo.Gem.ToString();
        GameData.Instance.OnGemChanged(CreatDataJson.SaveDataInfo.Gem);
    }
    /// <summary>
    /// Does the same swap as Awake for a purchase made while the panel exists.
    /// </summary>
    private void BuyGemMonth()
    {
        ObjbuyMonth.SetActive(true);
        ContentGem.GetChild(0).gameObject.SetActive(false);
    }
}
