/*
 * Shop tile that raises the static EventBuy with its coin cost and ID when clicked. It shows its
 * lock image when PanelShopControl already lists the ID as bought. It also locks when
 * PanelShopControl reports a purchase of this ID through BuyItemSuccess.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class ShopItem : MonoBehaviour
{
    public int ID;
    public Image ImgItem;
    public GameObject ImgLock;
    public Button BtnBuy;
    public TextMeshProUGUI TxtCost;
    public int CostCoin;

    public static event Action<int, int> EventBuy;

    void Start()
    {
        PanelShopControl.BuyItemSuccess += BuyItemSuccess;
        BtnBuy.onClick.AddListener(BuyItem);
        CheckIdbuy();
    }
    void CheckIdbuy()
    {
        for (int i = 0; i < PanelShopControl.ListIDBuy.ListId.Count; i++)
        {
            if (ID == PanelShopControl.ListIDBuy.ListId[i])
            {
                ImgLock.SetActive(true);
            }
        }
    }

    void BuyItemSuccess(int costCoin, int idItem)
    {
        // Every tile receives the static event, so each one checks that the ID is its own.
        if (this.ID == idItem)
        {
            ImgLock.SetActive(true);
            // Records the ID and saves it, so CheckIdbuy locks the tile on later loads.
            PanelShopControl.ListIDBuy.ListId.Add(this.ID);
            PanelShopControl.SetSaveDataIdBuy();
        }
    }

    void BuyItem()
    {
        EventBuy?.Invoke(CostCoin, ID);
    }

    void OnDestroy()
    {
        // The shop's event is static, so a destroyed tile leaves it here.
        PanelShopControl.BuyItemSuccess -= BuyItemSuccess;
    }
}
