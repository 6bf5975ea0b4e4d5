/*
 * Acts on the inventory entry at Index: it sells it, equips it, or takes off worn gear, changing
 * the shared lists and worn-slot fields in CreatDataJson and saving them there. When
 * GameData.Instance.CheckActiveItem is false, Index reads ListDataEquip and
 * GameData.Instance.TypeSlotEquip picks the category; when it is true, Index reads ListDataItems.
 * Armour, weapon and artifact bonuses stay on the player record: the old AddHp and AddDame are
 * subtracted before new ones are added. Afterwards the inventory list is rebuilt through
 * PanelInventoryControl, and most paths call PanelCharacterControl.Start. Spells are placed
 * through PanelChooseSlot, whose slot handlers are ButtonSlot1 and ButtonSlot2.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class PanelEquipInfoControl : MonoBehaviour
{
    /// <summary>
    /// Position of the shown entry in ListDataEquip or, when CheckActiveItem is true, in
    /// ListDataItems. Every button reads the entry at this position, so it has to match the list as
    /// it is now.
    /// </summary>
    public int Index;
    public GameObject ButtonSell;
    public GameObject ButtonUnEquip;
    public GameObject ButtonChage;
    /// <summary>
    /// Slot picker for spells. BtnChange shows it, ButtonSlot1 and ButtonSlot2 hide it, and Start
    /// hides it at first.
    /// </summary>
    public GameObject PanelChooseSlot;
    /// <summary>
    /// Shown by BtnChange when the player's Level is below the entry's LevelEquipment; nothing in
    /// this class hides it again.
    /// </summary>
    public GameObject NotEnoughLevel;

    // Start is called before the first frame update
    void Start()
    {
        PanelChooseSlot.SetActive(false);
    }

    /// <summary>
    /// Shows or hides the change, unequip and sell buttons from three flags kept on GameData, so
    /// the caller sets those flags first.
    /// </summary>
    public void SetButton()
    {
        ButtonChage.SetActive(GameData.Instance.ActiveBtnChange);
        ButtonUnEquip.SetActive(GameData.Instance.ActiveBtnUnEquip);
        ButtonSell.SetActive(GameData.Instance.ActiveBtnSell);
    }

    public void BtnBack()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out, 1f);
        gameObject.SetActive(false);
    }

    public void BtnSell()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Sell, 1f);

        // False means the panel shows an equipment entry; true means an entry of ListDataItems.
        if (!GameData.Instance.CheckActiveItem)
        {
            var equipments = CreatDataJson.ListDataEquip[Index];
            // The player record is fetched before any change, so the bonus subtraction below lands
            // on the record that SaveSetDataPlayer writes at the end.
            var player = CreatDataJson.ListDataPlayer[PlayerController.Ins.id];
            {
                CreatDataJson.SaveDataInfo.Coin += equipments.SellCost;
                CreatDataJson.SaveSetDataInfo();
                // Equiped and SlotEquip are copied into locals before RemoveAt. The equipments
                // variable still refers to the sold entry afterwards, while ListDataEquip[Index]
                // would now be the next one.
                var equip = equipments.Equiped;
                var slot = equipments.SlotEquip;
                CreatDataJson.ListDataEquip.RemoveAt(Index);
                CreatDataJson.SaveSetDataEquip();
                // The category comes from TypeSlotEquip, which the opened row sets to its
                // entry's Type.
                if (GameData.Instance.TypeSlotEquip == "Armor")
                {
                    // Selling worn gear subtracts its AddHp and AddDame from the player, as
                    // BtnUnEquip does.
                    if (equip)
                    {
                        player.Hp -= equipments.AddHp;
                        player.Damage -= equipments.AddDame;
                        CreatDataJson.ChangeAmor = null;
                        CreatDataJson.SaveChangeAmor();
                    }
                    GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonAmors();
                }
                else if (GameData.Instance.TypeSlotEquip == "Artifact")
                {
                    if (equip)
                    {
                        player.Hp -= equipments.AddHp;
                        player.Damage -= equipments.AddDame;
                        CreatDataJson.ChangeArtifact = null;
                        CreatDataJson.SaveChangeArtifact();
                    }
                    GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonArtifacts();
                }
                else if (GameData.Instance.TypeSlotEquip == "Weapon")
                {
                    if (equip)
                    {
                        player.Hp -= equipments.AddHp;
                        player.Damage -= equipments.AddDame;
                        CreatDataJson.ChangeSword = null;
                        CreatDataJson.SaveChangeSword();
                        // Runs after ChangeSword has been nulled and saved.
                        GameData.Instance.ChangeSword();
                    }
                    GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonWeapons();
                }
                else if (GameData.Instance.TypeSlotEquip == "spell")
                {
                    // Spells carry no Hp or Damage change here. Only the worn-slot field matching
                    // SlotEquip 1 or 2 is cleared, and a spell that is not equipped, or sits in
                    // slot 0, changes nothing.
                    if (equip && slot == 1)
                    {
                        CreatDataJson.ChangeSpell1 = null;
                        CreatDataJson.SaveChangeSpell1();
                    }
                    else if (equip && slot == 2)
                    {
                        CreatDataJson.ChangeSpell2 = null;
                        CreatDataJson.SaveChangeSpell2();
                    }
                    GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonSpells();
                }
                // Saves the player once for every equipment category, including spells whose stats
                // were not touched.
                CreatDataJson.SaveSetDataPlayer();
            }
        }
        else
        {
            {
                // Item branch: pays SellCost, removes the entry and rebuilds the list through
                // CheckInventory, which keeps the item view because CheckActiveItem is still true.
                var items = CreatDataJson.ListDataItems[Index];
                CreatDataJson.SaveDataInfo.Coin += items.SellCost;
                CreatDataJson.SaveSetDataInfo();
                CreatDataJson.ListDataItems.RemoveAt(Index);
                CreatDataJson.SaveSetDataItems();
                GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().CheckInventory();
            }
        }
        // Runs for both branches. The new coin total is handed to OnCoinChanged listeners as a
        // float, parsed from its string form.
        GameData.Instance.OnCoinChanged?.Invoke(float.Parse(CreatDataJson.SaveDataInfo.Coin.ToString()));
        // Called after all saves, so anything it reads from CreatDataJson already includes the
        // sale.
        GameData.Instance.PanelCharacter.GetComponent<PanelCharacterControl>().Start();
    }

    public void BtnChange()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1f);
        if (!GameData.Instance.CheckActiveItem)
        {
            var player = CreatDataJson.ListDataPlayer[PlayerController.Ins.id];
            // Level gate: a level-5 player can equip gear with LevelEquipment 5 but not 6. A
            // failed check changes and saves nothing.
            if (player.Level >= CreatDataJson.ListDataEquip[Index].LevelEquipment)
            {
                if (GameData.Instance.TypeSlotEquip == "Armor")
                {
                    // Clears every armour's Equiped flag, so once this branch ends the entry at
                    // Index is the only armour marked worn.
                    foreach (var T in CreatDataJson.ListDataEquip)
                    {
                        if (T.Type == "Armor")
                            if (T.Equiped) T.Equiped = false;
                    }

                    // Takes off the old armour's bonus; with nothing worn, the stats are left
                    // alone. Example: Hp 100 with an old AddHp of 20 becomes 80, then 115 after a
                    // new armour with AddHp 35.
                    if (CreatDataJson.ChangeAmor != null)
                    {
                        player.Hp -= CreatDataJson.ChangeAmor.AddHp;
                        player.Damage -= CreatDataJson.ChangeAmor.AddDame;
                    }
                    // ChangeAmor then refers to the list entry itself, so the worn slot and the
                    // entry flagged Equiped are the same object.
                    CreatDataJson.ChangeAmor = CreatDataJson.ListDataEquip[Index];
                    CreatDataJson.ListDataEquip[Index].Equiped = true;
                    CreatDataJson.SaveChangeAmor();

                    // The previous armour's bonus was taken away above, so the player carries the
                    // bonus of the worn armour only.
                    player.Hp += CreatDataJson.ChangeAmor.AddHp;
                    player.Damage += CreatDataJson.ChangeAmor.AddDame;

                    GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonAmors();
                }
                else if (GameData.Instance.TypeSlotEquip == "Weapon")
                {
                    foreach (var T in CreatDataJson.ListDataEquip)
                    {
                        if (T.Type == "Weapon")
                            if (T.Equiped) T.Equiped = false;
                    }

                    // Same subtract-then-add swap as the armour branch, with ChangeSword as the
                    // worn slot.
                    if (CreatDataJson.ChangeSword != null)
                    {
                        player.Hp -= CreatDataJson.ChangeSword.AddHp;
                        player.Damage -= CreatDataJson.ChangeSword.AddDame;
                    }
                    CreatDataJson.ChangeSword = CreatDataJson.ListDataEquip[Index];
                    CreatDataJson.ListDataEquip[Index].Equiped = true;
                    CreatDataJson.SaveChangeSword();
                    // Runs once ChangeSword holds the new weapon and has been saved.
                    GameData.Instance.ChangeSword();

                    player.Hp += CreatDataJson.ChangeSword.AddHp;
                    player.Damage += CreatDataJson.ChangeSword.AddDame;

                    GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonWeapons();
                }
                else if (GameData.Instance.TypeSlotEquip == "Artifact")
                {
                    foreach (var T in CreatDataJson.ListDataEquip)
                    {
                        if (T.Type == "Artifact")
                            if (T.Equiped) T.Equiped = false;
                    }

                    // Same swap for artifacts, through ChangeArtifact.
                    if (CreatDataJson.ChangeArtifact != null)
                    {
                        player.Hp -= CreatDataJson.ChangeArtifact.AddHp;
                        player.Damage -= CreatDataJson.ChangeArtifact.AddDame;
                    }
                    CreatDataJson.ChangeArtifact = CreatDataJson.ListDataEquip[Index];
                    CreatDataJson.ListDataEquip[Index].Equiped = true;
                    CreatDataJson.SaveChangeArtifact();

                    player.Hp += CreatDataJson.ChangeArtifact.AddHp;
                    player.Damage += CreatDataJson.ChangeArtifact.AddDame;

                    GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonArtifacts();
                }
                else if (GameData.Instance.TypeSlotEquip == "spell")
                {
                    // Spells are not equipped here; the picker leaves that to ButtonSlot1 or
                    // ButtonSlot2. The saves below still run, with nothing changed.
                    PanelChooseSlot.SetActive(true);
                }

                // For every category that passed the level check, saves the player stats,
                // refreshes the character panel and saves the Equiped flags.
                CreatDataJson.SaveSetDataPlayer();
                GameData.Instance.PanelCharacter.GetComponent<PanelCharacterControl>().Start();
                CreatDataJson.SaveSetDataEquip();
            }
            else
            {
                NotEnoughLevel.SetActive(true);
            }
        }
        else
        {
            // For an entry of ListDataItems, this button uses it up: its AddCoin goes to coins,
            // the entry is removed, and ButtonItem rebuilds the item tab.
            var items = CreatDataJson.ListDataItems[Index];
            CreatDataJson.SaveDataInfo.Coin += items.AddCoin;
            CreatDataJson.SaveSetDataInfo();
            GameData.Instance.OnCoinChanged?.Invoke(float.Parse(CreatDataJson.SaveDataInfo.Coin.ToString()));
            CreatDataJson.ListDataItems.RemoveAt(Index);
            CreatDataJson.SaveSetDataItems();
            GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonItem();
        }
    }

    public void ButtonSlot1()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1f);
        PanelChooseSlot.SetActive(false);

        // Frees slot 1. Every spell recorded there loses Equiped but keeps SlotEquip 1 until it is
        // reassigned.
        foreach (var t in CreatDataJson.ListDataEquip)
        {
            if (t.Type == "spell" && t.SlotEquip == 1)
            {
                t.Equiped = false;
            }
        }

        // A spell moved here from slot 2 leaves that slot.
        if (CreatDataJson.ListDataEquip[Index].Equiped && CreatDataJson.ListDataEquip[Index].SlotEquip == 2)
        {
            CreatDataJson.ChangeSpell2 = null;
            CreatDataJson.SaveChangeSpell2();
        }
        // The check above still sees the chosen spell's old flags, because the loop only touched
        // spells in slot 1. The chosen spell then becomes slot 1's entry, with Equiped set and
        // SlotEquip 1.
        CreatDataJson.ChangeSpell1 = CreatDataJson.ListDataEquip[Index];
        CreatDataJson.ListDataEquip[Index].Equiped = true;
        CreatDataJson.ListDataEquip[Index].SlotEquip = 1;
        // The equipment list and the slot are saved before the spell tab and the character panel
        // are rebuilt from them.
        CreatDataJson.SaveSetDataEquip();
        CreatDataJson.SaveChangeSpell1();
        GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonSpells();
        GameData.Instance.PanelCharacter.GetComponent<PanelCharacterControl>().Start();
    }


    public void ButtonSlot2()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1f);
        PanelChooseSlot.SetActive(false);

        // Mirror of ButtonSlot1: frees slot 2, clears ChangeSpell1 if the chosen spell sat in slot
        // 1, then puts it in slot 2.
        foreach (var t in CreatDataJson.ListDataEquip)
        {
            if (t.Type == "spell" && t.SlotEquip == 2)
            {
                t.Equiped = false;
            }
        }

        if (CreatDataJson.ListDataEquip[Index].Equiped && CreatDataJson.ListDataEquip[Index].SlotEquip == 1)
        {
            CreatDataJson.ChangeSpell1 = null;
            CreatDataJson.SaveChangeSpell1();
        }
        CreatDataJson.ChangeSpell2 = CreatDataJson.ListDataEquip[Index];
        CreatDataJson.ListDataEquip[Index].Equiped = true;
        CreatDataJson.ListDataEquip[Index].SlotEquip = 2;
        CreatDataJson.SaveSetDataEquip();
        CreatDataJson.SaveChangeSpell2();
        GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonSpells();
        GameData.Instance.PanelCharacter.GetComponent<PanelCharacterControl>().Start();
    }

    /// <summary>
    /// Works on the whole category named by TypeSlotEquip, not on the entry at Index.
    /// </summary>
    public void BtnUnEquip()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out, 1f);
        var player = CreatDataJson.ListDataPlayer[PlayerController.Ins.id];
        if (GameData.Instance.TypeSlotEquip == "Armor")
        {
            foreach (var t in CreatDataJson.ListDataEquip)
            {
                if (t.Type == "Armor")
                    if (t.Equiped) t.Equiped = false;
            }

            // The tab is rebuilt before the stats change, from Equiped flags that are already
            // cleared. The bonus is then read from ChangeAmor, so an armour must be worn when this
            // runs.
            GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonAmors();
            player.Hp -= CreatDataJson.ChangeAmor.AddHp;
            player.Damage -= CreatDataJson.ChangeAmor.AddDame;

            CreatDataJson.ChangeAmor = null;
            CreatDataJson.SaveChangeAmor();
        }
        else if (GameData.Instance.TypeSlotEquip == "Weapon")
        {
            foreach (var T in CreatDataJson.ListDataEquip)
            {
                if (T.Type == "Weapon")
                    if (T.Equiped) T.Equiped = false;
            }

            GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonWeapons();
            // Same steps for the weapon: the bonus is read from ChangeSword, and GameData's
            // ChangeSword is called after the slot is saved.
            player.Hp -= CreatDataJson.ChangeSword.AddHp;
            player.Damage -= CreatDataJson.ChangeSword.AddDame;

            CreatDataJson.ChangeSword = null;
            CreatDataJson.SaveChangeSword();
            GameData.Instance.ChangeSword();
        }
        else if (GameData.Instance.TypeSlotEquip == "Artifact")
        {
            foreach (var T in CreatDataJson.ListDataEquip)
            {
                if (T.Type == "Artifact")
                    if (T.Equiped) T.Equiped = false;
            }

            GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonArtifacts();
            // The artifact bonus is read from ChangeArtifact before the slot is cleared.
            player.Hp -= CreatDataJson.ChangeArtifact.AddHp;
            player.Damage -= CreatDataJson.ChangeArtifact.AddDame;

            CreatDataJson.ChangeArtifact = null;
            CreatDataJson.SaveChangeArtifact();
        }
        else if (GameData.Instance.TypeSlotEquip == "spell")
        {
            // Every spell is reset, not just the opened one. Both worn slots are cleared for
            // whichever spells are equipped, and all spells go back to SlotEquip 0.
            foreach (var T in CreatDataJson.ListDataEquip)
            {
                if (T.Type == "spell")
                {
                    if (T.Equiped)
                    {
                        if (T.SlotEquip == 1)
                        {
                            CreatDataJson.ChangeSpell1 = null;
                            CreatDataJson.SaveChangeSpell1();
                        }
                        else if (T.SlotEquip == 2)
                        {
                            CreatDataJson.ChangeSpell2 = null;
                            CreatDataJson.SaveChangeSpell2();
                        }
                    }

                    T.SlotEquip = 0;
                    T.Equiped = false;
                }
            }

            GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ButtonSpells();
        }

        // Saves the player and the equipment for every category, then refreshes the character
        // panel.
        CreatDataJson.SaveSetDataPlayer();
        CreatDataJson.SaveSetDataEquip();
        GameData.Instance.PanelCharacter.GetComponent<PanelCharacterControl>().Start();
    }
}
