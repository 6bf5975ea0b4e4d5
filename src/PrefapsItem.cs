/*
 * Represents an item entry in the bag; a click shows its details in the shared equipment info
 * panel with sell and change enabled and unequip disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Text;
public class PrefapsItem : MonoBehaviour
{
    public int Index;
    public Items Item;
    public Image Images;
    // Use this for initialization
    void Start()
    {
        transform.GetComponent<Button>().onClick.AddListener(LoadDataItem);
    }

    public void LoadDataItem()
    {
      
        GameData.Instance.ActiveBtnSell = true;
        GameData.Instance.ActiveBtnChange = true;
        GameData.Instance.ActiveBtnUnEquip = false;
       
        StringBuilder text = new StringBuilder();
        text.Append("Name: " + Item.ItemName + "\n");
        // Stamina and coin lines appear only for positive values; e.g. AddCoin 0 leaves out the
        // coin line.
        if (Item.AddStamina > 0) text.Append("AddStamina: " + Item.AddStamina + "\n");       
        if (Item.AddCoin > 0) text.Append("AddCoin: " + Item.AddCoin + "\n");
        text.Append("BuyCost: " + Item.BuyCost + "\n");
        text.Append("SellCost: " + Item.SellCost + "\n");
        text.Append("Descripts: " + Item.Description);
        
        var imgSelect = GameData.Instance.PanelInventory.GetComponent<PanelInventoryControl>().ImageSelect;
        imgSelect.SetParent(transform);
        imgSelect.localPosition = Vector3.zero;

        // An empty class string is passed, and the slot chooser is hidden after the panel is
        // shown, whereas PrefapsEquip hides it before.
        GameData.Instance.ShowPanelEquipInfo(Index, Images.sprite, Item.ItemName, string.Empty, text.ToString());
        GameData.Instance.PanelEquipInfo.GetComponent<PanelEquipInfoControl>().PanelChooseSlot.SetActive(false);
    }
}
