/*
 * A key pickup that, on player contact, plays a sound, sets Woodenkey1 and returns itself to the
 * obstacles pool.
 */
using UnityEngine;

public class Obs11Woodenkey1 : ItemBase
{
    private void OnTriggerEnter2D(Collider2D other)
    {

        if (other.gameObject.CompareTag("Player"))
        {
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.i7_i8_i9_use_sfx);
            GameData.Instance.Woodenkey1 = true;
            GameData.Instance.obstacles.Despawn(transform);
        }
    }
}
