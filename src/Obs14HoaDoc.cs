using UnityEngine;

/// <summary>
/// An obstacle that spawns its effect and despawns itself on player contact. It skips the base
/// call, so it deals no damage.
/// </summary>
public class Obs14HoaDoc : ObsController
{
    public override void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.Obs14_effect, transform.position, transform.rotation);

            GameData.Instance.obstacles.Despawn(transform);
        }
    }
}
