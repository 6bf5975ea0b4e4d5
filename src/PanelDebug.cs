/*
 * Debug actions change the game's shared state directly: they copy the Infomations of prefab
 * components into the static lists in CreatDataJson, edit fields on CreatDataJson.SaveDataInfo,
 * ListDataPlayer, PlayerController.Ins or GameData.Instance, and most then call the matching
 * CreatDataJson SaveSet method. Every method is public, parameterless and void, so each one can be
 * assigned to a Unity Button's OnClick in the Inspector. The singletons TagAndPrefaps.Ins,
 * PlayerController.Ins and GameData.Instance must already be set when a method runs, or it throws
 * before anything is saved.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds no state of its own. Each method reads or writes shared objects, so the order in which the
/// buttons are pressed matters.
/// </summary>
public class PanelDebug : MonoBehaviour
{
    /// <summary>
    /// Appends 36 entries to ListDataEquip and then saves once. The list is never cleared, so
    /// pressing the button twice stores 72 entries on top of what was already there.
    /// </summary>
    public void BtnTestEquip()
    {
        // Each pair of lines takes the prefab referenced by TagAndPrefaps.Ins._equipment, reads
        // its EquipController's Infomations, and adds that to the end of the list. A prefab
        // without an EquipController makes GetComponent return null, and the Infomations read then
        // fails.
        Equipments newEquipment1 = TagAndPrefaps.Ins._equipment.Eam1.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment1);
        Equipments newEquipment2 = TagAndPrefaps.Ins._equipment.Eam2.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment2);
        Equipments newEquipment3 = TagAndPrefaps.Ins._equipment.Eam3.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment3);
        Equipments newEquipment4 = TagAndPrefaps.Ins._equipment.Eam4.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment4);
        Equipments newEquipment5 = TagAndPrefaps.Ins._equipment.Eat1.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment5);
        Equipments newEquipment6 = TagAndPrefaps.Ins._equipment.Eat2.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment6);
        Equipments newEquipment7 = TagAndPrefaps.Ins._equipment.Eat3.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment7);
        Equipments newEquipment8 = TagAndPrefaps.Ins._equipment.Eat4.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment8);
        Equipments newEquipment9 = TagAndPrefaps.Ins._equipment.Eat5.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment9);

        // Eam1 to Eam3 are read a second time here, so each press adds those three prefabs'
        // Infomations to the list twice. The running total at this point is 4 + 5 + 3 = 12
        // entries.
        Equipments newEquipment10 = TagAndPrefaps.Ins._equipment.Eam1.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment10);
        Equipments newEquipment11 = TagAndPrefaps.Ins._equipment.Eam2.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment11);
        Equipments newEquipment12 = TagAndPrefaps.Ins._equipment.Eam3.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment12);

        // Es1 to Es13 add thirteen more entries, bringing the total to 25.
        Equipments newEquipment13 = TagAndPrefaps.Ins._equipment.Es1.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment13);
        Equipments newEquipment14 = TagAndPrefaps.Ins._equipment.Es2.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment14);
        Equipments newEquipment15 = TagAndPrefaps.Ins._equipment.Es3.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment15);
        Equipments newEquipment16 = TagAndPrefaps.Ins._equipment.Es4.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment16);
        Equipments newEquipment17 = TagAndPrefaps.Ins._equipment.Es5.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment17);
        Equipments newEquipment18 = TagAndPrefaps.Ins._equipment.Es6.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment18);
        Equipments newEquipment19 = TagAndPrefaps.Ins._equipment.Es7.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment19);
        Equipments newEquipment20 = TagAndPrefaps.Ins._equipment.Es8.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment20);
        Equipments newEquipment21 = TagAndPrefaps.Ins._equipment.Es9.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment21);
        Equipments newEquipment22 = TagAndPrefaps.Ins._equipment.Es10.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment22);
        Equipments newEquipment23 = TagAndPrefaps.Ins._equipment.Es11.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment23);
        Equipments newEquipment24 = TagAndPrefaps.Ins._equipment.Es12.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment24);
        Equipments newEquipment25 = TagAndPrefaps.Ins._equipment.Es13.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment25);


        // The eleven spell prefabs are added in order from spell1 to spell11, bringing the total
        // to 36.
        Equipments newEquipment26 = TagAndPrefaps.Ins._equipment.spell1_fireball.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment26);
        Equipments newEquipment27 = TagAndPrefaps.Ins._equipment.spell2_iceshard.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment27);
        Equipments newEquipment28 = TagAndPrefaps.Ins._equipment.spell3_healing.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment28);
        Equipments newEquipment29 = TagAndPrefaps.Ins._equipment.spell4_fireballadv.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment29);
        Equipments newEquipment30 = TagAndPrefaps.Ins._equipment.spell5_iceshardadv.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment30);
        Equipments newEquipment31 = TagAndPrefaps.Ins._equipment.spell6_manashield.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment31);
        Equipments newEquipment32 = TagAndPrefaps.Ins._equipment.spell7_lighting.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment32);
        Equipments newEquipment33 = TagAndPrefaps.Ins._equipment.spell8_slow.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment33);
        Equipments newEquipment34 = TagAndPrefaps.Ins._equipment.spell9_hex.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment34);
        Equipments newEquipment35 = TagAndPrefaps.Ins._equipment.spell10_lightingbolt.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment35);
        Equipments newEquipment36 = TagAndPrefaps.Ins._equipment.spell11_drbreath.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment36);

        // Saving is done once, after all the additions, so everything in the list at this moment
        // is persisted together.
        CreatDataJson.SaveSetDataEquip();
    }

    /// <summary>
    /// Adds three item entries, from bag, superbag and tres, to ListDataItems and persists them.
    /// Like the equipment button, it only appends, so repeated presses add duplicates.
    /// </summary>
    public void BtnTestItem()
    {
        Items newItem1 = TagAndPrefaps.Ins._items.bag.GetComponent<ItemControll>().Infomations;
        CreatDataJson.ListDataItems.Add(newItem1);
        Items newItem2 = TagAndPrefaps.Ins._items.superbag.GetComponent<ItemControll>().Infomations;
        CreatDataJson.ListDataItems.Add(newItem2);
        Items newItem3 = TagAndPrefaps.Ins._items.tres.GetComponent<ItemControll>().Infomations;
        CreatDataJson.ListDataItems.Add(newItem3);

        // Saves the whole items list, including anything that was in it before this call.
        CreatDataJson.SaveSetDataItems();
    }

    /// <summary>
    /// Flips PlayerController.Ins.BatTu, so two presses return it to its starting value. No save
    /// method is called, so the value lives only on the PlayerController instance.
    /// </summary>
    public void BtnTestBatTu()
    {
        PlayerController.Ins.BatTu = !PlayerController.Ins.BatTu;
    }

    /// <summary>
    /// Adds only the eleven spells and saves them. They are appended in the order spell2 through
    /// spell11 and then spell1, so their positions in the list differ from the order BtnTestEquip
    /// uses.
    /// </summary>
    public void BtnTestSpell()
    {
        Equipments newEquipment27 = TagAndPrefaps.Ins._equipment.spell2_iceshard.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment27);
        Equipments newEquipment28 = TagAndPrefaps.Ins._equipment.spell3_healing.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment28);
        Equipments newEquipment29 = TagAndPrefaps.Ins._equipment.spell4_fireballadv.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment29);
        Equipments newEquipment30 = TagAndPrefaps.Ins._equipment.spell5_iceshardadv.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment30);
        Equipments newEquipment31 = TagAndPrefaps.Ins._equipment.spell6_manashield.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment31);
        Equipments newEquipment32 = TagAndPrefaps.Ins._equipment.spell7_lighting.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment32);
        Equipments newEquipment33 = TagAndPrefaps.Ins._equipment.spell8_slow.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment33);
        Equipments newEquipment34 = TagAndPrefaps.Ins._equipment.spell9_hex.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment34);
        Equipments newEquipment35 = TagAndPrefaps.Ins._equipment.spell10_lightingbolt.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment35);
        Equipments newEquipment36 = TagAndPrefaps.Ins._equipment.spell11_drbreath.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment36);
        // spell1_fireball is appended last here, while BtnTestEquip appends it first among the
        // spells.
        Equipments newEquipment26 = TagAndPrefaps.Ins._equipment.spell1_fireball.GetComponent<EquipController>().Infomations;
        CreatDataJson.ListDataEquip.Add(newEquipment26);
        
        // Saves the equipment list, including any entries added by earlier presses of either
        // equipment button.
        CreatDataJson.SaveSetDataEquip();
    }

    /// <summary>
    /// Adds coins, persists the change, then tells listeners the new total.
    /// </summary>
    public void BtnTestCongCoin()
    {
        // The inner compound assignment adds 100000 and returns the sum, which is then assigned
        // again. The field therefore grows only once per press; for example, 500 becomes 100500.
        CreatDataJson.SaveDataInfo.Coin = CreatDataJson.SaveDataInfo.Coin += 100000;
        CreatDataJson.SaveSetDataInfo();
        // The null-conditional invoke skips the call when nothing is subscribed. Listeners receive
        // the updated Coin value, not the amount that was added.
        GameData.Instance.OnCoinChanged?.Invoke(CreatDataJson.SaveDataInfo.Coin);
    }

    /// <summary>
    /// Works the same way as the coin button, but for Gem and OnGemChanged.
    /// </summary>
    public void BtnTestCongGem()
    {
        // Adds 1000 once; for example, 20 becomes 1020.
        CreatDataJson.SaveDataInfo.Gem = CreatDataJson.SaveDataInfo.Gem += 1000;
        CreatDataJson.SaveSetDataInfo();
        GameData.Instance.OnGemChanged?.Invoke(CreatDataJson.SaveDataInfo.Gem);
    }
    /// <summary>
    /// Only the CoolDownControll components on BtnSPell1 and BtnSPell2 are changed. Nothing is
    /// saved, so the new Delay value is lost if those objects are recreated.
    /// </summary>
    public void BtnSpamSpell()
    {
        // GetComponent returns null if the button has no CoolDownControll, and the assignment then
        // throws.
        GameData.Instance.BtnSPell1.GetComponent<CoolDownControll>().Delay = 1f;
        GameData.Instance.BtnSPell2.GetComponent<CoolDownControll>().Delay = 1f;
    }

    /// <summary>
    /// Adds shards to the current player's record, saves it, and reopens the character panel.
    /// </summary>
    public void Cong1000Shard()
    {
        // PlayerController.Ins.id is used as a list index, so it must be between 0 and
        // ListDataPlayer.Count - 1, or the indexer throws before the save runs.
        CreatDataJson.ListDataPlayer[PlayerController.Ins.id].SlgShard += 1000;
        CreatDataJson.SaveSetDataPlayer();
        // The panel is hidden and then shown again, in that order, after the save, so it is
        // displayed once more after the shard count has changed.
        GameData.Instance.HidePanelCharacter();
        GameData.Instance.ShowPanelCharacter();
    }

    /// <summary>
    /// Sets MaxLevel to a fixed 100 instead of adding to it, so a stored value above 100 is
    /// lowered. Unlike the coin and gem buttons, this method raises no change event.
    /// </summary>
    public void OpenMaxLevel()
    {
        // The assignment takes effect in the shared data at once; SaveSetDataInfo then persists it
        // together with the rest of SaveDataInfo.
        CreatDataJson.SaveDataInfo.MaxLevel = 100;
        CreatDataJson.SaveSetDataInfo();
    }
}
