/*
 * Builds the scrolling inventory list under Content from CreatDataJson's equipment or item list,
 * filtered by category. Each tab button resets the selection flag and sets
 * GameData.Instance.CheckActiveItem. A Check method then returns the old rows to the GameData
 * pool, spawns a pooled row for each matching entry, and highlights the tab. Rows carry their list
 * index, and the marker ImageSelect is moved onto one row, whose details are loaded. The category
 * methods also set GameData.Instance.TypeSlotEquip, which PanelEquipInfoControl reads when it acts
 * on a row.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelInventoryControl : MonoBehaviour
{
    public GameObject ScrollView;
    public GameObject EquipPrefaps;
    public GameObject ItemsPrefaps;

    public Transform BtnWeapons;
    public Transform BtnAmors;
    public Transform BtnArtifacts;
    public Transform BtnSpells;
    public Transform BtnItem;
    public Transform ImageSelect;
    public Transform Content;
    /// <summary>
    /// False until the first row of a rebuild is loaded. Each Button method resets it so that the
    /// new list gets a selection.
    /// </summary>
    bool _firstItem;

    
    public void BtnBack()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out, 1f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows all equipment types together. No tab button is highlighted; the opened row sets
    /// TypeSlotEquip to its own type.
    /// </summary>
    public void ButtonEquipment()
    {
        _firstItem = false;
        GameData.Instance.CheckActiveItem = false;
        CheckInventory();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1f);
    }

    /// <summary>
    /// Tab handlers rebuild first and play the sound afterwards. Every handler except ButtonItem
    /// leaves CheckActiveItem false.
    /// </summary>
    public void ButtonWeapons()
    {
        _firstItem = false;
        GameData.Instance.CheckActiveItem = false;
        CheckInventorySword();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1f);
    }

    public void ButtonAmors()
    {
        _firstItem = false;
        GameData.Instance.CheckActiveItem = false;
        CheckInventoryAmor();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1f);
    }

    public void ButtonArtifacts()
    {
        _firstItem = false;
        GameData.Instance.CheckActiveItem = false;
        CheckInventoryArtifact();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1f);
    }

    public void ButtonSpells()
    {
        _firstItem = false;
        GameData.Instance.CheckActiveItem = false;
        CheckInventorySpell();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1f);
    }

    public void ButtonItem()
    {
        _firstItem = false;
        // Set before CheckInventory, which reads it to choose the item list.
        GameData.Instance.CheckActiveItem = true;
        CheckInventory();
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1f);
    }

    public void CheckInventory()
    {
        // The count is taken once because it shrinks as rows leave, and GetChild(0) then always
        // returns the current first row. Moving each row to this transform takes it out of Content
        // before it goes back to the pool.
        var countChild = Content.childCount;
        for (var i = 0; i < countChild; i++)
        {
            var child = Content.GetChild(0);
            child.SetParent(transform);
            GameData.Instance.prefaps.Despawn(child);
        }

        // empty stays true only when nothing was loaded.
        var empty = true;
        // Equipment mode loads every entry of all types and highlights no tab; item mode loads
        // ListDataItems and highlights BtnItem.
        if (!GameData.Instance.CheckActiveItem)
        {
            for (var i = 0; i < CreatDataJson.ListDataEquip.Count; i++)
            {
                LoadEquipment(i);
                if (empty)
                    empty = false;
            }
        }
        else
        {
            for (var i = 0; i < CreatDataJson.ListDataItems.Count; i++)
            {
                if (empty)
                    empty = false;
                LoadItems(i);
            }

            SetColorButton(BtnItem);
        }

        // When no rows were loaded, the info panel is hidden through GameData.
        if (empty)
            GameData.Instance.HidePanelEquipInfo();
    }

    public void CheckInventoryAmor()
    {
        // Sets the category that PanelEquipInfoControl reads, and forces equipment mode before the
        // rebuild.
        GameData.Instance.TypeSlotEquip = "Armor";
        GameData.Instance.CheckActiveItem = false;
        var countChild = Content.childCount;
        for (var i = 0; i < countChild; i++)
        {
            var child = Content.GetChild(0);
            child.SetParent(transform);
            GameData.Instance.prefaps.Despawn(child);
        }

        if (!GameData.Instance.CheckActiveItem)
        {
            var empty = true;
            for (var i = 0; i < CreatDataJson.ListDataEquip.Count; i++)
            {
                // Rows keep their index in the full ListDataEquip. With the list [Weapon, Armor],
                // the armour row gets Index 1, not 0.
                if (CreatDataJson.ListDataEquip[i].Type == "Armor")
                {
                    if (empty)
                        empty = false;
                    LoadEquipment(i);
                }
            }

            if (empty)
                GameData.Instance.HidePanelEquipInfo();

            SetColorButton(BtnAmors);
        }
    }

    public void CheckInventorySword()
    {
        // Same rebuild as CheckInventoryAmor, filtered to Weapon and highlighting BtnWeapons.
        GameData.Instance.TypeSlotEquip = "Weapon";
        GameData.Instance.CheckActiveItem = false;
        var countChild = Content.childCount;
        for (var i = 0; i < countChild; i++)
        {
            var child = Content.GetChild(0);
            child.SetParent(transform);
            GameData.Instance.prefaps.Despawn(child);
        }

        if (!GameData.Instance.CheckActiveItem)
        {
            var empty = true;
            for (var i = 0; i < CreatDataJson.ListDataEquip.Count; i++)
            {
                if (CreatDataJson.ListDataEquip[i].Type == "Weapon")
                {
                    if (empty)
                        empty = false;
                    LoadEquipment(i);
                }
            }

            if (empty)
                GameData.Instance.HidePanelEquipInfo();

            SetColorButton(BtnWeapons);
        }
    }

    public void CheckInventoryArtifact()
    {
        // Same rebuild, filtered to Artifact and highlighting BtnArtifacts.
        GameData.Instance.TypeSlotEquip = "Artifact";
        GameData.Instance.CheckActiveItem = false;
        var countChild = Content.childCount;
        for (var i = 0; i < countChild; i++)
        {
            var child = Content.GetChild(0);
            child.SetParent(transform);
            GameData.Instance.prefaps.Despawn(child);
        }

        if (!GameData.Instance.CheckActiveItem)
        {
            var empty = true;
            for (var i = 0; i < CreatDataJson.ListDataEquip.Count; i++)
            {
                if (CreatDataJson.ListDataEquip[i].Type == "Artifact")
                {
                    if (empty)
                        empty = false;
                    LoadEquipment(i);
                }
            }

            if (empty)
                GameData.Instance.HidePanelEquipInfo();

            SetColorButton(BtnArtifacts);
        }
    }

    public void CheckInventorySpell()
    {
        // Spell is written in lower case, matching the Type string compared in
        // PanelEquipInfoControl.
        GameData.Instance.TypeSlotEquip = "spell";
        GameData.Instance.CheckActiveItem = false;
        var countChild = Content.childCount;
        for (var i = 0; i < countChild; i++)
        {
            var child = Content.GetChild(0);
            child.SetParent(transform);
            GameData.Instance.prefaps.Despawn(child);
        }

        if (!GameData.Instance.CheckActiveItem)
        {
            var empty = true;
            for (var i = 0; i < CreatDataJson.ListDataEquip.Count; i++)
            {
                if (CreatDataJson.ListDataEquip[i].Type == "spell")
                {
                    if (empty)
                        empty = false;
                    LoadEquipment(i);
                }
            }

            if (empty)
                GameData.Instance.HidePanelEquipInfo();

            SetColorButton(BtnSpells);
        }
    }

    void LoadEquipment(int i)
    {
        // Rows come from the GameData pool and are parented to Content in list order.
        var obj = GameData.Instance.prefaps.Spawn(EquipPrefaps);
        obj.SetParent(Content);
        var prefapsequip = obj.GetComponent<PrefapsEquip>();

        // Index is the position in ListDataEquip, not in the filtered list.
        prefapsequip.Index = i;
        // Fields are copied one by one onto the row's own Eqm object.
        Equipments eqm = prefapsequip.Eqm;

        eqm.Id = CreatDataJson.ListDataEquip[i].Id;
        eqm.Type = CreatDataJson.ListDataEquip[i].Type;
        eqm.Rate = CreatDataJson.ListDataEquip[i].Rate;
        eqm.ItemName = CreatDataJson.ListDataEquip[i].ItemName;
        eqm.Class = CreatDataJson.ListDataEquip[i].Class;
        eqm.LevelEquipment = CreatDataJson.ListDataEquip[i].LevelEquipment;

        eqm.AddHp = CreatDataJson.ListDataEquip[i].AddHp;
        eqm.AddDame = CreatDataJson.ListDataEquip[i].AddDame;
        eqm.AddAttackSpeed = CreatDataJson.ListDataEquip[i].AddAttackSpeed;
        eqm.AddMoveSpeed = CreatDataJson.ListDataEquip[i].AddMoveSpeed;
        eqm.BuyCost = CreatDataJson.ListDataEquip[i].BuyCost;
        eqm.SellCost = CreatDataJson.ListDataEquip[i].SellCost;
        eqm.Equiped = CreatDataJson.ListDataEquip[i].Equiped;
        prefapsequip.ImageEquiped.SetActive(CreatDataJson.ListDataEquip[i].Equiped);
        // The sprite array is chosen by Type and indexed by Id, so every Id must lie within the
        // array for its type. A Type outside the four leaves the sprite unchanged.
        if (CreatDataJson.ListDataEquip[i].Type == "Armor")
        {
            prefapsequip.Images.sprite = GameData.Instance.SpriteEam[CreatDataJson.ListDataEquip[i].Id];
        }

        if (CreatDataJson.ListDataEquip[i].Type == "Artifact")
        {
            prefapsequip.Images.sprite = GameData.Instance.SpriteEat[CreatDataJson.ListDataEquip[i].Id];
        }

        if (CreatDataJson.ListDataEquip[i].Type == "Weapon")
        {
            prefapsequip.Images.sprite = GameData.Instance.SpriteEs[CreatDataJson.ListDataEquip[i].Id];
        }

        if (CreatDataJson.ListDataEquip[i].Type == "spell")
        {
            prefapsequip.Images.sprite = GameData.Instance.SpriteEsp[CreatDataJson.ListDataEquip[i].Id];
        }

        // The first row always takes ImageSelect, and any later equipped row takes it over,
        // calling LoadDataEquip again. Example: rows A, B (equipped) and C end with B selected;
        // with nothing equipped, A stays selected.
        if (CreatDataJson.ListDataEquip[i].Equiped || !_firstItem)
        {
            ImageSelect.SetParent(obj);
            ImageSelect.localPosition = Vector3.zero;
            prefapsequip.LoadDataEquip();
            _firstItem = true;
        }
    }

    void LoadItems(int i)
    {
        var obj = GameData.Instance.prefaps.Spawn(ItemsPrefaps);
        obj.SetParent(Content);
        var prefapsitem = obj.GetComponent<PrefapsItem>();
        prefapsitem.Index = i;
        var item = prefapsitem.Item;
        item.Id = CreatDataJson.ListDataItems[i].Id;
        item.ItemName = CreatDataJson.ListDataItems[i].ItemName;
        item.AddStamina = CreatDataJson.ListDataItems[i].AddStamina;
        item.AddCoin = CreatDataJson.ListDataItems[i].AddCoin;
        item.BuyCost = CreatDataJson.ListDataItems[i].BuyCost;
        item.SellCost = CreatDataJson.ListDataItems[i].SellCost;
        prefapsitem.Images.sprite = GameData.Instance.SpriteItem[CreatDataJson.ListDataItems[i].Id];
        // Items have no worn state, so only the first row is selected and loaded.
        if (!_firstItem)
        {
            ImageSelect.SetParent(obj);
            ImageSelect.localPosition = Vector3.zero;
            prefapsitem.LoadDataItem();
        }

        _firstItem = true;
    }

    /// <summary>
    /// Greys all five tabs, then turns the chosen one white. Setting it last is what makes it stand
    /// out.
    /// </summary>
    void SetColorButton(Transform BtnSelect)
    {
        BtnWeapons.GetComponent<Image>().color = Color.grey;
        BtnAmors.GetComponent<Image>().color = Color.grey;
        BtnArtifacts.GetComponent<Image>().color = Color.grey;
        BtnSpells.GetComponent<Image>().color = Color.grey;
        BtnItem.GetComponent<Image>().color = Color.grey;
        BtnSelect.GetComponent<Image>().color = Color.white;
    }
}
