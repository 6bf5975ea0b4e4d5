/*
 * On contact with the Player tag, adds one shard to the player data entry at Id, saves it, and
 * returns this object to the items pool.
 */
using UnityEngine;
using PathologicalGames;

public class ShardController : MonoBehaviour
{
    public int Id;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            CreatDataJson.ListDataPlayer[Id].SlgShard++;
            CreatDataJson.SaveSetDataPlayer();
            GameData.Instance.items.Despawn(transform);
        }
    }
}
