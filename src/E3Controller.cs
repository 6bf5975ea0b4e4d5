/*
 * Switches to the bengingAtk animation on each hit before passing the damage to EnemyBasic, and
 * damages the player on contact unless _isDie is set.
 */
using PathologicalGames;
using UnityEngine;

public class E3Controller : EnemyBasic
{
    
    public string idle, bengingAtk, move, die;
    [SerializeField] private bool _bengingAtk;
    [SerializeField] private bool _isDie;
    public override void XuLyHp(float Dame)
    {
        SkeletonAnimation.AnimationName = bengingAtk;
        base.XuLyHp(Dame);
    }

    void EnemyDie(int Dame)
    {
        HP -= Dame;
        if (HP <= 0)
        {
            DropItem();
            _isDie = true;
        }
    }
    
    public override void OnTriggerEnter2D(Collider2D other)
    {
        if(_isDie) return;
        base.OnTriggerEnter2D(other);
        if (other.CompareTag("Player"))
        {

            // The damage is passed negated to XuLyMauPlayer, as the other enemies do.
            other.GetComponent<PlayerController>().XuLyMauPlayer(-Damage);
        }
    }
}
