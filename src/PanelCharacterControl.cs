/*
 * Shows the selected hero's coins, gems, stamina, stats and upgrade costs, the five equipment
 * slots and the ability descriptions, and it runs level and rank upgrades. Everything is read from
 * and written to the static state in CreatDataJson: SaveDataInfo holds the currencies,
 * ListDataPlayer is indexed by PlayerController.Ins.id, and the Change* fields hold the equipped
 * items. Start fills the slot images and then calls LoadText, which derives the two costs that the
 * upgrade buttons read. After a successful upgrade the player is saved and LoadText runs again, so
 * the labels and costs follow the new level or rank. The slot buttons hand off to the inventory
 * and equipment-info panels owned by GameData.
 */
using System.Text;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PanelCharacterControl : MonoBehaviour
{
    public TextMeshProUGUI _textStamina;
    public TextMeshProUGUI _textCoin;
    public TextMeshProUGUI _textGem;
    public TextMeshProUGUI _textDes;
    public TextMeshProUGUI _textChiso;
    public TextMeshProUGUI _textCoinUpLv;
    public TextMeshProUGUI _textShard;
    /// <summary>
    /// LoadText hides this label on every refresh. The upgrade buttons show it with a failure
    /// message and a yellow blink.
    /// </summary>
    public TextMeshProUGUI _textNotEnough;
    public TextMeshProUGUI _textNameAbiliti;
    public TextMeshProUGUI _textDesAbiliti;
    //Anh hien thi can thiep so vao inventory
    public Image ImgGiap, ImgVukhi, ImgCovat, ImgSpell1, ImgSpell2;
    public Image ImgAvatarAbiliti;

    [SerializeField]
    private Button _btnAbilitiB, _btnAbilitiA, _btnAbilitiS;
    [SerializeField]
    private GameObject _panelAbilitiInfo;
    /// <summary>
    /// These are the empty-slot images for the two spell slots. The armor, weapon and artifact
    /// slots take their placeholders from GameData instead.
    /// </summary>
    public Sprite Spell1, Spell2;
    /// <summary>
    /// Both effects are spawned through GameData.Instance.effects only when an upgrade succeeds:
    /// FxUiUpLevel after a level-up and FxUiUpRank after a rank-up.
    /// </summary>
    public GameObject FxUiUpRank, FxUiUpLevel;
    /// <summary>
    /// Both costs are recomputed by LoadText. BtnUpgrade and BtnUpgradeRank read them without
    /// recomputing, so LoadText must run before either button can be used. At rank 4 _rankUp is 0,
    /// so BtnUpgradeRank reports max rank whatever the shards.
    /// </summary>
    int _rankUp, _scotLevelUp = 100;
    /// <summary>
    /// Within this class only Start calls LoadInfoEquip, so the slot images are set once here.
    /// LoadText, by contrast, also reruns after each successful upgrade.
    /// </summary>
    public void Start()
    {
        LoadInfoEquip();
        LoadText();
    }
    /// <summary>
    /// load thông tin của nhân vật
    /// </summary>
    void LoadText()
    {
        // Hides any message left over from an earlier failed upgrade.
        _textNotEnough.gameObject.SetActive(false);
        _textStamina.text = CreatDataJson.SaveDataInfo.Stamina.ToString();
        _textCoin.text = CreatDataJson.SaveDataInfo.Coin.ToString();
        _textGem.text = CreatDataJson.SaveDataInfo.Gem.ToString();
        // This is the same Player object that BtnUpgrade and BtnUpgradeRank modify in place before
        // saving.
        Player player = CreatDataJson.ListDataPlayer [PlayerController.Ins.id];
        StringBuilder sb = new StringBuilder();
        sb.Append(player.Name + "\n");
        sb.Append("Class : " + ConvertData.Class(player.Class) + "\n");
        sb.Append("Rank : " + ConvertData.Rank(player.Rank) + "\n");
        sb.Append("Level" + " : " + player.Level);
        _textDes.text = sb.ToString();
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("HP : " + player.Hp + "\n");
        stringBuilder.Append("DMG : " + player.Damage + "\n");
        stringBuilder.Append("MAGIC : " + player.MagicPower);
        _textChiso.text = stringBuilder.ToString();

        // The cost is Level*100 plus a bonus of 0 up to level 10, 100 for levels 11-20, 300 for
        // 21-30, 400 for 31-40 and 500 above that. For example, level 10 costs 1000, level 11
        // costs 1200, level 20 costs 2100, level 21 costs 2400 and level 45 costs 5000.
        if (player.Level <= 10)
        {
            _scotLevelUp = player.Level * 100;
        }
        else if (player.Level <= 20)
        {
            _scotLevelUp = player.Level * 100 + 100;
        }
        else if (player.Level <= 30)
        {
            _scotLevelUp = player.Level * 100 + 300;
        }
        else if (player.Level <= 40)
        {
            _scotLevelUp = player.Level * 100 + 400;
        }
        else
        {
            _scotLevelUp = player.Level * 100 + 500;
        }
        // Shows current coins against the next level's cost, for example "1500/1200".
        _textCoinUpLv.text = CreatDataJson.SaveDataInfo.Coin + "/" + _scotLevelUp;


        // Shard cost of the next rank: 20 from any rank other than 2, 3 or 4, 120 from rank 2 and
        // 240 from rank 3. Rank 4 shows "max".
        if (player.Rank == 2)
        {
            _btnAbilitiB.interactable = true;
            _btnAbilitiA.interactable = false;
            _btnAbilitiS.interactable = false;
            _rankUp = 120;
            _textShard.text = player.SlgShard + "/" + _rankUp;
        }
        else if (player.Rank == 3)
        {
            _btnAbilitiB.interactable = true;
            _btnAbilitiA.interactable = true;
            _btnAbilitiS.interactable = false;
             _rankUp = 240;
            _textShard.text = player.SlgShard + "/" + _rankUp;
        }
        else if (player.Rank == 4)
        {
            _btnAbilitiB.interactable = true;
            _btnAbilitiA.interactable = true;
            _btnAbilitiS.interactable = true;
            _rankUp = 0;
            _textShard.text = "max";
        }
        else
        {
            _btnAbilitiB.interactable = false;
            _btnAbilitiA.interactable = false;
            _btnAbilitiS.interactable = false;
            _rankUp = 20;
            _textShard.text = player.SlgShard + "/" + _rankUp;
        }

    }


    public void BtnBack()
    {
        // Only plays a sound and hides the panel. Nothing is saved or refreshed here.
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// The five slot buttons share one pattern. A button sets the slot type, opens the inventory
    /// filtered to that slot, and sets the Sell/UnEquip/Change flags. An empty slot allows Change
    /// but not UnEquip; a filled slot allows UnEquip and also shows the equipped item's details,
    /// with the index of the worn entry so that Sell sells that entry.
    /// </summary>
    public void BtnGiap()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        GameData.Instance.TypeSlotEquip = "Armor";
        GameData.Instance.ShowPanelInventory();
        GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().CheckInventoryAmor();
        if (CreatDataJson.ChangeAmor == null)
        {
            GameData.Instance.ActiveBtnSell = true;
            GameData.Instance.ActiveBtnUnEquip = false;
            GameData.Instance.ActiveBtnChange = true;
        }
        else
        {
            GameData.Instance.ActiveBtnSell = true;
            GameData.Instance.ActiveBtnUnEquip = true;
            GameData.Instance.ActiveBtnChange = false;
            string name = CreatDataJson.ChangeAmor.ItemName;
            string _class = CreatDataJson.ChangeAmor.Class.ToString();
            StringBuilder sb = new StringBuilder();
            sb.Append("Rank: " + CreatDataJson.ChangeAmor.Rate + "\n");
            sb.Append("Level: " + CreatDataJson.ChangeAmor.LevelEquipment + "\n");
            sb.Append("AddHp: " + CreatDataJson.ChangeAmor.AddHp + "\n");
            sb.Append("AddDame: " + CreatDataJson.ChangeAmor.AddDame + "\n");
            sb.Append("BuyCost: " + CreatDataJson.ChangeAmor.BuyCost + "\n");
            sb.Append("SellCost: " + CreatDataJson.ChangeAmor.SellCost);
            // The index is looked up in ListDataEquip by type and the Equiped flag rather than
            // taken from ChangeAmor, and the first match is the one used.
            GameData.Instance.ShowPanelEquipInfo(CreatDataJson.ListDataEquip.FindIndex(t => t.Type == "Armor" && t.Equiped), ImgGiap.sprite, name, _class, sb.ToString());
        }
    }
    public void BtnVukhi()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        GameData.Instance.TypeSlotEquip = "Weapon";
        GameData.Instance.ShowPanelInventory();
        // Each slot calls its own filter method on PanelInventoryControl: CheckInventoryAmor for
        // armor, ButtonWeapons here, ButtonArtifacts for the artifact, ButtonSpells for spell 1
        // and CheckInventorySpell for spell 2.
        GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonWeapons();
        if (CreatDataJson.ChangeSword == null)
        {
            GameData.Instance.ActiveBtnSell = true;
            GameData.Instance.ActiveBtnUnEquip = false;
            GameData.Instance.ActiveBtnChange = true;
        }
        else
        {
            GameData.Instance.ActiveBtnSell = true;
            GameData.Instance.ActiveBtnUnEquip = true;
            GameData.Instance.ActiveBtnChange = false;
            string name = CreatDataJson.ChangeSword.ItemName;
            string _class = CreatDataJson.ChangeSword.Class.ToString();
            StringBuilder sb = new StringBuilder();
            sb.Append("Rank: " + CreatDataJson.ChangeSword.Rate + "\n");
            sb.Append("Level: " + CreatDataJson.ChangeSword.LevelEquipment + "\n");
            sb.Append("AddHp: " + CreatDataJson.ChangeSword.AddHp + "\n");
            sb.Append("AddDame: " + CreatDataJson.ChangeSword.AddDame + "\n");
            sb.Append("BuyCost: " + CreatDataJson.ChangeSword.BuyCost + "\n");
            sb.Append("SellCost: " + CreatDataJson.ChangeSword.SellCost);
            GameData.Instance.ShowPanelEquipInfo(CreatDataJson.ListDataEquip.FindIndex(t => t.Type == "Weapon" && t.Equiped), ImgVukhi.sprite, name, _class, sb.ToString());
        }
    }
    public void BtnCoVat()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        GameData.Instance.TypeSlotEquip = "Artifact";
        GameData.Instance.ShowPanelInventory();
        GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonArtifacts();
        if (CreatDataJson.ChangeArtifact == null)
        {
            GameData.Instance.ActiveBtnSell = true;
            GameData.Instance.ActiveBtnUnEquip = false;
            GameData.Instance.ActiveBtnChange = true;
        }
        else
        {
            GameData.Instance.ActiveBtnSell = true;
            GameData.Instance.ActiveBtnUnEquip = true;
            GameData.Instance.ActiveBtnChange = false;
            string name = CreatDataJson.ChangeArtifact.ItemName;
            string _class = CreatDataJson.ChangeArtifact.Class.ToString();
            StringBuilder sb = new StringBuilder();
            sb.Append("Rank: " + CreatDataJson.ChangeArtifact.Rate + "\n");
            sb.Append("Level: " + CreatDataJson.ChangeArtifact.LevelEquipment + "\n");
            sb.Append("AddHp: " + CreatDataJson.ChangeArtifact.AddHp + "\n");
            sb.Append("AddDame: " + CreatDataJson.ChangeArtifact.AddDame + "\n");
            sb.Append("BuyCost: " + CreatDataJson.ChangeArtifact.BuyCost + "\n");
            sb.Append("SellCost: " + CreatDataJson.ChangeArtifact.SellCost);
            GameData.Instance.ShowPanelEquipInfo(CreatDataJson.ListDataEquip.FindIndex(t => t.Type == "Artifact" && t.Equiped), ImgCovat.sprite, name, _class, sb.ToString());
        }
    }
    public void BtnSpell1()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        // Both spell slots use the same type string. They are told apart only by SlotEquip 1 or 2
        // when the equipped entry is looked up.
        GameData.Instance.TypeSlotEquip = "spell";
        GameData.Instance.ShowPanelInventory();
        GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonSpells();
        if (CreatDataJson.ChangeSpell1 == null)
        {
            GameData.Instance.ActiveBtnSell = true;
            GameData.Instance.ActiveBtnUnEquip = false;
            GameData.Instance.ActiveBtnChange = true;
        }
        else
        {
            GameData.Instance.ActiveBtnSell = true;
            GameData.Instance.ActiveBtnUnEquip = true;
            GameData.Instance.ActiveBtnChange = false;
            string name = CreatDataJson.ChangeSpell1.ItemName;
            string _class = CreatDataJson.ChangeSpell1.Class.ToString();
            StringBuilder sb = new StringBuilder();
            sb.Append("Rank: " + CreatDataJson.ChangeSpell1.Rate + "\n");
            sb.Append("Level: " + CreatDataJson.ChangeSpell1.LevelEquipment + "\n");
            sb.Append("AddHp: " + CreatDataJson.ChangeSpell1.AddHp + "\n");
            sb.Append("AddDame: " + CreatDataJson.ChangeSpell1.AddDame + "\n");
            sb.Append("BuyCost: " + CreatDataJson.ChangeSpell1.BuyCost + "\n");
            sb.Append("SellCost: " + CreatDataJson.ChangeSpell1.SellCost);
            // SlotEquip == 1 picks the spell worn in the first slot, so this index does not refer
            // to the spell in slot 2.
            GameData.Instance.ShowPanelEquipInfo(CreatDataJson.ListDataEquip.FindIndex(t => t.Type == "spell" && t.Equiped && t.SlotEquip == 1), ImgSpell1.sprite, name, _class, sb.ToString());
        }
    }
    public void BtnSpell2()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        GameData.Instance.TypeSlotEquip = "spell";
        GameData.Instance.ShowPanelInventory();
        // Unlike BtnSpell1, this slot calls CheckInventorySpell rather than ButtonSpells to filter
        // the inventory.
        GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().CheckInventorySpell();
        if (CreatDataJson.ChangeSpell2 == null)
        {
            GameData.Instance.ActiveBtnSell = true;
            GameData.Instance.ActiveBtnUnEquip = false;
            GameData.Instance.ActiveBtnChange = true;
        }
        else
        {
            GameData.Instance.ActiveBtnSell = true;
            GameData.Instance.ActiveBtnUnEquip = true;
            GameData.Instance.ActiveBtnChange = false;
            string name = CreatDataJson.ChangeSpell2.ItemName;
            string _class = CreatDataJson.ChangeSpell2.Class.ToString();
            StringBuilder sb = new StringBuilder();
            sb.Append("Rank: " + CreatDataJson.ChangeSpell2.Rate + "\n");
            sb.Append("Level: " + CreatDataJson.ChangeSpell2.LevelEquipment + "\n");
            sb.Append("AddHp: " + CreatDataJson.ChangeSpell2.AddHp + "\n");
            sb.Append("AddDame: " + CreatDataJson.ChangeSpell2.AddDame + "\n");
            sb.Append("BuyCost: " + CreatDataJson.ChangeSpell2.BuyCost + "\n");
            sb.Append("SellCost: " + CreatDataJson.ChangeSpell2.SellCost);
            GameData.Instance.ShowPanelEquipInfo(CreatDataJson.ListDataEquip.FindIndex(t => t.Type == "spell" && t.Equiped && t.SlotEquip == 2), ImgSpell2.sprite, name, _class, sb.ToString());
        }
    }


    /// <summary>
    /// A filled slot's sprite comes from a GameData array indexed by the item's Id, so the Id must
    /// lie within that array. Both spell slots index the same SpriteEsp array.
    /// </summary>
    public void LoadInfoEquip()
    {
        if (CreatDataJson.ChangeAmor != null)
        {
            ImgGiap.sprite = GameData.Instance.SpriteEam[CreatDataJson.ChangeAmor.Id];
            // Color is set to white only in the filled branch. An empty slot keeps whatever tint
            // it already had, whether from the scene or from an earlier call.
            ImgGiap.color = Color.white;
        }
        else
        {
            ImgGiap.sprite = GameData.Instance.PlaceholderEam;
        }

        if (CreatDataJson.ChangeSword != null)
        {
            ImgVukhi.sprite = GameData.Instance.SpriteEs[CreatDataJson.ChangeSword.Id];
            ImgVukhi.color = Color.white;
        }
        else
        {
            ImgVukhi.sprite = GameData.Instance.PlaceholderEs;
        }
        if (CreatDataJson.ChangeArtifact != null)
        {
            ImgCovat.sprite = GameData.Instance.SpriteEat[CreatDataJson.ChangeArtifact.Id];
            ImgCovat.color = Color.white;
        }
        else
        {
            ImgCovat.sprite = GameData.Instance.PlaceholderEat;
        }
        if (CreatDataJson.ChangeSpell1 != null)
        {
            ImgSpell1.sprite = GameData.Instance.SpriteEsp[CreatDataJson.ChangeSpell1.Id];
            ImgSpell1.color = Color.white;
        }
        else
        {
            // The spell placeholders come from this component's own Spell1 and Spell2 fields.
            ImgSpell1.sprite = Spell1;
        }
        if (CreatDataJson.ChangeSpell2 != null)
        {
            ImgSpell2.sprite = GameData.Instance.SpriteEsp[CreatDataJson.ChangeSpell2.Id];
            ImgSpell2.color = Color.white;
        }
        else
        {
            ImgSpell2.sprite = Spell2;
        }
    }
    /// <summary>
    /// Each ability button passes in its own Image, and the info panel copies that sprite. The name
    /// and description are fixed strings.
    /// </summary>
    public void BtnAbilitiC(Image Img)
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        _panelAbilitiInfo.SetActive(true);
        _textNameAbiliti.text = "Soul sword";
        _textDesAbiliti.text = "Soul Sword: Call forth a giant blade and smash down, dealing 250% attack damage";
        ImgAvatarAbiliti.sprite = Img.sprite;
    }
    public void BtnAbilitiB(Image Img)
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        _panelAbilitiInfo.SetActive(true);
        _textNameAbiliti.text = "KienCuong";
        _textDesAbiliti.text = "Indomitable Spirit: Increase 100% attack damage when your HP is below 40%.";
        ImgAvatarAbiliti.sprite = Img.sprite;
    }
    public void BtnAbilitiA(Image Img)
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        _panelAbilitiInfo.SetActive(true);
        _textNameAbiliti.text = "LifeSteal";
        _textDesAbiliti.text = "Lifesteal: Each attack heal 3% of damage dealt";
        ImgAvatarAbiliti.sprite = Img.sprite;
    }
    public void BtnAbilitiS(Image Img)
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        _panelAbilitiInfo.SetActive(true);
        _textNameAbiliti.text = "KienCuong2";
        _textDesAbiliti.text = "Enhanced Indomitable Spirit: Increase 100% attack and decrease damage received by 50%  when your HP drops below 40%";
        ImgAvatarAbiliti.sprite = Img.sprite;
    }

    /// <summary>
    /// click button upgrade
    /// </summary>
    public void BtnUpgrade()
    {
        // The cost compared below is the _scotLevelUp that the last LoadText stored. It is not
        // recomputed from this player's level.
        Player player = CreatDataJson.ListDataPlayer[PlayerController.Ins.id];
        // Coins are checked first, so a hero at level 100 without enough coins sees "not enough
        // coin!" rather than "max level!".
        if (CreatDataJson.SaveDataInfo.Coin >= _scotLevelUp)
        {
            // Level caps by rank: rank 1 or any other rank can level while below 40, rank 2 below
            // 60, rank 3 below 80 and rank 4 below 100. For example, rank 2 at level 59 may reach
            // 60, but at 60 it gets "not enough rank!". Each cap equals the level that
            // BtnUpgradeRank requires for the next rank.
            if (player.Level < 40 || (player.Level < 60 && player.Rank == 2) || (player.Level < 80 && player.Rank == 3) || (player.Level < 100 && player.Rank == 4))
            {
                // Coins are deducted and saved through SaveSetDataInfo before the level changes.
                // OnCoinChanged then tells listeners the new balance.
                CreatDataJson.SaveDataInfo.Coin -= _scotLevelUp;
                CreatDataJson.SaveSetDataInfo();
                GameData.Instance.OnCoinChanged.Invoke(CreatDataJson.SaveDataInfo.Coin);
                player.Level += 1;

                GameData.Instance.effects.Spawn(FxUiUpLevel, transform.position + new Vector3(0, -1.1f, -14), Quaternion.identity);
                // Per-level gains depend on the current rank: rank 4 gives +40 HP, +10 damage and
                // +20 magic; rank 3 gives +30/+8/+15; rank 2 gives +20/+6/+10; any other rank
                // gives +10/+3/+5.
                if (player.Rank == 4)
                {
                    player.Hp += 40;
                    player.Damage += 10f;
                    player.MagicPower += 20;
                }
                else if (player.Rank == 3)
                {
                    player.Hp += 30;
                    player.Damage += 8f;
                    player.MagicPower += 15;
                }
                else if (player.Rank == 2)
                {
                    player.Hp += 20;
                    player.Damage += 6f;
                    player.MagicPower += 10;
                }
                else
                {
                    player.Hp += 10;
                    player.Damage += 3f;
                    player.MagicPower += 5;
                }
                // Player stats are saved separately from the coin data saved above.
                CreatDataJson.SaveSetDataPlayer();
                // Refreshes the labels and stores the next cost. For example, going from level 10
                // to 11 raises the cost from 1000 to 1200.
                LoadText();
                SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Level_up);
            }
            else if (player.Level >= 100)
            {
                _textNotEnough.gameObject.SetActive(true);
                _textNotEnough.text = "max level!";
                _textNotEnough.color = Color.white;
                // The tween runs white to yellow over 0.1 s and yoyos 27 times, about 2.7 s in
                // all. Because the loop count is odd, the text ends yellow.
                _textNotEnough.DOColor(Color.yellow, 0.1f).SetLoops(27, LoopType.Yoyo);
                SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
            }
            else
            {
                _textNotEnough.gameObject.SetActive(true);
                _textNotEnough.text = "not enough rank!";
                _textNotEnough.color = Color.white;
                _textNotEnough.DOColor(Color.yellow, 0.1f).SetLoops(27, LoopType.Yoyo);
                SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
            }

        }
        else
        {
            _textNotEnough.gameObject.SetActive(true);
            _textNotEnough.text = "not enough coin!";
            _textNotEnough.color = Color.white;
            _textNotEnough.DOColor(Color.yellow, 0.1f).SetLoops(27, LoopType.Yoyo);
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
        }
    }
    /// <summary>
    /// Button upgrade rank
    /// </summary>
    public void BtnUpgradeRank()
    {
        // The evolve sound plays on every press, before any check, so failed attempts play it too.
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Evolve);
        Player player = CreatDataJson.ListDataPlayer[PlayerController.Ins.id];
        // The shard cost is the _rankUp stored by the last LoadText. At rank 4 it is 0, so this
        // check passes.
        if (player.SlgShard >= _rankUp)
        {
            if (player.Rank < 4)
            {
                // Required levels: 40 to leave rank 1 or lower, 60 to leave rank 2 and 80 to leave
                // rank 3. For example, rank 2 at level 50 fails every clause and gets "not enough
                // level!". The last clause also accepts any rank below 4 once level is 80 or more.
                if ((player.Level >= 40 && player.Rank < 2) || (player.Level >= 60 && player.Rank < 3) || (player.Level >= 80 && player.Rank <= 4))
                {
                    GameData.Instance.effects.Spawn(FxUiUpRank, transform.position + new Vector3(0, -1.1f, -14), Quaternion.identity);
                    // Shards are paid at the old rank's cost before the rank increases. For
                    // example, rank 1 with 25 shards at level 40 pays 20 and keeps 5.
                    player.SlgShard -= _rankUp;
                    player.Rank += 1;
                    // Bonuses depend on the new rank: reaching rank 2 or lower gives +400 HP, +120
                    // damage and +200 magic; reaching rank 3 gives +600/+120/+300; reaching rank 4
                    // gives +800/+160/+400.
                    if (player.Rank < 3)
                    {
                        player.Hp += 400;
                        player.Damage += 120f;
                        player.MagicPower += 200;
                    }
                    else if (player.Rank < 4)
                    {
                        player.Hp += 600;
                        player.Damage += 120f;
                        player.MagicPower += 300;
                    }
                    else
                    {
                        player.Hp += 800;
                        player.Damage += 160f;
                        player.MagicPower += 400;
                    }

                    // Runs after the rank changes and before the save.
                    GameData.Instance.ChangeTextureRank();

                    // Shards live on the Player, so only SaveSetDataPlayer is needed here.
                    // LoadText then shows the new cost, for example "5/120" after reaching rank 2.
                    CreatDataJson.SaveSetDataPlayer();
                    LoadText();
                }
                else
                {
                    // Unlike BtnUpgrade's failures, these messages play no extra sound beyond the
                    // evolve sound at the start.
                    _textNotEnough.gameObject.SetActive(true);
                    _textNotEnough.text = "not enough level!";
                    _textNotEnough.color = Color.white;
                    _textNotEnough.DOColor(Color.yellow, 0.1f).SetLoops(27, LoopType.Yoyo);
                }
            }
            else
            {
                _textNotEnough.gameObject.SetActive(true);
                _textNotEnough.text = "max rank!";
                _textNotEnough.color = Color.white;
                _textNotEnough.DOColor(Color.yellow, 0.1f).SetLoops(27, LoopType.Yoyo);
            }
        }
        else
        {
            _textNotEnough.gameObject.SetActive(true);
            _textNotEnough.text = "not enough shard!";
            _textNotEnough.color = Color.white;
            _textNotEnough.DOColor(Color.yellow, 0.1f).SetLoops(27, LoopType.Yoyo);
        }
    }
}
