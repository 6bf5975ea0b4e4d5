/*
 * Coin pickup: when it touches the Player it adds one coin, saves the player info and despawns
 * through GameData's items.
 */
using UnityEngine;

public class ItemCoin : ItemControll {


   public override void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            CreatDataJson.SaveDataInfo.Coin += 1;
            CreatDataJson.SaveSetDataInfo();
            GameData.Instance.items.Despawn(transform);
        }
    }



}
