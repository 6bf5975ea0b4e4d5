using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

/// <summary>
/// Daily screen: switches between the login, quest and bonus tabs, and keeps the 30-day login
/// reward state in PlayerPrefs under "SaveDayDaily".
/// </summary>
public class PanelDailyControl : MonoBehaviour
{
    #region     Public Properties
    public Transform ContentDLogin;
    public Transform ContentDQuest;
    public GameObject ItemLogin;
    public GameObject ItemQuest;
    public GameObject DailyLogin;
    public GameObject DailyQuest;
    public GameObject DailyBonus;
    public Sprite ImgLoginOn;
    public Sprite ImgLoginOff;
    public Sprite ImgQuestOn;
    public Sprite ImgQuestOff;
    public Sprite ImgBonusOn;
    public Sprite ImgBonusOff;
    public Image ImgBtnLogin;
    public Image ImgBtnQuest;
    public Image ImgBtnBonus;
    public TextMeshProUGUI TxtTitle;
    /// <summary>
    /// This field is static so other classes can read and update the reward state.
    /// SetSaveDataSaveDay writes it back to storage.
    /// </summary>
    public static SaveDay SaveDayDaily;
    #endregion

    #region     Private Properties
    private readonly string DailyLoginStr = "DAILY LOGIN";
    private readonly string DailyQuestStr = "DAILY QUEST";
    private readonly string DailyBonusStr = "DAILY BONUS";
    #endregion

    #region     Init Variables
    /// <summary>
    /// Order matters here. GetDataSaveDay must load or create the state before SetDayReward can
    /// read it.
    /// </summary>
    private void Awake()
    {
        BtnLoginClick();
        GetDataSaveDay();
        SetDayReward();
        DisiableDailyBonus();
    }

    private void Start()
    {
        // The lambda is registered on every Start and is never removed.
        EventDispatcher.Instance.RegisterListener( EventID.BuyGemMonth, (param) => BuyGemSuccess( ( int )param ));
    }

    private void BuyGemSuccess(int value)
    {
        ImgBtnBonus.gameObject.SetActive( true );
    }

    public void DisiableDailyBonus()
    {
        // The bonus tab is shown only if the "BuyGemMonth" key exists; its value is not checked.
        if(PlayerPrefs.HasKey( "BuyGemMonth"))
            ImgBtnBonus.gameObject.SetActive( true );
        else
            ImgBtnBonus.gameObject.SetActive( false );
    }
    #endregion

    #region     Button Click
    /// <summary>
    /// Button Daily Quest Click
    /// </summary>
    public void BtnQuestClick()
    {
        TxtTitle.text = DailyQuestStr;
        ChangeSprite( ImgLoginOff, ImgQuestOn, ImgBonusOff );
        SetNativeSizeImg();
        ActiveDaily( false, true, false );
    }
    /// <summary>
    /// Button Daily Login Click
    /// </summary>
    public void BtnLoginClick()
    {
        TxtTitle.text = DailyLoginStr;
        ChangeSprite( ImgLoginOn, ImgQuestOff, ImgBonusOff );
        SetNativeSizeImg();
        ActiveDaily( true, false, false );
    }
    /// <summary>
    /// Button Daily Bonus Click
    /// </summary>
    public void BtnBonusClick()
    {
        TxtTitle.text = DailyBonusStr;
        ChangeSprite( ImgLoginOff, ImgQuestOff, ImgBonusOn );
        SetNativeSizeImg();
        ActiveDaily( false, false, true );
    }
    /// <summary>
    /// Change Sprite Img Button
    /// </summary>
    /// <param name="_imgLogin"></param>
    /// <param name="_imgQuest"></param>
    private void ChangeSprite( Sprite _imgLogin, Sprite _imgQuest, Sprite _imgBonus )
    {
        ImgBtnLogin.sprite = _imgLogin;
        ImgBtnQuest.sprite = _imgQuest;
        ImgBtnBonus.sprite = _imgBonus;
    }
    /// <summary>
    /// Set Size Sprite Img to Native
    /// </summary>
    private void SetNativeSizeImg()
    {
        ImgBtnLogin.SetNativeSize();
        ImgBtnBonus.SetNativeSize();
        ImgBtnQuest.SetNativeSize();
    }
    /// <summary>
    /// Active Panel Login, Quest, Bonus
    /// </summary>
    /// <param name="_isLogin"></param>
    /// <param name="_isQuest"></param>
    private void ActiveDaily( bool _isLogin, bool _isQuest, bool _isBonus )
    {
        DailyLogin.SetActive( _isLogin );
        DailyQuest.SetActive( _isQuest );
        DailyBonus.SetActive( _isBonus );
    }
    /// <summary>
    /// Disable Panel
    /// </summary>
    public void BackClick()
    {
        gameObject.SetActive( false );
    }
    #endregion

    #region     Set Daily Login

    /// <summary>
    /// Get Data saved From Player Preffs
    /// </summary>
    private void GetDataSaveDay()
    {                
        // The first run, or a cleared save, writes a fresh 30-day state before it is read back.
        if (PlayerPrefs.GetString( "SaveDayDaily", string.Empty ) == string.Empty)
        {
            SetDataSaveDay();
        }
        string _data = PlayerPrefs.GetString( "SaveDayDaily" );
        SaveDayDaily = JsonUtility.FromJson<SaveDay>(_data);
    }
   /// <summary>
   /// Set Day Reward To Start
   /// </summary>
    private void SetDayReward()
    {
        // Days are counted from the date of the last visit. A profile saved before DateCurrent
        // holds only the day of the month, and a different one counts as one day on.
        int _timeCurrent = DateTime.Now.Day;
        int _dateCurrent = (DateTime.Today - DateTime.MinValue).Days;
        int _daysPassed = SaveDayDaily.DateCurrent == 0 ? (_timeCurrent != SaveDayDaily.DayCurrent ? 1 : 0)
            : _dateCurrent - SaveDayDaily.DateCurrent;
        //Check Next Day
        if( _daysPassed > 0 )
        {
            //Check Day not Reward is Reward. A reward day past the last one, left by a profile
            // saved before the reset at 0, has none.
            if (SaveDayDaily.DayReward <= SaveDayDaily.ReceivedDate.Length
                && SaveDayDaily.ReceivedDate[(SaveDayDaily.DayReward - 1)] == true ) //Next to day
            {
                SaveDayDaily.DayReward++;
            }

            SaveDayDaily.NumberDayReset -= _daysPassed;
            SaveDayDaily.DayCurrent = DateTime.Now.Day;
            SaveDayDaily.DateCurrent = _dateCurrent;
            // These keys hold the per-day limits. Deleting them resets the quests, purchases and
            // claims for the new day.
            PlayerPrefs.DeleteKey( "ClampAllRequest" );
            PlayerPrefs.DeleteKey( "ClampQuestGem" );
            PlayerPrefs.DeleteKey( "BuycoinX1" );
            PlayerPrefs.DeleteKey( "BuystaminaX1");
            PlayerPrefs.DeleteKey( "CountClampDaily" );
            PlayerPrefs.DeleteKey( "DayclampGem" );
        }
        //Check End Date: 30 days on (or more, after days away or in a count an earlier save left
        // below 0), the cycle restarts from the fresh state just written.
        if (SaveDayDaily.NumberDayReset <= 0)
        {
            SetDataSaveDay();
            GetDataSaveDay();
        }
        
        SetSaveDataSaveDay();
    }
    /// <summary>
    /// Set Data Saved
    /// </summary>
    private void SetDataSaveDay()
    {
        SaveDay _saveDataNew = new SaveDay 
        {
            DayReward = 1,
            DayCurrent = DateTime.Now.Day,
            DateCurrent = (DateTime.Today - DateTime.MinValue).Days,
            NumberDayReset = 30,
            ReceivedDate = new bool[30]
        };
        string _data = JsonUtility.ToJson( _saveDataNew, true );
        PlayerPrefs.SetString( "SaveDayDaily", _data );
    }
    /// <summary>
    /// Set Save Data Save Day
    /// </summary>
    public static void SetSaveDataSaveDay()
    {
        string _data = JsonUtility.ToJson( SaveDayDaily, true );
        PlayerPrefs.SetString( "SaveDayDaily", _data );
        // The state is read back from the JSON just written, so SaveDayDaily becomes a new object
        // that matches what was stored.
        SaveDayDaily = JsonUtility.FromJson<SaveDay>( _data );
    }

    #endregion
}

[Serializable]
public class SaveDay
{
    public int DayReward;
    public int DayCurrent;
    /// <summary>
    /// The date of the last visit, in days since 1 January of year 1; 0 in a profile saved before it.
    /// </summary>
    public int DateCurrent;
    /// <summary>
    /// Days left before the cycle restarts. It starts at 30 and a reset happens at 0 or below.
    /// </summary>
    public int NumberDayReset;
    /// <summary>
    /// One flag per reward day, indexed by DayReward - 1.
    /// </summary>
    public bool[] ReceivedDate;
}
