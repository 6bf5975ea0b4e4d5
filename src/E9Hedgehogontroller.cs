/*
 * Runs a ground enemy with two modes. In patrol mode it walks back and forth and turns at ledges,
 * at walls or after a random time. Once hit, _statusEnemy switches it for good into a combat mode
 * until it is re-enabled. In combat mode it keeps moving on the side away from the player and
 * plays Attack at random intervals. The EventAtk Spine event fires a fan of four spikes; EventEnd
 * returns it to Move. It acts only while the player is within range, and it despawns one second
 * after death.
 */
using System.Collections;
using PathologicalGames;
using Spine;
using Spine.Unity;
using UnityEngine;
using Event = Spine.Event;

public class E9Hedgehogontroller : EnemyBasic
{
    [SpineAnimation]
    public string           Attack,Idle,Move,BeingAtk,Die;

    [SpineEvent]
    public string           EventAtk, EventEnd;
    
    /// <summary>
    /// Time limit for the current walk or attack wait. It is set with int Random.Range, so it holds
    /// whole seconds only.
    /// </summary>
    private float           _rd;
    public  LayerMask       Ground;
    private float           _time;
    private Vector3         _direct;
    [SerializeField]
    private bool            _statusEnemy,_bengingAtk,_isDie;
    public override void Start()
    {
        base.Start();
        SkeletonAnimation.state.Event += SpawnBulletHandleEvent;
    }

    public GameObject E9DanHedge;
    private void SpawnBulletHandleEvent(TrackEntry trackentry, Event e)
    {
        if (e.Data.Name == EventAtk)
        {
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.E_Hedgehog_atk_sfx,1);
            Vector3 angles = Vector3.zero;
            // Fires four spikes 20 degrees apart. With a positive x scale the angles are -10, 10,
            // 30 and 50; otherwise 190, 170, 150 and 130, the mirrored spread.
            for (int i = 0; i < 4; i++)
            {
                Transform danHedge = GameData.Instance.effects.Spawn(E9DanHedge);
                danHedge.transform.position = transform.position + Vector3.up * 0.5f;
                if (localscale.x > 0)
                {
                    angles.z =  -10 + i * 20;
                }
                else
                {
                    angles.z = 190 - i * 20;
                }
                danHedge.localEulerAngles = angles;
            }
        }
        else   if (e.Data.Name == EventEnd)
        {
            if (_isDie)
            {
                return;
            }
            SkeletonAnimation.loop = true;
            SkeletonAnimation.AnimationName = Move;
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Range(3, 5) with ints excludes 5, so the first patrol leg lasts 3 or 4 seconds.
        _rd = Random.Range(3, 5);
        _isDie = false;
        _statusEnemy = false;
    }
    
    public void FixedUpdate()
    {
        if (_isDie)
        {
            return;
        }
        var distance = System.Math.Abs(transform.position.x - PlayerTrans.position.x);
        // orthographicSize × width / height is half the visible width, so the range is the full
        // screen width on either side. For example, a size of 5 at 16:9 gives about 17.8 units.
        if (distance > Camera.main.orthographicSize * Screen.width/Screen.height * 2 || _bengingAtk)
        {
            return;
        }
        // The first ray starts half a unit ahead and looks down for ground, so a miss means a
        // ledge. The second looks half a unit forward from the body, so a hit means a wall.
        RaycastHit2D infoHit = Physics2D.Raycast((Vector2)transform.position + Vector2.up/4 + (Vector2)_direct/2, Vector2.down, 0.5f, Ground);
        RaycastHit2D infoHit2 = Physics2D.Raycast((Vector2)transform.position + Vector2.up/4, (Vector2)_direct/2, 0.5f, Ground);
        if (!_statusEnemy)
        {
            _time += Time.deltaTime;
            if (infoHit.collider == null || infoHit2.collider != null || _time > _rd)
            {
                _rd = Random.Range(3, 8);
                // Flips from the current transform scale and stores it in localscale, which the
                // movement below reads for direction.
                localscale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
                transform.localScale = localscale;
                _time = 0;
            }

            // A positive x scale walks left, a negative one walks right; _direct aims the next
            // frame's rays the same way.
            if (localscale.x > 0)
            {
                transform.Translate(Vector3.left * Time.deltaTime * SpeedMove);
                _direct = Vector3.left;
            }
            else
            {
                transform.Translate(Vector3.right * Time.deltaTime * SpeedMove);
                _direct = Vector3.right;
            }
        }
        else
        {
            if (!_bengingAtk)
            {
                _time += Time.deltaTime;
                // When the timer expires it plays Attack once, with a new wait of 2 or 3 seconds.
                // EventEnd sets Move again afterwards.
                if (_time >_rd)
                {
                    _rd = Random.Range(2, 4);
                    _time = 0;
                    SkeletonAnimation.loop = false;
                    SkeletonAnimation.AnimationName = Attack;
                }
                else if (transform.position.x > PlayerTrans.position.x)
                {
                    if (localscale.x > 0)
                    {
                        localscale = new Vector3(-transform.localScale.x, transform.localScale.y,
                            transform.localScale.z);
                        transform.localScale = localscale;
                    }

                    transform.Translate(Vector3.right * Time.deltaTime * SpeedMove);
                    _direct = Vector3.right;
                }
                else
                {
                    if (localscale.x < 0)
                    {
                        localscale = new Vector3(-transform.localScale.x, transform.localScale.y,
                            transform.localScale.z);
                        transform.localScale = localscale;
                    }
                    transform.Translate(Vector3.left * Time.deltaTime * SpeedMove);
                    _direct = Vector3.left;
                }
            }
        }
    }
    public override void XuLyHp(float Dame)
    {
        if (_isDie)
        {
            return;
        }
        base.XuLyHp(Dame);
        // Started by name so that a new hit restarts the 0.5-second BeingAttack window.
        StopCoroutine("BeingAttack");
        StartCoroutine("BeingAttack");
        _bengingAtk = true;
        SkeletonAnimation.loop = false;
        SkeletonAnimation.AnimationName = BeingAtk;
        EnemyDie(Dame);
        PoolManager.Pools["effects"].Spawn(TagAndPrefaps.Ins._effects.Hit, transform.position, transform.rotation);
        // Knocks the enemy 2 units per second on x away from the side the player is on, keeping
        // its vertical speed.
        Rigidbody2D.velocity = PlayerTrans.position.x < transform.position.x ? new Vector2(2, Rigidbody2D.velocity.y) : new Vector2(-2,Rigidbody2D.velocity.y);
        // From now on FixedUpdate uses combat mode until OnEnable clears the flag on reuse.
        _statusEnemy = true;
    }

    private IEnumerator BeingAttack()
    {
        yield return new WaitForSeconds(0.5f);
        if (!_isDie)
        {
            SkeletonAnimation.loop = true;
            SkeletonAnimation.AnimationName = Move;
        }

        _bengingAtk = false;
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
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.E_Hedgehog_die_sfx, 1);
            StartCoroutine(DeSpawnObj());
        }
    }
    private IEnumerator DeSpawnObj()
    {
        yield return new WaitForSeconds(1);
        CreatDataJson.SaveAchievement.KillEnemy++;
        CreatDataJson.SaveSetAchievement();
        GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.Enemy_Die,
            transform.localPosition + Vector3.up * 0.3f, Quaternion.identity);
        GameData.Instance.enemy.Despawn(transform);
    }
}
