/*
 * Drives the main menu. On enable it closes the other panels, shows the character-rotate buttons,
 * pushes the saved coin and gem totals through GameData's change events and starts the menu music;
 * on disable it hides those buttons. Start fills the labels from CreatDataJson.SaveDataInfo and
 * subscribes to shop and dispatcher events, which refresh the labels from the save data or from
 * the CoinGem they pass. A monthly gem pack is tracked as a remaining-day count in PlayerPrefs; it
 * is counted down at start and cleared at destroy once it reaches zero.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuControl : MonoBehaviour
{
    public TextMeshProUGUI _textStamina, _textCoin, _textGem;
    public GameObject[] SwordUI, RankMeshUI, ParticleSwordUI;
    public Transform PlayerUi;
    public Transform EffectPlayerUi;
    /// <summary>
    /// Days left on the monthly gem pack. It is set from PlayerPrefs at start or by the BuyGemMonth
    /// event, and checked on destroy.
    /// </summary>
    private int daysRemain = 0;

    void OnEnable()
    {
        GameData.Instance.HidePanelSettings();
        GameData.Instance.HidePanelCharacter();
        GameData.Instance.HidePanelShopCoin();
        GameData.Instance.HidePanelShopGem();
        GameData.Instance.HideMapLevel();
        GameData.Instance.HidePanelShop();
        GameData.Instance.HidePanelInventory();
        GameData.Instance.HidePanelTreasure();
        GameData.Instance.CharUiBtnLeft.SetActive(true);
        GameData.Instance.CharUiBtnRight.SetActive(true);

        // The saved totals are sent so that listeners start in step with the save data; the ?.
        // skips the call when nothing is subscribed.
        GameData.Instance.OnCoinChanged?.Invoke(CreatDataJson.SaveDataInfo.Coin);
        GameData.Instance.OnGemChanged?.Invoke(CreatDataJson.SaveDataInfo.Gem);

        SoundController.Instance.PlayBg(SoundController.Instance.Sound.Ui_main_menu, 1, true);
    }
    private void OnDisable()
    {
        GameData.Instance.CharUiBtnLeft.SetActive(false);
        GameData.Instance.CharUiBtnRight.SetActive(false);
    }
    void Start()
    {
        // The labels are filled once here; after that only the purchase handlers below change
        // them.
        _textStamina.text = CreatDataJson.SaveDataInfo.Stamina.ToString();
        _textCoin.text = CreatDataJson.SaveDataInfo.Coin.ToString();
        _textGem.text = CreatDataJson.SaveDataInfo.Gem.ToString();

        // Unlike the dispatcher listeners below, this static event is unsubscribed in OnDestroy.
        PanelShopControl.BuyItemSuccess += BuyItemSuccess;
        // These listeners are added in Start and never removed.
        EventDispatcher.Instance.RegisterListener(EventID.BuyGemSucess, (param) => BuyGemSuccess((int)param));
        EventDispatcher.Instance.RegisterListener(EventID.BuyCoinSuccess, (param) => BuyCoinSuccess((CoinGem)param));
        EventDispatcher.Instance.RegisterListener(EventID.BuyStaminaSuccess, (param) => BuyStaminaSuccess((CoinGem)param));
        EventDispatcher.Instance.RegisterListener(EventID.BuyGemMonth, (param) => BuyGemMonth((int)param));
        CheckPackGemMonth();
    }

    /// <summary>
    /// Counts the gem pack down on a day change. It compares the stored day of the month with
    /// today's and, on a mismatch, subtracts one day whatever the gap. Example: stored day 5, today
    /// 8 and daysRemain 10 give 9, and day 8 is stored; a second launch on day 8 changes nothing.
    /// Without the BuyGemMonth key nothing happens and daysRemain stays 0.
    /// </summary>
    private void CheckPackGemMonth()
    {
        if (PlayerPrefs.HasKey("BuyGemMonth"))
        {
            daysRemain = PlayerPrefs.GetInt("BuyGemMonth");
            var day = PlayerPrefs.GetInt("DayBuyPack");
            var currentDay = System.DateTime.Now.Day;
            if (currentDay != day)
            {
                daysRemain--;
                PlayerPrefs.SetInt("BuyGemMonth", daysRemain);
                PlayerPrefs.SetInt("DayBuyPack", currentDay);
            }
        }
    }

    /// <summary>
    /// Only the in-memory count is set here; this handler writes no PlayerPrefs keys.
    /// </summary>
    private void BuyGemMonth(int value)
    {
        daysRemain = value;
    }

    /// <summary>
    /// The cost and item id are ignored; the label is reread from the save data rather than worked
    /// out from costCoin.
    /// </summary>
    private void BuyItemSuccess(int costCoin,int idItem)
    {
        _textCoin.text = CreatDataJson.SaveDataInfo.Coin.ToString();
    }

    /// <summary>
    /// Coin and stamina purchases both overwrite all three labels from the CoinGem payload, not
    /// from the save data.
    /// </summary>
    private void BuyCoinSuccess(CoinGem coingem)
    {
        _textCoin.text = coingem.Coin.ToString();
        _textGem.text = coingem.Gem.ToString();
        _textStamina.text = coingem.Stamina.ToString();
    }
    private void BuyStaminaSuccess(CoinGem coingem)
    {
        _textCoin.text = coingem.Coin.ToString();
        _textGem.text = coingem.Gem.ToString();
        _textStamina.text = coingem.Stamina.ToString();
    }
    /// <summary>
    /// As in BuyItemSuccess, the passed value is not used; the gem label is reread from the save
    /// data.
    /// </summary>
    private void BuyGemSuccess(int value)
    {
        _textGem.text = CreatDataJson.SaveDataInfo.Gem.ToString();
    }

    #region Event Button
    public void BtnShopGem()
    {
        GameData.Instance.ShowPanelShopGem();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1);
    }

    public void BtnShopCoin()
    {
        GameData.Instance.ShowPanelShopCoin();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1);
    }

    public void BtnPanelSettings()
    {
        GameData.Instance.ShowPanelSettings();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1);
    }

    public void BtnAdventure()
    {
        GameData.Instance.ShowMapLevel();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1);
    }

    public void BtnPanelShop()
    {
        GameData.Instance.ShowPanelShop();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1);
    }

    public void BtnPanelTreasure()
    {
        GameData.Instance.ShowPanelTreasure();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1);
    }

    public void BtnPanelCharacter()
    {
        GameData.Instance.ShowPanelCharacter();
        GameData.Instance.PanelCharacter.GetComponent<PanelCharacterControl>().Start();
        //Khi ấn nút character show ra thì mặc nhiên button character sẽ display các ô hiện tại đã equip.
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1);
    }

    public void BtnPanelInventory()
    {
        GameData.Instance.ShowPanelInventory();
        // Picks the inventory tab from GameData.TypeSlotEquip. The eat, spell, eam and es
        // constants select artifacts, spells, armors and weapons; any other value, null included,
        // falls through to the item tab.
        if(GameData.Instance.TypeSlotEquip== TagAndPrefaps.eat)
        {
            GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonArtifacts();
        }
        else if(GameData.Instance.TypeSlotEquip== TagAndPrefaps.spell)
        {
            GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonSpells();
        }
        else if (GameData.Instance.TypeSlotEquip == TagAndPrefaps.eam)
        {
            GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonAmors();
        }
        else if (GameData.Instance.TypeSlotEquip == TagAndPrefaps.es)
        {
            GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonWeapons();
        }
        else
        {
            GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonItem();
        }
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1);
    }

    public void BtnPanelAchievement()
    {
        GameData.Instance.ShowPanelAchievement();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1);
    }
    public void BtnPanelDaily()
    {
        GameData.Instance.ShowPanelDaily();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1);
    }

    public void BtnPlayerLeftUi()
    {
        // Each press turns the model about its local Y axis by 100 times the frame time, in
        // degrees: 2 degrees at 0.02 s per frame. The right button turns it the other way.
        PlayerUi.Rotate(0, Time.deltaTime * 100, 0, Space.Self);
    }

    public void BtnPlayerRighttUi()
    {
        PlayerUi.Rotate(0, -Time.deltaTime * 100, 0, Space.Self);
    }
    #endregion

    /// <summary>
    /// Leaves the shop's static event, so a destroyed menu is no longer called. When the pack has
    /// run out at teardown, both keys are removed so that CheckPackGemMonth skips on the next
    /// launch.
    /// </summary>
    private void OnDestroy()
    {
        PanelShopControl.BuyItemSuccess -= BuyItemSuccess;
        if (daysRemain <= 0)
        {
            PlayerPrefs.DeleteKey("BuyGemMonth");
            PlayerPrefs.DeleteKey("DayBuyPack");
        }
    }
}
