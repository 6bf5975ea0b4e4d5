/*
 * Represents one equipment entry in the bag; clicking its Button shows the entry's stats in the
 * shared equipment info panel. LoadDataEquip records the slot type and sets which of the sell,
 * unequip and change buttons GameData should enable. It then builds a six-line stat text, moves
 * the inventory's selection image onto this entry, and hides the info panel's level warning and
 * slot chooser before calling ShowPanelEquipInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Text;

public class PrefapsEquip : MonoBehaviour
{
    public int Index;
    public Equipments Eqm;
    public Image Images;
    public GameObject ImageEquiped;
    private string _warrior = "Warrior";
    private string _dualblade = "Dualblade";
    private string _battleMage = "BattleMage";
    private string _all = "All";

    private void Start ()
    {
        transform.GetComponent<Button>().onClick.AddListener(LoadDataEquip);
    }

    //Button chọn item trên panel bag
    public void LoadDataEquip ()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_change_Equipment);
        GameData.Instance.TypeSlotEquip = Eqm.Type;

        // Sell is offered in both cases; an equipped piece offers unequip, an unequipped one
        // offers change.
        if (Eqm.Equiped == true)
        {
            
            GameData.Instance.ActiveBtnSell = true;
            GameData.Instance.ActiveBtnUnEquip = true;
            GameData.Instance.ActiveBtnChange = false;
        }
        else
        {            
            GameData.Instance.ActiveBtnSell = true;
            GameData.Instance.ActiveBtnUnEquip = false;
            GameData.Instance.ActiveBtnChange = true;
        }

        StringBuilder text = new StringBuilder();
        text.Append("Rank: " + Eqm.Rate + "\n");
        text.Append("Level: " + Eqm.LevelEquipment + "\n");
        text.Append("AddHp: " + Eqm.AddHp + "\n");
        text.Append("AddDame: " + Eqm.AddDame + "\n");
        text.Append("BuyCost: " + Eqm.BuyCost + "\n");
        text.Append("SellCost: " + Eqm.SellCost);
        
        string strClass;
        // Same class labels as the shop: 1 Warrior, 2 Dualblade, 3 BattleMage, any other value
        // All.
        if (Eqm.Class == 1)
        {
            strClass = _warrior;
        }
        else if (Eqm.Class == 2)
        {
            strClass = _dualblade;
        }
        else if (Eqm.Class == 3)
        {
            strClass = _battleMage;
        }
        else
        {
            strClass = _all;
        }
        
        var imgSelect = GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ImageSelect;
        // Parenting the selection image to this entry at local zero places the marker on the
        // clicked entry.
        imgSelect.SetParent(transform);
        imgSelect.localPosition = Vector3.zero;
        GameData.Instance.PanelEquipInfo.GetComponent<PanelEquipInfoControl>().NotEnoughLevel.SetActive(false);
        GameData.Instance.PanelEquipInfo.GetComponent<PanelEquipInfoControl>().PanelChooseSlot.SetActive(false);

        GameData.Instance.ShowPanelEquipInfo(Index, Images.sprite, Eqm.ItemName, strClass, text.ToString());
    }

}
