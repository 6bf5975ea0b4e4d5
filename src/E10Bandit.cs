/*
 * Drives one bandit enemy whose Id picks its skin and its behaviour: Ids 0 and 1 walk toward the
 * player, 1 also shoots from mid range, 3 stands and attacks when near, and 2 and 4 patrol between
 * ledges and walls without facing the player. OnEnable resets state, picks the skin, rebuilds the
 * skeleton and hooks the Spine event handler, which spawns a projectile on the attack key.
 * FixedUpdate picks animation and movement each physics step from the distance to the player and
 * two random rolls that RandomE refreshes. XuLyHp plays a short hurt animation and subtracts HP,
 * and on death it starts a delayed return to the enemy pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using Spine.Unity;
using Spine;
using Random = UnityEngine.Random;

public class E10Bandit : EnemyBasic
{
    /// <summary>
    /// _rd and _rd2 hold whole numbers 0 to 7 rolled by RandomE; _rd chooses between idling and
    /// moving, and an _rd2 above 3 forces one patrol turn.
    /// </summary>
    private float _rd;
    private float _rd2;
    /// <summary>
    /// Direction of the last patrol step; the ledge and wall raycasts probe ahead along half of it.
    /// It is zero until the first patrol step sets it.
    /// </summary>
    private Vector3 _direct;
    [SpineAnimation]
    public string Idle;
    [SpineAnimation]
    public string Attack1;
    [SpineAnimation]
    public string Attack2;
    [SpineAnimation]
    public string BeingAtk;
    [SpineAnimation]
    public string Die;
    [SpineAnimation]
    public string Idle2;
    [SpineAnimation]
    public string Move;
    [SpineSkin]
    public string Skin1;
    [SpineSkin]
    public string Skin2;
    
    [SpineEvent]
    public string EvtAtk;
    
    [SpineEvent]
    public string EvtEndAtk;
    
    [SpineEvent]
    public string EvtEndBeing;
    [SerializeField] private bool _bengingAtk;
    [SerializeField] private bool _isDie;
    public GameObject E10Weapon;

    public LayerMask Ground;
    
    private PlayerMovement _playerMovement;
    


    public override void Start()
    {
        base.Start(); 
        _playerMovement = PlayerTrans.GetComponent<PlayerMovement>();
    }

    /// <summary>
    /// Only the EvtAtk key acts: it plays the ranged sound and spawns E10Weapon half a unit above
    /// the bandit, turned to match its facing.
    /// </summary>
    void HandleEvent(TrackEntry trackentry, Spine.Event e)
    {
        if (e.Data.Name == EvtAtk)
        {
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.E_bandit_atk_range_sfx);
            var angles = Vector3.zero;
            var skill = GameData.Instance.effects.Spawn(E10Weapon);
            skill.transform.position = transform.position + Vector3.up * 0.5f;
            // A positive scale x means the bandit faces left (FixedUpdate sets 1 when the player
            // is on the left), so the projectile gets a half turn; facing right leaves it
            // unrotated.
            if (localscale.x > 0)
            {
                angles.z = 180;                
            }
            else
            {
                angles.z = 0;
            }

            skill.localEulerAngles = angles;
        }else if (e.Data.Name == EvtEndBeing)
        {
           
        }
    }
    
    public override void OnEnable()
    {
        base.OnEnable();
        _isDie = false;
        _bengingAtk = false;
        // The repeat interval is rolled once per enable, between 3 and 5 seconds, and the first
        // roll happens at once.
        InvokeRepeating("RandomE",0,Random.Range(3f,5f));
        // Ids 0 and 2 get Skin1, and 1, 3 and any other Id get Skin2; initialSkinName only takes
        // effect through the rebuild below.
        if (Id == 0)
        {
            SkeletonAnimation.initialSkinName = Skin1;  
        }else if (Id == 1)
        {
            SkeletonAnimation.initialSkinName = Skin2;
        }else if (Id == 2)
        {
            SkeletonAnimation.initialSkinName = Skin1;
        }else
        {
            SkeletonAnimation.initialSkinName = Skin2;
        }
        
        SkeletonAnimation.Initialize(true); 
        // The projectile is spawned on the EvtAtk key of the animation, not when the attack
        // starts, so it leaves on the right frame. The rebuild above makes a new animation state,
        // so the handler is added to it on every enable.
        SkeletonAnimation.state.Event += HandleEvent;
    }

    void RandomE()
    {
        // The int overload of Random.Range excludes its maximum, so both rolls are whole numbers 0
        // to 7 stored as floats.
        _rd = Random.Range(0, 8);
        _rd2 = Random.Range(0, 8);
    }
    public void FixedUpdate()
    {
        // Beyond 8 units, or once dead, the bandit keeps its last animation and does not move.
        var distance = Vector2.Distance(transform.position, PlayerTrans.position);
             if(distance > 8 || _isDie) return;
        // The 0.05 band around the player's x stops the sprite from flipping every step when the
        // two line up. Ids 2 and 4 keep their own patrol facing.
        if (PlayerTrans.position.x > transform.position.x + 0.05f && Id != 2 && Id != 4) {
            localscale = new Vector3(-1, 1, 1);
            transform.localScale = localscale;
        }
        else if(PlayerTrans.position.x < transform.position.x - 0.05f && Id != 2&& Id != 4) {
            localscale = new Vector3(1, 1, 1);
            transform.localScale = localscale;
        }
        
        // Melee range comes before every Id: within one unit of a living player the bandit loops
        // Attack1 and stands still.
        if (distance < 1f && !_playerMovement.die_bool)
        {
            SkeletonAnimation.loop = true;
            SkeletonAnimation.AnimationName = Attack1;
            return;
        }

        switch (Id)
        {
            case 0:
                if (distance > 6)
                {
                    SkeletonAnimation.loop = true;
                    SkeletonAnimation.AnimationName = Idle;
                }
                else
                {
                    SkeletonAnimation.loop = true;
                    SkeletonAnimation.AnimationName = Move;
                    // Translate's local axes follow rotation, not scale, so the sign of localscale
                    // picks left or right explicitly.
                    if (localscale.x < 0)
                    {
                        transform.Translate(Vector3.right * (SpeedMove * Time.deltaTime));
                    }
                    else
                    {
                        transform.Translate(Vector3.left * (SpeedMove * Time.deltaTime));
                    }
                }
                break;
            case 1:
                // Id 1 keeps its distance: it idles beyond 7 units, loops the ranged Attack2 from
                // 4 to 7 inclusive, and walks in only when closer than 4.
                if (distance > 7)
                {
                    SkeletonAnimation.loop = true;
                    SkeletonAnimation.AnimationName = Idle;
                }
                else if (distance <= 7 && distance >= 4)
                {
                    SkeletonAnimation.loop = true;
                    SkeletonAnimation.AnimationName = Attack2;
                }
                else
                {
                    SkeletonAnimation.loop = true;
                    SkeletonAnimation.AnimationName = Move;
                    if (localscale.x < 0)
                    {
                        transform.Translate(Vector3.right * (SpeedMove * Time.deltaTime));
                    }
                    else
                    {
                        transform.Translate(Vector3.left * (SpeedMove * Time.deltaTime));
                    }
                }
                
                break;
            case 3:
                // Id 3 never moves: it attacks within 3 units and otherwise idles according to
                // _rd, with 4 to 7 giving Idle and 0 to 3 giving Idle2.
                if (distance <= 3)
                {
                    SkeletonAnimation.loop = true;
                    SkeletonAnimation.AnimationName = Attack2;
                }
                else
                {
                    SkeletonAnimation.loop = true;
                    SkeletonAnimation.AnimationName = _rd > 3 ? Idle : Idle2;
                }
                break;
            case 2:
            case 4:
                // hit casts half a unit down just ahead of the feet, and finding no collider there
                // means a ledge. hit2 casts forward from the body, and a collider there means a
                // wall. Both casts see only the Ground layers.
                var hit = Physics2D.Raycast(transform.position + (Vector3.up / 4) + _direct / 2,
                    Vector3.down, 0.5f,Ground);
                var hit2 = Physics2D.Raycast(transform.position + (Vector3.up / 4)  , _direct / 2,
                    0.5f,Ground);
                // An _rd of 6 or 7 makes it stand (7 gives Idle, 6 gives Idle2); 0 to 5 make it
                // patrol.
                if (_rd > 5)
                {
                    SkeletonAnimation.loop = true;
                    SkeletonAnimation.AnimationName = _rd>6 ? Idle : Idle2;
                }
                else
                {
                    SkeletonAnimation.loop = true;
                    SkeletonAnimation.AnimationName = Move;
                    // Clearing _rd2 makes the random turn happen once per roll instead of every
                    // step.
                    if (hit.collider == null || hit2.collider != null || _rd2>3)
                    {
                        localscale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
                        transform.localScale = localscale;
                        _rd2 = 0;
                    }

                    if (localscale.x > 0)
                    {
                        transform.Translate(Vector3.left * Time.deltaTime * SpeedMove);
                        // _direct follows the step just taken, so the next probes look ahead of
                        // the new heading.
                        _direct = Vector3.left;
                    }
                    else
                    {
                        transform.Translate(Vector3.right * Time.deltaTime * SpeedMove);
                        _direct = Vector3.right;
                    }
                }
                break;   
        }
        
    }
    
    /// <summary>
    /// The hurt coroutine is stopped and restarted by name, so each new hit restarts its 0.46
    /// second timer. Hurt is set before EnemyDie so that a killing blow replaces it with Die.
    /// </summary>
    public override void XuLyHp(float Dame)
    {
        if(_isDie) return;
        base.XuLyHp(Dame);
        StopCoroutine("BeingAttack");
        StartCoroutine("BeingAttack");
        _bengingAtk = true;
        SkeletonAnimation.loop = false;
        SkeletonAnimation.AnimationName = BeingAtk;
        EnemyDie(Dame);
        GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.Hit,transform.position,transform.rotation);
    }

    void EnemyDie(float Dame)
    {
        // Example: HP 5 and Dame 7 give -2, which starts the death; _isDie then makes later hits
        // return early.
        HP -= Dame;
        if (HP <= 0)
        {
            DropItem();
            _isDie = true;
            SkeletonAnimation.loop = false;
            SkeletonAnimation.AnimationName = Die;
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.E_bandit_die_sfx);
            StartCoroutine(DeSpawnObj());
        }
    }

    /// <summary>
    /// Waits 0.6 seconds so Die can play, then records the kill in the saved achievements, spawns
    /// the death effect 0.3 above the bandit and returns it to the enemy pool.
    /// </summary>
    IEnumerator DeSpawnObj()
    {
        yield return new WaitForSeconds(0.6f);
        CreatDataJson.SaveAchievement.KillEnemy += 1;
        CreatDataJson.SaveSetAchievement();
        GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.Enemy_Die, transform.localPosition+ Vector3.up * 0.3f,Quaternion.identity);
        GameData.Instance.enemy.Despawn(transform);
    }

    IEnumerator BeingAttack()
    {
        yield return new WaitForSeconds(0.46f);
        // Goes back to Move only while the bandit is alive, so a killing hit keeps its Die
        // animation.
        if (!_isDie)
        {
            SkeletonAnimation.loop = true;
            SkeletonAnimation.AnimationName = Move;
        }

        _bengingAtk = false;
    }
}
