// The hero screen, the inventory and the equipment info panel: what the Unity scene holds beyond the generic
// panels (the ability info panel, the ability, tab and slot buttons, the row prefabs, the level-up and rank-up
// effects, the empty-slot sprites, the not-enough-level notice).
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Kit;
using Object = UnityEngine.Object;

public static partial class Scene
{
    static partial void HeroScene(GameData gd)
    {
        gd.PlaceholderEam = Art<Sprite>("PlaceholderEam");
        gd.PlaceholderEs = Art<Sprite>("PlaceholderEs");
        gd.PlaceholderEat = Art<Sprite>("PlaceholderEat");

        var hero = gd.PanelCharacter.GetComponent<PanelCharacterControl>();
        var abilityInfo = gd.PanelCharacter.Find("_panelAbilitiInfo");
        abilityInfo.gameObject.AddComponent<Image>();
        Buttons(abilityInfo.gameObject.AddComponent<PanelAbilityInfo>(), "BtnBack");
        foreach (Component c in new Component[] { hero.ImgAvatarAbiliti, hero._textNameAbiliti, hero._textDesAbiliti })
            c.transform.SetParent(abilityInfo, false);
        abilityInfo.gameObject.SetActive(false);
        Ability(Button(gd.PanelCharacter, "_btnAbilitiC", null), "AbilitiC", hero.BtnAbilitiC);
        Ability(gd.PanelCharacter.Find("_btnAbilitiB").GetComponent<Button>(), "AbilitiB", hero.BtnAbilitiB);
        Ability(gd.PanelCharacter.Find("_btnAbilitiA").GetComponent<Button>(), "AbilitiA", hero.BtnAbilitiA);
        Ability(gd.PanelCharacter.Find("_btnAbilitiS").GetComponent<Button>(), "AbilitiS", hero.BtnAbilitiS);
        Object.Destroy(hero.FxUiUpLevel);
        Object.Destroy(hero.FxUiUpRank);
        hero.FxUiUpLevel = Prefabs.UiEffect("FxUiUpLevel");
        hero.FxUiUpRank = Prefabs.UiEffect("FxUiUpRank");

        var inventory = gd.PanelInventory.GetComponent<PanelInventoryControl>();
        Object.Destroy(inventory.EquipPrefaps);
        Object.Destroy(inventory.ItemsPrefaps);
        inventory.EquipPrefaps = Prefabs.EquipRow();
        inventory.ItemsPrefaps = Prefabs.ItemRow();
        Bound(inventory.BtnWeapons.gameObject, inventory.ButtonWeapons);
        Bound(inventory.BtnAmors.gameObject, inventory.ButtonAmors);
        Bound(inventory.BtnArtifacts.gameObject, inventory.ButtonArtifacts);
        Bound(inventory.BtnSpells.gameObject, inventory.ButtonSpells);
        Bound(inventory.BtnItem.gameObject, inventory.ButtonItem);
        Buttons(inventory, "ButtonEquipment");

        var equipInfo = gd.PanelEquipInfo.GetComponent<PanelEquipInfoControl>();
        Bound(equipInfo.ButtonChage, equipInfo.BtnChange);
        Bound(equipInfo.ButtonSell, equipInfo.BtnSell);
        Bound(equipInfo.ButtonUnEquip, equipInfo.BtnUnEquip);
        Button(equipInfo.PanelChooseSlot.transform, "ButtonSlot1", equipInfo.ButtonSlot1);
        Button(equipInfo.PanelChooseSlot.transform, "ButtonSlot2", equipInfo.ButtonSlot2);
        equipInfo.PanelChooseSlot.SetActive(false);
        equipInfo.NotEnoughLevel.AddComponent<TextMeshProUGUI>().text = "not enough level!";
        equipInfo.NotEnoughLevel.SetActive(false);
    }

    /// <summary>An ability button with its icon, whose OnClick passes that icon to the handler.</summary>
    static void Ability(Button button, string icon, Action<Image> handler)
    {
        var image = button.GetComponent<Image>();
        if (image == null) image = button.gameObject.AddComponent<Image>();
        image.sprite = Art<Sprite>(icon);
        button.onClick.AddListener(() => handler(image));
    }

    /// <summary>Makes an object of the panel a Button bound to a handler.</summary>
    static void Bound(GameObject go, Action onClick)
    {
        go.AddComponent<Image>();
        go.AddComponent<Button>().onClick.AddListener(() => onClick());
    }
}
