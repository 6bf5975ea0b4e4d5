/*
 * Drives one achievement row: it reads the saved counter for its type, shows the current tier's
 * text, rewards and progress, and lets the player claim the tier. The tier index lives in
 * PlayerPrefs under "Achievement" plus Id, is read on each enable, and advances by one per claim
 * up to 9, with 10 meaning every tier is claimed. AchieData must be set, through LoadDataAchi or
 * the Inspector, before CheckReward shows anything. A claim subtracts the tier's requirement from
 * the saved counter, so surplus progress carries into the next tier.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;
public class ItemAchievement : MonoBehaviour {

    public enum TypeItemAchi
    {
        None,
        KillMosnter,
        UserStamina,
        SpenGem
    }
    public AchievementConfig AchieData;
    public TextMeshProUGUI TxtDes;
    public TextMeshProUGUI TxtReq;
    public TextMeshProUGUI TxtCoinReward;
    public TextMeshProUGUI TxtStaReward;
    public Image ImgProgress;
    public Image ImgClaim;
    public Button BtnClaim;
    public int Id;
    /// <summary>
    /// Counter for this row's type, refreshed from the saved achievement data on each enable.
    /// </summary>
    public int currValue = 0;
    public int IndexReward;
    public TypeItemAchi typeItem;
    void Awake()
    {
         // Hides the claim button and the claimed image until OnEnable decides what to show.
         ActiveClamImg(false, false);
    }
    void OnEnable()
    {
        GetCurrentAchievement(typeItem);
        // A missing key reads as tier 0; the counter is already loaded, so CheckReward can compare
        // it with this tier.
        IndexReward = PlayerPrefs.GetInt("Achievement" + Id, 0);
        CheckReward();
    }
    // Use this for initialization
    void Start () {
        BtnClaim.onClick.AddListener(ClaimClick);
    }

    public void LoadDataAchi(string path)
    {
        // Appends Id to the path, so path "Achi/" with Id 3 loads "Achi/3".
        AchieData = Resources.Load<AchievementConfig>(path + Id);
    }

    void ClaimClick()
    {
        // Keeps the surplus: a counter of 130 against a requirement of 100 leaves 30 toward the
        // next tier.
        currValue -= AchieData.TotalRequest[IndexReward];
        // None has no case, so its reduced counter is not written back to the saved data.
        switch (typeItem)
        {
            case TypeItemAchi.KillMosnter:
                {
                    CreatDataJson.SaveAchievement.KillEnemy = currValue;
                }
                break;
            case TypeItemAchi.SpenGem:
                {
                    CreatDataJson.SaveAchievement.UseGem = currValue;
                }
                break;
            case TypeItemAchi.UserStamina:
                {
                    CreatDataJson.SaveAchievement.UseStamina = currValue;
                }
                break;
        }
        CreatDataJson.SaveSetAchievement();

        CoinGem coinGem = new CoinGem();

        CreatDataJson.SaveDataInfo.Coin += AchieData.CoinRewards[IndexReward];
        CreatDataJson.SaveDataInfo.Stamina += AchieData.StaminaRewards[IndexReward];
        CreatDataJson.SaveSetDataInfo();

        coinGem.Coin = CreatDataJson.SaveDataInfo.Coin;
        coinGem.Stamina = CreatDataJson.SaveDataInfo.Stamina;
        coinGem.Gem = CreatDataJson.SaveDataInfo.Gem;

        // Posts the saved totals after the rewards are added, so listeners get the new balances.
        this.PostEvent(EventID.BuyStaminaSuccess, coinGem);

        // Index 9 is the last tier, so the arrays need at least ten entries. After that tier 10 is
        // saved and the row only shows the claimed image.
        if (IndexReward != 9)
        {
            IndexReward++;
            PlayerPrefs.SetInt("Achievement" + Id, IndexReward);
            SettingItem();
            DisiableBtnClamp();
        } else
        {
            PlayerPrefs.SetInt("Achievement" + Id, 10);
            ActiveClamImg(false, true);
        }
        
    }

    /// <summary>
    /// Does nothing until AchieData has been loaded. A saved 10 means the last tier (9) is claimed:
    /// the row shows that tier with the claimed image.
    /// </summary>
    public void CheckReward()
    {
        if (AchieData != null)
        {
            if (IndexReward != 10)
            {
                // Shows the current tier, and shows the button only if the counter already meets
                // that tier's requirement.
                SettingItem();
                DisiableBtnClamp();
            } else
            {
                // Index 10 is past the arrays, so the display is pinned to tier 9 with the claimed
                // image and no button.
                IndexReward = 9;
                ActiveClamImg(false, true);
                SettingItem();
            }
        }
    }

    void GetCurrentAchievement(TypeItemAchi _type)
    {
        // None matches no case and leaves currValue unchanged.
        switch (_type)
        {
            case TypeItemAchi.KillMosnter:
                {
                    currValue = CreatDataJson.SaveAchievement.KillEnemy;
                }
                break;
            case TypeItemAchi.UserStamina:
                {
                    currValue = CreatDataJson.SaveAchievement.UseStamina;
                }
                break;
            case TypeItemAchi.SpenGem:
                {
                    currValue = CreatDataJson.SaveAchievement.UseGem;
                }
                break;
        }
    }

    void SettingItem()
    {
        TxtDes.text = AchieData.Request[IndexReward];
        TxtReq.text = currValue + "/" + AchieData.TotalRequest[IndexReward];
        TxtCoinReward.text = AchieData.CoinRewards[IndexReward].ToString();
        TxtStaReward.text = AchieData.StaminaRewards[IndexReward].ToString();
        // Resets the fill so each refresh animates from empty over half a second.
        ImgProgress.fillAmount = 0;
        // Caps the fill at 1: a counter of 150 against 100 fills the bar while the text still
        // reads 150/100.
        float target = (((float)currValue / (float)AchieData.TotalRequest[IndexReward])) > 1 ? 1: ((float)currValue / (float)AchieData.TotalRequest[IndexReward]);
        DOTween.To(value =>
        {
            ImgProgress.fillAmount = value;
        }, ImgProgress.fillAmount, target, .5f).SetEase(Ease.Linear);
    }

    void DisiableBtnClamp()
    {
        // The button appears only once the counter reaches the current tier's requirement.
        if (currValue >= AchieData.TotalRequest[IndexReward])
        {
            BtnClaim.gameObject.SetActive(true);
        }
        else
        {
            BtnClaim.gameObject.SetActive(false);
        }
    }

    void ActiveClamImg(bool _isBtn, bool _isImg)
    {
        BtnClaim.gameObject.SetActive(_isBtn);
        ImgClaim.gameObject.SetActive(_isImg);
    }
}
