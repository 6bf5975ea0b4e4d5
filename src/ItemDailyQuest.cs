/*
 * Drives one daily quest row whose completion is read from PlayerPrefs keys set elsewhere.
 * CheckReward, run on each enable, shows the claim button, the claimed image or an empty bar,
 * depending on the key for the quest's type. ClampClick grants the config's coin and stamina,
 * raises that key to its claimed value of 2 and counts the claim in CountClampDaily. The
 * FinishAllDaily row also polls CountClampDaily every frame, so its button appears as soon as
 * three other claims are made while the panel is open.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
public class ItemDailyQuest : MonoBehaviour
{
    public DailyQuestConfig DailyData;
    public int Id;
    public Button BtnClamp;
    public GameObject ImgClamed;
    public TextMeshProUGUI TxtName;
    public TextMeshProUGUI TxtCoin;
    public TextMeshProUGUI TxtStamina;
    public Image ImgProgress;
    /// <summary>
    /// Count of claimed daily quests, read again from PlayerPrefs before each use.
    /// </summary>
    int countDailyClamp = 0;

    public void LoadData(string path)
    {
        DailyData = Resources.Load<DailyQuestConfig>(path);
    }


    void Awake()
    {
        BtnClamp.gameObject.SetActive(false);
        countDailyClamp = PlayerPrefs.GetInt("CountClampDaily", 0);
    }

    void OnEnable()
    {
        CheckReward();
    }

    void Start()
    {
        BtnClamp.onClick.AddListener(ClampClick);
    }

    void Update()
    {
        // Only the FinishAllDaily row polls; DailyData must be loaded before the first frame.
        if (DailyData.TypeItemQuest == TypeDailyQuest.FinishAllDaily)
        {
            countDailyClamp = PlayerPrefs.GetInt("CountClampDaily", 0);
            // Exactly 3: after this row's own claim the count becomes 4 and its key becomes 2, so
            // the button stays hidden.
            if (countDailyClamp == 3 && PlayerPrefs.GetInt("ClampAllRequest", 0) != 2)
            {
                // Animates only on the frame the button turns on, not on every frame it stays on.
                if (!BtnClamp.gameObject.activeInHierarchy)
                {
                    ProgressAnim();
                }
                BtnClamp.gameObject.SetActive(true);
            }
        }
    }
    void CheckReward()
    {

        switch (DailyData.TypeItemQuest)
        {
            case TypeDailyQuest.FinishAllDaily:
                countDailyClamp = PlayerPrefs.GetInt("CountClampDaily", 0);
                // Ready when three claims are counted and this row is not yet claimed.
                if (countDailyClamp == 3 && PlayerPrefs.GetInt("ClampAllRequest", 0) != 2)
                {
                    BtnClamp.gameObject.SetActive(true);
                    ProgressAnim();
                }
                // ClampAllRequest is 2 after one claim, which adds 2 to a missing key read as 0.
                if (PlayerPrefs.GetInt("ClampAllRequest", 0) == 2)
                {
                    ImgProgress.fillAmount = 0;
                    ImgClamed.gameObject.SetActive(true);
                    ProgressAnim();
                }
                break;
            case TypeDailyQuest.MonthPack:
                // MonthPack needs both a month purchase and a claimed daily gem;
                // DailyBonusControll deletes DayclampGem on a different day of the month, which
                // takes this row back to its empty state.
                if (PlayerPrefs.HasKey("BuyGemMonth") && PlayerPrefs.HasKey("DayclampGem"))
                {
                    // A claim adds 2 to ClampQuestGem, so 2 means claimed.
                    if (PlayerPrefs.GetInt("ClampQuestGem", 0) != 2)
                    {
                        BtnClamp.gameObject.SetActive(true);
                    }
                    else
                    {
                        ImgClamed.gameObject.SetActive(true);
                    }
                    ProgressAnim();
                }
                else
                {
                    // Empty bar and no claimed image while the condition is unmet; the button
                    // stays hidden from Awake.
                    ImgProgress.fillAmount = 0;
                    ImgClamed.gameObject.SetActive(false);
                }
                break;
            case TypeDailyQuest.BuyCoin:
                if (PlayerPrefs.HasKey("BuycoinX1"))
                {
                    // A purchase sets the buy key to 1. A claim adds
                    // 1, so 2 means the quest is claimed.
                    if (PlayerPrefs.GetInt("BuycoinX1", 0) != 2)
                    {
                        BtnClamp.gameObject.SetActive(true);
                    }
                    else
                    {
                        ImgClamed.gameObject.SetActive(true);
                    }
                    ProgressAnim();
                } else
                {
                    ImgProgress.fillAmount = 0;
                    ImgClamed.gameObject.SetActive(false);
                }
                break;
            case TypeDailyQuest.BuyStamina:
                // Same rule as BuyCoin, using the stamina purchase key.
                if (PlayerPrefs.HasKey("BuystaminaX1"))
                {
                    if (PlayerPrefs.GetInt("BuystaminaX1", 0) != 2)
                    {
                        BtnClamp.gameObject.SetActive(true);
                    }
                    else
                    {
                        ImgClamed.gameObject.SetActive(true);
                    }
                    ProgressAnim();
                } else
                {
                    ImgProgress.fillAmount = 0;
                    ImgClamed.gameObject.SetActive(false);
                }
                break;
        }            
    }

    void ProgressAnim()
    {
        // Fills from 0 to 1 in half a second; these rows show only done or not done, never partial
        // progress.
        ImgProgress.fillAmount = 0;
        DOTween.To(value =>
        {
            ImgProgress.fillAmount = value;
        }, ImgProgress.fillAmount, 1, .5f).SetEase(Ease.Linear);
    }

    void ClampClick()
    {
        BtnClamp.gameObject.SetActive(false);
        ImgClamed.SetActive(true);
        CreatDataJson.SaveDataInfo.Coin += DailyData.CoinReward;
        CreatDataJson.SaveDataInfo.Stamina += DailyData.StaminaReward;
        CreatDataJson.SaveSetDataInfo();

        CoinGem coinGem = new CoinGem();

        coinGem.Coin = CreatDataJson.SaveDataInfo.Coin;
        coinGem.Gem = CreatDataJson.SaveDataInfo.Gem;
        coinGem.Stamina = CreatDataJson.SaveDataInfo.Stamina;

        // Posts the new totals so listeners can refresh the balances.
        this.PostEvent(EventID.BuyCoinSuccess, coinGem);

        int countClaimed;
        switch (DailyData.TypeItemQuest)
        {
            case TypeDailyQuest.FinishAllDaily:
                {
                    countClaimed = PlayerPrefs.GetInt("ClampAllRequest", 0);
                    // Adds 2, so a first claim from 0 gives the value 2 that CheckReward and
                    // Update treat as claimed.
                    countClaimed += 2;
                    PlayerPrefs.SetInt("ClampAllRequest", countClaimed);
                    SaveClampDaily();
                }
                break;
            case TypeDailyQuest.MonthPack:
                {
                    countClaimed = PlayerPrefs.GetInt("ClampQuestGem", 0);
                    countClaimed += 2;
                    PlayerPrefs.SetInt("ClampQuestGem", countClaimed);
                    SaveClampDaily();
                }
                break;
            case TypeDailyQuest.BuyCoin:
                {
                    countClaimed = PlayerPrefs.GetInt("BuycoinX1", 0);
                    // Adds 1 to the purchase value of 1, giving the claimed value 2.
                    countClaimed += 1;
                    PlayerPrefs.SetInt("BuycoinX1", countClaimed);
                    SaveClampDaily();
                }
                break;
            case TypeDailyQuest.BuyStamina:
                {
                    countClaimed = PlayerPrefs.GetInt("BuystaminaX1", 0);
                    countClaimed += 1;
                    PlayerPrefs.SetInt("BuystaminaX1", countClaimed);
                    SaveClampDaily();
                }
                break;
        }
    }

    void SaveClampDaily()
    {
        // Counts claims of every type, including FinishAllDaily itself; that row unlocks when the
        // count is 3.
        countDailyClamp = PlayerPrefs.GetInt("CountClampDaily", 0);
        countDailyClamp++;
        PlayerPrefs.SetInt("CountClampDaily", countDailyClamp);        
    }
}
