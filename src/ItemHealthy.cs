/*
 * Health pickup: adds one to the saved health item count, calls GameData.SetBtnHealing and
 * despawns.
 */
using UnityEngine;

public class ItemHealthy : ItemControll {

    public override void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            CreatDataJson.SaveDataInfo.SlgItemHealth += 1;
            CreatDataJson.SaveSetDataInfo();

            GameData.Instance.SetBtnHealing();
            GameData.Instance.items.Despawn(transform);
        }
    }
}
