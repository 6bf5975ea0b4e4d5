/*
 * Runs a flying enemy that patrols back and forth and dives at the player when close. FixedUpdate
 * starts a DOTween dive to the player, then a second tween back to the start height above where
 * the player stood. After that, a six-second cooldown blocks the next dive. Attack_bool marks a
 * dive in progress and chek_attack_bool marks the cooldown. Hits play BeingAtk for 0.46 seconds,
 * and death despawns it after half a second. Touching the player deals damage through the trigger.
 */
using System.Collections;
using DG.Tweening;
using PathologicalGames;
using Spine.Unity;
using UnityEngine;

public class E7Controller : EnemyBasic
{
    /// <summary>
    /// Patrol clock for IdleEnemy. It wraps to zero after _cycleTime.
    /// </summary>
    private float _time;
    private float _turnTime, _cycleTime;
    // Đi bộ
    [SpineAnimation]
    public string Idle;

    //Tấn công
    [SpineAnimation]
    public string Attack1, Attack2;

    //Bị tấn công
    [SpineAnimation]
    public string BeingAtk;

    //Chết
    [SpineAnimation]
    public string Die;

    //Chạy
    [SpineAnimation]
    public string Move;

    [SerializeField]
    private bool _bengingAtk, _isDie;
    private bool Attack_bool;
    private bool chek_attack_bool;
    public override void OnEnable()
    {
        base.OnEnable();
        _isDie = false;
        Attack_bool = false;
        chek_attack_bool = false;
        // Resets every flag on reuse from the pool, and starts the looping Move animation.
        _bengingAtk = false;
        SkeletonAnimation.loop = true;
        SkeletonAnimation.AnimationName = Move;
    }

    public override void Start()
    {
        base.Start();
        _turnTime = 5;
        _cycleTime = 10;
    }

    public void FixedUpdate()
    {
        if (_isDie)
        {
            return;
        }
        #region AttackTrigger

        // Distance is measured to a point one unit above the player's position. At 8 or more the
        // enemy freezes, and between 7 and 8 it only patrols.
        var dis = Vector3.Distance(PlayerTrans.position + Vector3.up, transform.position);
        if (dis >= 8)
        {
            return;
        }
        if (Attack_bool)
        {
            return;
        }
        // Dives only when closer than 7 and not cooling down. Otherwise IdleEnemy keeps the patrol
        // going.
        if (dis < 7 && !chek_attack_bool)
        {
            SkeletonAnimation.loop = false;
            SkeletonAnimation.AnimationName = Attack1;
            var oldPost = transform.position;
            Attack_bool = true;
            // With the player to the right, the x scale flips and the tilt points straight at the
            // target. To the left, the normal scale gets 180 added so the mirrored sprite still
            // faces the target.
            if (PlayerTrans.position.x > transform.position.x)
            {
                transform.localScale = new Vector3(-localscale.x, localscale.y, localscale.z);
                transform.localEulerAngles = new Vector3(0, 0,
                    GetAngle(transform, PlayerTrans.position + Vector3.up * 0.5f));
            }
            else
            {
                transform.localScale = localscale;
                transform.localEulerAngles = new Vector3(0, 0,
                    GetAngle(transform, PlayerTrans.position + Vector3.up * 0.5f) + 180);
            }
            // The return point keeps the starting height but takes the player's x at the moment of
            // the dive.
            oldPost = new Vector3(PlayerTrans.position.x, oldPost.y, oldPost.z);
            // Inside FixedUpdate, Time.deltaTime is the fixed step, so duration is distance × step
            // × 10. For example, 5 units at a step of 0.02 takes 1 second.
            transform.DOMove(PlayerTrans.position + Vector3.up * 0.6f,
                    Vector3.Distance(transform.position, PlayerTrans.position) * Time.deltaTime * 10).
                OnComplete(() =>
                {
                    if (!_isDie)
                    {
                        SkeletonAnimation.loop = true;
                        SkeletonAnimation.AnimationName = Move;
                    }
                    transform.localEulerAngles = Vector3.zero;

                    transform.DOMove(oldPost, Vector3.Distance(transform.position, oldPost) * Time.deltaTime * 10)
                        .OnComplete(() =>
                        {
                            // Sets the cooldown before AttackFalse runs. Attack_bool clears at
                            // once, but chek_attack_bool stays true for 6 seconds, so FixedUpdate
                            // patrols in the meantime.
                            chek_attack_bool = true;
                            transform.DOKill();
                            StartCoroutine(AttackFalse());
                        });
                });
        }
        else
        {
            IdleEnemy();
        }

        #endregion
    }

    private IEnumerator AttackFalse()
    {
        Attack_bool = false;
        yield return new WaitForSeconds(6f);
        chek_attack_bool = false;
    }

    private void IdleEnemy()
    {
        // For the first _turnTime (5 s) it moves right with a flipped scale. From 5 to 10 s it
        // moves left with the normal scale, then the timer wraps.
        _time += Time.deltaTime;
        if (_time > _turnTime)
        {
            transform.Translate(Vector3.left * Time.deltaTime * SpeedMove);
            transform.localScale = localscale;
            if (_time > _cycleTime)
            {
                _time = 0;
            }
        }
        else
        {
            transform.Translate(Vector3.right * Time.deltaTime * SpeedMove);
            transform.localScale = new Vector3(-localscale.x, localscale.y, localscale.z);
        }
    }

    private void AttackEnemy()
    {

    }

    public override void XuLyHp(float Dame)
    {
        if (_isDie)
        {
            return;
        }
        // The dead check comes first, so base.XuLyHp is skipped after death.
        base.XuLyHp(Dame);
        // Started by name so that the next hit can stop an earlier BeingAttack before it restarts
        // the timer.
        StopCoroutine("BeingAttack");
        StartCoroutine("BeingAttack");
        _bengingAtk = true;
        SkeletonAnimation.loop = false;
        SkeletonAnimation.AnimationName = BeingAtk;
        // Runs before the hit effect and may set Die, replacing BeingAtk.
        EnemyDie(Dame);
        GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.Hit, transform.position, transform.rotation);
    }

    private void EnemyDie(float Dame)
    {
        HP -= Dame;
        if (HP <= 0)
        {
            DropItem();
            _isDie = true;
            SkeletonAnimation.loop = false;
            SkeletonAnimation.AnimationName = Die;
            StartCoroutine(DeSpawnObj());
        }
    }

    private IEnumerator DeSpawnObj()
    {
        yield return new WaitForSeconds(0.5f);
        CreatDataJson.SaveAchievement.KillEnemy++;
        CreatDataJson.SaveSetAchievement();
        GameData.Instance.enemy.Despawn(transform);
    }

    private IEnumerator BeingAttack()
    {
        yield return new WaitForSeconds(0.46f);
        // If the enemy died during the 0.46 seconds, Die keeps playing; only the flag is cleared.
        if (!_isDie)
        {
            SkeletonAnimation.loop = true;
            SkeletonAnimation.AnimationName = Move;
        }
        _bengingAtk = false;
    }

    private void OnDisable()
    {
        // Stops tweens and coroutines, so a pooled object that is disabled mid-dive or mid-despawn
        // does not resume them when reused.
        transform.DOKill();
        StopAllCoroutines();
    }

    public override void OnTriggerEnter2D(Collider2D other)
    {
        if (_isDie)
        {
            return;
        }
        base.OnTriggerEnter2D(other);
        if (other.CompareTag("Player"))
        {
            // Passes the negated Damage to the player's health handler.
            other.GetComponent<PlayerController>().XuLyMauPlayer(-Damage);
        }
    }

    /// <summary>
    /// Returns the angle, in degrees, from t to target measured from the +x axis. For example, a
    /// target straight above gives 90.
    /// </summary>
    public static float GetAngle(Transform t, Vector3 target)
    {
        return Mathf.Atan2(target.y - t.position.y, target.x - t.position.x) * Mathf.Rad2Deg;
    }
}
