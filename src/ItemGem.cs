/*
 * Gem pickup: when it touches the Player it adds one gem, saves, passes the new total to
 * OnGemChanged listeners and despawns.
 */
using UnityEngine;

public class ItemGem : ItemControll {

    public override void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            CreatDataJson.SaveDataInfo.Gem += 1;
            CreatDataJson.SaveSetDataInfo();

            // The null check skips the call when no listener is attached.
            if (GameData.Instance.OnGemChanged != null)
            {
                GameData.Instance.OnGemChanged(CreatDataJson.SaveDataInfo.Gem);
            }

            GameData.Instance.items.Despawn(transform);
        }
    }
}
