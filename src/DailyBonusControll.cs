using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;

/// <summary>
/// Monthly gem bonus that can be claimed once per calendar day, with the claim day stored in
/// "DayclampGem".
/// </summary>
public class DailyBonusControll : MonoBehaviour {
    public TextMeshProUGUI TextDay;
    public Text TextGem;
    public GemShopMonth DataGem;
    
    public GameObject ImgClamed;
    public GameObject BtnClamp;

    void Awake()
    {
        ImgClamed.SetActive(false);
        int day = PlayerPrefs.GetInt("DayclampGem", 0);
        // Only the day of the month is compared. On any later date PanelDailyControl, which wakes
        // before this tab, has already deleted the key, so a claim on the 5th of an earlier month
        // does not block one today.
        int datetimeday = DateTime.Now.Day;
        if (datetimeday != day)
        {
            // The key is deleted on a new day so that ItemDailyQuest's HasKey("DayclampGem") check
            // fails until the player claims again.
            PlayerPrefs.DeleteKey("DayclampGem");
            ImgClamed.SetActive(false);
            BtnClamp.SetActive(true);
        }
        else
        {
            ImgClamed.SetActive(true);
            BtnClamp.SetActive(false);
        }
    }

    void Start()
    {
        int dayLeft = PlayerPrefs.GetInt("BuyGemMonth", 0);
        TextDay.text = dayLeft + " DAY LEFT";
        TextGem.text = DataGem.NumberY + " GEMS EVERYDAY";
    }

    public void ClampClick()
    {
        // The day is saved before the gems are added.
        PlayerPrefs.SetInt("DayclampGem", DateTime.Now.Day);
        CreatDataJson.SaveDataInfo.Gem += DataGem.NumberY;
        CreatDataJson.SaveSetDataInfo();
        this.PostEvent(EventID.BuyGemSucess, CreatDataJson.SaveDataInfo.Gem);
        ImgClamed.SetActive(true);
        BtnClamp.SetActive(false);
    }
}
