/*
 * Drives an enemy that moves straight at the player when within 3 units on x and attacks when
 * within 0.7. With Checkmode set it ignores the player and drifts toward CayThanPosition.Position
 * at half speed. A hit sets _beingatkBool, which freezes it until either the Endevent Spine key or
 * the 0.46 second BeingAtk coroutine clears the flag. On death its body becomes non-kinematic so
 * physics moves it, and it returns to the enemy pool one second later.
 */
using System.Collections;
using PathologicalGames;
using UnityEngine;
using Spine.Unity;
using Spine;

public class E4Controller : EnemyBasic
{
    public bool Checkmode = false;
    [SpineAnimation]
    public string Idle;
    [SpineAnimation]
    public string Attack;
    [SpineAnimation]
    public string Die;
    [SpineAnimation]
    public string Beingatk;
    [SpineEvent]
    public string Endevent;
    private bool _isDie = false;
    private bool _beingatkBool =  false;
    private PlayerMovement _playerMovement;

    /// <summary>
    /// Start runs once per object, so the Spine event handler is attached a single time even when
    /// the pooled object is enabled again.
    /// </summary>
    public override void Start()
    {
        base.Start();
        _playerMovement = PlayerTrans.GetComponent<PlayerMovement>();
        if (SkeletonAnimation != null)
        {
            SkeletonAnimation.state.Event += HandleEvent;   
        }
       
    }
    private void HandleEvent(TrackEntry trackentry, Spine.Event e)
    {
        if (e.Data.Name == Endevent)
        {
            _beingatkBool =  false;
        }
    }
    public override void OnEnable()
    {
        base.OnEnable();
        _isDie = false;
        // Kept kinematic while alive so that forces don't move it; XuLyHp turns this off on death.
        GetComponent<Rigidbody2D>().isKinematic = true;
        SkeletonAnimation.loop = true;
    }



    public void FixedUpdate()
    {
       
        if (_isDie) return;
        
        if (Checkmode)
        {
            
            // While hurt it stays in place; otherwise it closes in at half of SpeedMove per
            // second.
            if (!_beingatkBool)
            {
                SkeletonAnimation.AnimationName = Idle;
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, CayThanPosition.Position.position, Time.deltaTime * SpeedMove/2);
             
            }
           

           
            return;
        }

        // The stored localscale is the left-facing pose and its mirror is the right-facing one,
        // with a 0.05 band to stop jitter.
        if (PlayerTrans.position.x > transform.position.x + 0.05f)
        {
            transform.localScale = new Vector3(-localscale.x, localscale.y, localscale.z);
        }else if(PlayerTrans.position.x < transform.position.x -0.05f)
        {
            transform.localScale = localscale;
        }
        var distance = Mathf.Abs(PlayerTrans.position.x - transform.position.x); // khoang cach
        
        // While hurt, or once the player is dead, it stops moving; a dead player also sets it back
        // to Idle.
        if (_beingatkBool || _playerMovement.die_bool)
        {
            if (_playerMovement.die_bool)
            {
                SkeletonAnimation.AnimationName = Idle;
            }
            return;
        }
        // Example: at 0.5 units it attacks in place, at 2 units it moves toward the player's full
        // position (x and y), and beyond 3 it waits.
        if (distance <= 0.7f)
        {
            SkeletonAnimation.AnimationName = Attack;
        }
        else if(distance > 0.7f && distance <= 3 )
        {
            SkeletonAnimation.AnimationName = Idle;
            transform.position = Vector3.MoveTowards(transform.position, PlayerTrans.position,Time.deltaTime * SpeedMove);
        }
        else
        {
            SkeletonAnimation.AnimationName = Idle;
        }
    }

    public override void XuLyHp(float Dame)
    {
        if(_isDie) return;
        base.XuLyHp(Dame);
        _beingatkBool = true;
        SkeletonAnimation.AnimationName = Beingatk;
        StopCoroutine("BeingAtk");
        StartCoroutine("BeingAtk");
        // HP is subtracted here, after the base call, and the hit effect comes from the effects
        // pool.
        HP -= Dame;
        PoolManager.Pools["effects"].Spawn(TagAndPrefaps.Ins._effects.Hit,transform.position,transform.rotation);
        if (HP <= 0)
        {
            DropItem();
            _isDie = true;
            SkeletonAnimation.loop = false;
            SkeletonAnimation.AnimationName = Die;
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.E_die_sfx);
            GetComponent<Rigidbody2D>().isKinematic = false;
            StartCoroutine(DeSpawnObj());
        }
    }

    IEnumerator BeingAtk()
    {
        yield return new WaitForSeconds(0.46f);
        if (!_isDie)
        {
            SkeletonAnimation.loop = true;
            SkeletonAnimation.AnimationName = Idle;
        }
        _beingatkBool = false;
    }
    
    IEnumerator DeSpawnObj()
    {
        yield return new WaitForSeconds(1f);
        CreatDataJson.SaveAchievement.KillEnemy += 1;
        CreatDataJson.SaveSetAchievement();
        PoolManager.Pools["enemy"].Despawn(transform);
    }

    /// <summary>
    /// Flags are cleared on disable so the next spawn from the pool starts alive and out of
    /// Checkmode.
    /// </summary>
    private void OnDisable()
    {
        Checkmode = false;
        _isDie = false;
        _beingatkBool = false;
    }
}
