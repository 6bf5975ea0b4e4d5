/*
 * Makes an object that breaks on the ground, hurts the player on contact, or breaks when damaged.
 * Each outcome spawns an effect and despawns the object through GameData's effects, and a flag
 * lets only the first of them happen per activation.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class TriggerGround : ItemBase
{
    private bool check;
    public float Dame;
    void OnEnable()
    {
        // Reset on each enable so that a pooled instance can trigger again after reuse.
        check = false;
    }
    public void OnTriggerEnter2D(Collider2D other)
    {
     
        if (other.CompareTag(TagAndPrefaps.GroundTag) && !check)
        {
           
            check = true;
            GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.Davo, transform.position,transform.rotation);
            GameData.Instance.effects.Despawn(transform);
        } 
        else if (other.CompareTag(TagAndPrefaps.PlayerTag)&& !check)
        {
            check = true;
            // The damage is passed negated, as in TruMauPlayer.
            other.GetComponent<PlayerController>().XuLyMauPlayer(-Dame);
            GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.Davo, transform.position, transform.rotation);
            GameData.Instance.effects.Despawn(transform);
        }

    }
    public override void XuLyHp(float Dame)
    {

        if (check)
        {
            return;
        }
        check = true;

        base.XuLyHp(Dame);
        GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.Da_no, transform.position, transform.rotation);
        GameData.Instance.effects.Despawn(transform);
    }
}
