/*
 * Turns an equipment pickup into a saved inventory entry when the player touches it: the item is
 * copied into CreatDataJson.ListDataEquip, the list is saved, and the pickup goes back to the
 * equipment pool.
 */
using UnityEngine;

public class EquipController : MonoBehaviour
{
    public Equipments Infomations;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // A new object is filled field by field, so the saved entry is not the pickup's own
            // Infomations instance; any field not listed here keeps its default.
            Equipments item = new Equipments();
            item.Id = Infomations.Id;
            item.Type = Infomations.Type;
            item.ItemName = Infomations.ItemName;
            item.Class = Infomations.Class;
            item.LevelEquipment = Infomations.LevelEquipment;

            item.AddHp = Infomations.AddHp;
            item.AddDame = Infomations.AddDame;
            item.AddAttackSpeed = Infomations.AddAttackSpeed;
            item.AddMoveSpeed = Infomations.AddMoveSpeed;
            item.BuyCost = Infomations.BuyCost;
            item.SellCost = Infomations.SellCost;
            CreatDataJson.ListDataEquip.Add(item);
            CreatDataJson.SaveSetDataEquip();
            GameData.Instance.equipment.Despawn(transform);
        }
    }
}
