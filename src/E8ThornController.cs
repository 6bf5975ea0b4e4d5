/*
 * Runs a stationary plant that turns toward the player and fires thorns. A CheckRegion trigger
 * switches AttackFollowTime on and off; its OnAttack event calls Attack. Attack plays Atk once
 * and, through Invoke, returns to Idle after the clip's duration. The EventAtk Spine event inside
 * Atk spawns a thorn and aims it along _direction. While atk_bool is set, the facing is frozen.
 * Death stops the attack script and pending invokes, then despawns the plant after one second.
 */
using System.Collections;
using DG.Tweening;
using PathologicalGames;
using Spine;
using Spine.Unity;
using UnityEngine;
using Event = Spine.Event;
public class E8ThornController : EnemyBasic
{
    public Transform        AttackPosition;
    public AttackFollowTime AttackFollowTimeScript;
    public CheckRegion      Check;
    [SpineAnimation]
    public string Atk,Idle,BeingAtk,Die;

    [SpineEvent]
    public string EventAtk,EventEnd;

    private bool atk_bool, _isDie, _bengingAtk;  
    public GameObject ThornDan;

    
    private Vector2 _direction;
    public override void OnEnable()
    {
        base.OnEnable();
        atk_bool = false;
        _isDie = false;
        AttackFollowTimeScript.enabled = false;
        // Attack runs each time AttackFollowTime raises OnAttack, but only while the region check
        // has the script enabled.
        AttackFollowTimeScript.OnAttack += Attack;
    }

    private void SpawnBulletHandleEvent(TrackEntry trackentry, Event e)
    {
        if (e.Data.Name == EventAtk)
        {
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.mB2_motherthorn_atk_sfx,1);
            Transform danThorn = GameData.Instance.effects.Spawn(ThornDan);
            danThorn.transform.position = AttackPosition.position;
            // The thorn starts at a tenth of the plant's scale and grows to full size over 0.5
            // seconds, inheriting the plant's flipped x.
            danThorn.localScale = transform.localScale * 0.1f;
            danThorn.DOScale(transform.localScale, 0.5f);
            // _direction is the facing chosen in FixedUpdate, frozen while attacking so the shot goes
            // the way the plant turned.
            danThorn.GetComponent<E8ThornDanController>().Init(_direction);
        }
    }

    public override void Start()
    {
        base.Start();
        // The player entering the region turns the attack timer on, and leaving turns it off.
        Check.OnTriggerEnter += () => AttackFollowTimeScript.enabled = true;
        Check.OnTriggerExit += () => AttackFollowTimeScript.enabled = false;
        SkeletonAnimation.state.Event += SpawnBulletHandleEvent;
    }

    public void FixedUpdate()
    {
        // The 0.2 dead zone stops flipping near the plant's x. A player to the left gives a
        // negative x scale and fires left; one to the right restores localscale and fires right.
        if (PlayerTrans.position.x < transform.position.x-0.2f && !atk_bool)
        {
            transform.localScale = new Vector3(-localscale.x, localscale.y, localscale.z);
            _direction = Vector2.left;
        }
        else if (PlayerTrans.position.x > transform.position.x + 0.2f && !atk_bool)
        {
            transform.localScale = localscale;
            _direction = Vector2.right;
        }
    }
    private void Attack()
    {
        atk_bool = true;
        SkeletonAnimation.loop = false;
        SkeletonAnimation.AnimationName = Atk;
        // The wait is the Atk clip's length, looked up by name in the skeleton data, so Idle
        // returns just as the clip ends.
        Invoke("ResetNormalState", SkeletonAnimation.skeletonDataAsset.GetSkeletonData(true).FindAnimation(Atk).duration);
    }

    private void ResetNormalState()
    {
        atk_bool = false;
        SkeletonAnimation.loop = true;
        SkeletonAnimation.AnimationName = Idle;
    }
    public override void XuLyHp(float Dame)
    {
        if (_isDie)
        {
            return;
        }
        base.XuLyHp(Dame);
        // Started by name so that a hit during an earlier BeingAttack stops it and restarts the
        // 0.46-second window.
        StopCoroutine("BeingAttack");
        StartCoroutine("BeingAttack");
        _bengingAtk = true;
        SkeletonAnimation.loop = false;
        SkeletonAnimation.AnimationName = BeingAtk;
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
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.mB2_motherthorn_die_sfx,1);
            SkeletonAnimation.loop = false;
            SkeletonAnimation.AnimationName = Die;
            AttackFollowTimeScript.enabled = false;
            // Cancels a pending ResetNormalState, which would otherwise switch Die back to Idle.
            CancelInvoke();
            StartCoroutine(DeSpawnObj());
        }
    }
    private IEnumerator DeSpawnObj()
    {
        yield return new WaitForSeconds(1f);
        CreatDataJson.SaveAchievement.KillEnemy++;
        CreatDataJson.SaveSetAchievement();
        GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.Enemy_Die,
            transform.localPosition + Vector3.up * 0.3f, Quaternion.identity);
        GameData.Instance.enemy.Despawn(transform);
    }
    private IEnumerator BeingAttack()
    {
        yield return new WaitForSeconds(0.46f);
        if (!_isDie)
        {
            SkeletonAnimation.loop = true;
            SkeletonAnimation.AnimationName = Idle;
        }
        _bengingAtk = false;
    }
}
