/*
 * Switches its Animator on when the player is within 8 units and off again once the player is
 * farther than 8 units.
 */
using UnityEngine;

public class EBoss2EvilTree : EnemyBasic
{
    public override void OnEnable()
    {
        base.OnEnable();
    }
    public override void Update()
    {
        var distance = Vector3.Distance(transform.position, PlayerTrans.position);
        // At exactly 8 units neither branch runs, so the current state holds.
        if (distance < 8 && !active)
        {
            active = true;
            GetComponent<Animator>().enabled = true;
        }
        else if(active && distance > 8)
        {
            active = false;
            GetComponent<Animator>().enabled = false;
        }
    }
}
