/*
 * Breakable vase: each hit lowers healthy, which starts at maxHealthy. The hit that takes it to
 * zero or below plays a sound and an effect and starts DropItem. DropItem spawns loot after 0.03 s
 * and returns the vase to the object pool 0.1 s later. healthy is refilled on each enable, so a
 * pooled vase comes back whole.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ob1Controller : ItemBase
{
    private float healthy;
    public int maxHealthy = 10;
    public GameObject Effects;
    private void OnEnable()
    {
        healthy = maxHealthy;
    }

    public override void XuLyHp(float _Dame)
    {
        // A vase already broken ignores hits during the 0.13 s before despawn, so it breaks and
        // drops loot once.
        if (healthy <= 0)
        {
            return;
        }
        base.XuLyHp(_Dame);
        healthy -= _Dame;
        if (healthy <= 0)
        {
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.obj_Oldvase_broken1_sfx);
            GameData.Instance.effects.Spawn(Effects,transform.position + Vector3.up * 0.5f, transform.rotation);
            StartCoroutine(DropItem());
        }
    }

    public void EventDea()
    {
        GameData.Instance.objects.Despawn(transform);
        
    }

    IEnumerator DropItem()
    {
        yield return new WaitForSeconds(0.03f);
        OjectDropItem();
        yield return new WaitForSeconds(0.1f);
        GameData.Instance.objects.Despawn(transform);
    }
    public void OjectDropItem()
    {
        // dropRoll runs from 0 to 99, so the test passes on 51 of the 100 values, about a 51%
        // chance of any loot.
        int dropRoll = Random.Range(0, 100);
        if (dropRoll <= 50)
        {
            // A kindRoll from 0 to 40 (41 of 50 values) gives a burst of I11 items. A kindRoll
            // from 41 to 49 gives a single I3.
            int kindRoll = Random.Range(0, 50);
            if (kindRoll <= 40)
            {
                // count runs from 0 to 9, so this branch can drop nothing at all.
                int count = Random.Range(0, 10);
                for (int i = 0; i < count; i++)
                {
                    var item = GameData.Instance.items.Spawn(TagAndPrefaps.Ins._items.I11);
                    // Loot appears one unit above the vase at z -2 and is thrown upward with a
                    // small random sideways push.
                    item.transform.position = new Vector3(transform.position.x, transform.position.y + 1, -2);
                    item.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-1.5f, 1.5f), Random.Range(4f, 6f));
                }
                
            }
            else
            {
                var item = GameData.Instance.items.Spawn(TagAndPrefaps.Ins._items.I3);
                item.transform.position = new Vector3(transform.position.x, transform.position.y + 1, -2);
                item.GetComponent<Rigidbody2D>().velocity = new Vector2(0, Random.Range(4f, 6f));
            }
        }
    }
}
