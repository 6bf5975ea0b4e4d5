/*
 * Returns this object's transform to the PoolManager pool named "effects" when called.
 */
using UnityEngine;

public class EventDespawn : MonoBehaviour
{
    private void DespawnObj()
    {
        PathologicalGames.PoolManager.Pools["effects"].Despawn(transform);
    }
}
