/*
 * Runs a ground enemy that cycles through Idle, Attack, Down, Prepare and Up. Spine end events and
 * a two-second timer in FixedUpdate pick the next state at random. While it attacks, it throws a
 * rock toward the player. Only one of the bool flags is meant to be set at a time; every change
 * goes through ReSetStatus first. The collider is off while the enemy is down or preparing, and on
 * again when it comes up. When HP runs out it plays Die, then despawns into the enemy pool two
 * seconds later.
 */
using System;
using System.Collections;
using PathologicalGames;
using Spine;
using Spine.Unity;
using UnityEngine;
using Event = Spine.Event;

public class E6Controller : EnemyBasic
{
    /// <summary>
    /// These flags hold the current state; HandleEvent and FixedUpdate read them to decide what
    /// comes next.
    /// </summary>
    [SerializeField]
    private bool _idleBool, 
        _atkBool,
        _upBool,
        _prepareBool,
        _downBool,
        _bengingAtk,
        _isDie;
    [SpineAnimation]
    public string Idle, 
        Die, 
        Attack, 
        Beingatk, 
        Down,
        Up,
        Prepare;
    [SpineEvent]
    public string Endevent, Atkevent;

    private BoxCollider2D           _collider2D;
    private int                     _rd,
                                    _rdAni;
    private float                   _time;
    [SerializeField]
    private Transform               _trans;
    public  GameObject              rockE6;
    public override void Awake()
    {
        base.Awake();
        _collider2D = GetComponent<BoxCollider2D>();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        _time = 0;
        // Clears every flag, including _isDie, so a pooled instance that died before starts again
        // in Idle with its collider on.
        ReSetStatus();
        _collider2D.enabled = true;
        _idleBool = true;
        SkeletonAnimation.AnimationName = Idle;
    }

    public override void Start()
    {
        base.Start();
        if (SkeletonAnimation != null)
        {
            // HandleEvent drives every transition that waits for an animation to finish.
            SkeletonAnimation.state.Event += HandleEvent;
        }
    }

    void HandleEvent (TrackEntry trackentry, Event e)
    {
        // Endevent fires when an animation reaches its end. From here Down leads to Prepare, Up
        // leads to Idle, and Attack or a hit roll a new state.
        if (e.Data.Name == Endevent)
        {
            if (_isDie)
            {
                return;
            }
            // Int Random.Range excludes its upper bound, so this gives 0 to 99. The value is kept
            // and FixedUpdate reads it later.
            _rdAni = UnityEngine.Random.Range(0,100);
            if (_downBool)
            {
                ReSetStatus();
                _time = 0;
                _prepareBool = true;
                SkeletonAnimation.loop = true;
                SkeletonAnimation.AnimationName = Prepare;
                // The enemy cannot be hit while preparing; the collider comes back on when
                // FixedUpdate switches to Up.
                _collider2D.enabled = false;
            }
            else if (_upBool)
            {
                ReSetStatus();
                _idleBool = true;
                _time = 0;
                SkeletonAnimation.loop = true;
                SkeletonAnimation.AnimationName = Idle;
            }
            else if(_atkBool || _bengingAtk)
            {
                ReSetStatus();
                // With 0 to 99: rolls 0 to 65 attack again (66%), 66 to 75 idle (10%), 76 to 99 go
                // down (24%).
                if (_rdAni <= 65)
                {
                    _atkBool = true;
                    SkeletonAnimation.AnimationName = Attack;
                }
                else if (_rdAni <= 75)
                {
                    _idleBool = true;
                    _time = 0;
                    SkeletonAnimation.AnimationName = Idle;
                }
                else
                {
                    _downBool=true;
                    _time = 0;
                    SkeletonAnimation.AnimationName = Down;
                }
            }
        }
        else if (e.Data.Name == Attack)
        {
            // Compares the event name with the Attack animation string, then spawns one rock from
            // the pool at _trans.
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.E_mole_atk_sfx, 1);
            Transform item = GameData.Instance.effects.Spawn(rockE6);
            item.transform.position = _trans.position;
            // The horizontal gap sets both parts of the velocity. For example, a player 4 units to
            // the left gives a velocity of (-4, 4): a 45-degree throw that grows stronger with
            // distance.
            var force = Math.Abs(transform.position.x - PlayerTrans.position.x);
            
            if (PlayerTrans.position.x < transform.position.x)
            {
                item.GetComponent<Rigidbody2D>().velocity = new Vector2(-force , force);
            }
            else
            {
                item.GetComponent<Rigidbody2D>().velocity = new Vector2(force, force);
            }
        }
    }

    private void ReSetStatus()
    {
        _upBool = false;
        _atkBool = false;
        _downBool = false;
        _prepareBool = false;
        _bengingAtk = false;
        _idleBool = false;
        // Also clears _isDie. Callers check death before calling this, and EnemyDie sets _isDie
        // again afterwards.
        _isDie = false;
    }
    public void FixedUpdate()
    {
        // The enemy does nothing while dead or being hit, and nothing when the player is more than
        // 10 units away on x.
        if (_isDie || _bengingAtk)
        {
            return;
        }
        var distance = Math.Abs(PlayerTrans.position.x - transform.position.x);
        if (distance>10)
        {
            return;
        }
        // The 0.2 dead zone stops flipping when the player stands almost level. A player to the
        // left gets a positive x scale, a player to the right a negative one.
        if (PlayerTrans.position.x < transform.position.x -0.2f)
        {
            transform.localScale = localscale.x > 0 
                ? localscale 
                : new Vector3(-localscale.x, localscale.y, localscale.z);
        }
        else if (PlayerTrans.position.x > transform.position.x +0.2f)
        {
            transform.localScale = localscale.x < 0 
                ? localscale 
                : new Vector3( -localscale.x, localscale.y, localscale.z);
        }
        // The timer only runs in Idle or Prepare. In other states the next step waits for
        // Endevent.
        if (_idleBool || _prepareBool)
        {
            _time += Time.deltaTime;
        }
        if (_time >= 2)
        {
            _time = 0;
            _rd = UnityEngine.Random.Range(0, 100);
            // After two seconds in Prepare, a roll of 0 to 80 (81%) brings the enemy up. Otherwise
            // nothing changes and it waits another two seconds.
            if (_rd <= 80 && _prepareBool)
            {
                ReSetStatus();
                _upBool = true;
                SkeletonAnimation.loop = false;
                SkeletonAnimation.AnimationName = Up;
                _collider2D.enabled = true;
            }
            else if (_idleBool)
            {
                ReSetStatus();
                // Uses the _rdAni from the last Endevent. It is 0 until one fires, which selects
                // Down. Values above 35 attack, 31 to 35 stay idle, and 0 to 30 go down.
                if (_rdAni > 35)
                {
                    _atkBool=true;
                    SkeletonAnimation.AnimationName = Attack;
                }
                else if(_rdAni > 30)
                {
                    _idleBool=true;
                    _time = 0;
                    SkeletonAnimation.AnimationName = Idle;
                }
                else
                {
                    _downBool=true;
                    SkeletonAnimation.loop = false;
                    SkeletonAnimation.AnimationName = Down;
                    _collider2D.enabled = false;
                }
            }
        }
    }

    public override void XuLyHp(float Dame)
    {
        // The base handler runs even when the enemy is already dead; only the local reaction is
        // skipped.
        base.XuLyHp(Dame);
        if (_isDie)
        {
            return;
        }
        ReSetStatus();
        _bengingAtk = true;
        SkeletonAnimation.loop = true;
        SkeletonAnimation.AnimationName = Beingatk;
        GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.Hit, transform.position, transform.rotation);
        // Called last, so that a killing blow replaces Beingatk with Die.
        EnemyDie(Dame);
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
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.E_die_sfx, 1f);
            // The two-second wait lets Die play before the kill is counted and saved and the
            // object returns to the enemy pool.
            StartCoroutine(DeSpawnObj());
        }
    }

    private IEnumerator DeSpawnObj()
    {
        yield return new WaitForSeconds(2);
        CreatDataJson.SaveAchievement.KillEnemy++;
        CreatDataJson.SaveSetAchievement();
        GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.Enemy_Die,
            transform.localPosition + Vector3.up * 0.3f, Quaternion.identity);
        GameData.Instance.enemy.Despawn(transform);
    }
}
