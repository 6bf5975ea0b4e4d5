/*
 * Spell hitbox that, on each enable, switches its BoxCollider2D on and off every 0.5 seconds,
 * giving three active windows over 2.5 seconds. Each enemy entry deals 20 percent of the player's
 * MagicPower.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpellS8Player : SpellPlayerController
{
    BoxCollider2D box;

    private void Awake()
    {
        box = GetComponent<BoxCollider2D>();
    }

    private void OnEnable()
    {
        // Stopping first makes a re-enable start the sequence over from the beginning.
        StopAllCoroutines();
        StartCoroutine(BoxActive());
    }


    WaitForSeconds tm = new WaitForSeconds(0.5f);
    /// <summary>
    /// Each time the collider comes back on, an enemy still inside can trigger OnTriggerEnter2D
    /// again, so one enemy can be hit up to three times.
    /// </summary>
    IEnumerator BoxActive()
    {
        box.enabled = true;
        yield return tm;
        box.enabled = false;
        yield return tm;
        box.enabled = true;
        yield return tm;
        box.enabled = false;
        yield return tm;
        box.enabled = true;
        yield return tm;
        box.enabled = false;
    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Enemy"))
        {
            collision.GetComponent<ItemBase>().XuLyHp(CreatDataJson.ListDataPlayer[PlayerController.Ins.id].MagicPower*0.2f);
        }
    }
}
