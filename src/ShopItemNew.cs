/*
 * Selectable shop entry. Clicking posts an ItemObject carrying this entry's Index and TypeItem on
 * EventID.ShopItem, and each listening entry turns on Select only if the posted Index matches its
 * own. On enable and on start, the entry with Index 1 is selected as the default.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemNew : MonoBehaviour
{
    public Image Icon;
    public GameObject Select;
    public Button BtnClick;
    public int Index;
    public TypeItems TypeItem;

    private void OnEnable()
    {
        SetIndex();
    }

    void Start()
    {
        SetIndex();
        BtnClick.onClick.AddListener(ClickObj);
        // The listener casts the payload, so anything posted on ShopItem must be an ItemObject or
        // the cast throws.
        EventDispatcher.Instance.RegisterListener(EventID.ShopItem, (param) => { CheckIndex((ItemObject)param); });
    }
    void SetIndex()
    {
        if (Index == 1)
        {
            Select.SetActive(true);
        }
        else
        {
            Select.SetActive(false);
        }
    }

    void CheckIndex(ItemObject io)
    {
        if (io.Index != Index)
        {
            Select.SetActive(false);
        }
        else
        {
            Select.SetActive(true);
        }    
    }
    private void ClickObj()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In, 1f);
        ItemObject io = new ItemObject();
        io.Index = Index;
        io.TypeItem = TypeItem;
        this.PostEvent(EventID.ShopItem, io);
    }
}
/// <summary>
/// Payload posted on ShopItem events.
/// </summary>
public class ItemObject
{
    public TypeItems TypeItem;
    public int Index;
}
