/*
 * Drives a ground enemy that patrols between ledges and walls and, once hurt, chases the player
 * along x. _statusEnemy switches between the two modes: a hit, or the player leaving its trigger
 * while it is damaged, sets it, and touching the player or meeting a ledge or wall clears it.
 * Checkmode overrides both and walks the enemy left without stopping, and a kill in that mode
 * counts down GameData.Instance.Dem and updates the round text. OnEnable and OnDisable reset the
 * state so that a pooled instance starts over.
 */
using System.Collections;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using Spine.Unity;
using Debug = System.Diagnostics.Debug;
using Random = UnityEngine.Random;

public class E1Controller : EnemyBasic
{
    [SerializeField]
    private float _time;
    private float rd; 
    public LayerMask Ground;
    private Vector3 _direct ;
    public bool Checkmode = false;
    [SerializeField] private bool _statusEnemy;
    [SerializeField] private bool _bengingAtk;
    [SerializeField] private bool _isDie;
    [SpineAnimation]
    public string Idle;
    [SpineAnimation]
    public string Move;
    [SpineAnimation]
    public string Die;
    [SpineAnimation]
    public string Beingatk;
    public override void OnEnable()
    {
        base.OnEnable();
        ResetObj();
    }

    private void ResetObj()
    {
        Checkmode = false;
        _isDie = false;
        _bengingAtk = false;
        transform.localScale = localscale;
        SkeletonAnimation.loop = true;
        SkeletonAnimation.AnimationName = Move;
        // Seconds between random patrol turns; the int overload gives 3 or 4.
        rd = Random.Range(3, 5);
        _time = 0;
        _statusEnemy = false;
        GetComponent<Renderer>().material.color = Color.white;
    }
    public void FixedUpdate()
    {
        if(_isDie) return;
        if (Checkmode)
        {
            
            // Forces the stored scale positive, which is the left-facing sign, before the leftward
            // step.
            if(localscale.x < 0) localscale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            transform.localScale = localscale;
            transform.Translate(Vector3.left * (Time.deltaTime * SpeedMove));
            return;
        }
        var dis = Mathf.Abs(transform.position.x - PlayerTrans.position.x);
        // Beyond 15 units on x, or during the 0.46 second hurt pause, it stops acting; the
        // knockback velocity from XuLyHp still moves it.
        if(dis > 15 || _bengingAtk) return;
        var hit = Physics2D.Raycast(transform.position + (Vector3.up / 4) + _direct/2,
            Vector3.down, 0.5f,Ground);
        var hit2 = Physics2D.Raycast(transform.position + (Vector3.up / 4)  , _direct/2,
            0.5f,Ground);
        
        if (!_statusEnemy)
        {
            _time += Time.deltaTime;
            // Patrol turns at a ledge (no ground ahead and below), at a wall (ground hit straight
            // ahead), or after rd seconds; with rd 3 it turns at least every 3 seconds.
            if (hit.collider == null || hit2.collider != null || _time > rd)
            {
                localscale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
                _time = 0;
                transform.localScale = localscale;
            }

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
            // The chase stops at a ledge or wall and falls back to patrol.
            if (hit.collider == null || hit2.collider != null)
            {
                _statusEnemy = false;
                return;
            }
            // The dead band is uneven: it steps left when the player is more than 0.10 to the
            // left, steps right when the player is more than 0.20 to the right, and holds still in
            // between.
            if (PlayerTrans.position.x < transform.position.x-0.10f)
            {
                transform.Translate(Vector3.left * Time.deltaTime * SpeedMove);
                // Only the transform is mirrored here and localscale stays unchanged; a positive x
                // means facing left.
                if (localscale.x > 0)
                {
                    transform.localScale = localscale;
                    _direct = Vector3.left;
                }
                else
                {
                    transform.localScale = new Vector3(-localscale.x, localscale.y, localscale.z);
                    _direct = Vector3.left;
                }
            }else if (PlayerTrans.position.x > transform.position.x + 0.20f)
            {
                transform.Translate(Vector3.right * Time.deltaTime * SpeedMove);
                if (localscale.x < 0)
                {
                    transform.localScale = localscale;
                    _direct = Vector3.right;
                }
                else
                {
                    transform.localScale = new Vector3(-localscale.x, localscale.y, localscale.z);
                    _direct = Vector3.right;
                }
            }
            
        }
        
    }

    public override void XuLyHp(float Dame)
    {
        if(_isDie) return;
        base.XuLyHp(Dame);
        StopCoroutine("BeingAtk");
        StartCoroutine("BeingAtk");
        _bengingAtk = true;
        SkeletonAnimation.loop = false;
        SkeletonAnimation.AnimationName = Beingatk;
        EnemyDie(Dame);
        GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.Hit,transform.position,transform.rotation);
        // Knocks the enemy away from the player at 3 units per second on x, keeping its vertical
        // speed, and the hit then starts a chase.
        Rigidbody2D.velocity = PlayerTrans.position.x < transform.position.x
            ? new Vector2(3, Rigidbody2D.velocity.y)
            : new Vector2(-3, Rigidbody2D.velocity.y);
        _statusEnemy = true;
    }


    void EnemyDie(float Dame)
    {
        HP -= Dame;
        if (HP <= 0)
        {
            DropItem();
            _isDie = true;
            SkeletonAnimation.loop = false;
            SkeletonAnimation.AnimationName = Die;
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.E_die_sfx);
            StartCoroutine(DeSpawnObj());
            if (Checkmode)
            {
               
                // Example: Dem 3 with Sluongturn 5 becomes 2, and the text shows Roundtext
                // followed by 2/5; the text is hidden once Dem reaches 0.
                GameData.Instance.Dem -= 1;
                GameData.Instance.TextRoundMis4.GetComponent<TMPro.TextMeshProUGUI>().text =
                    GameData.Instance.Roundtext+ GameData.Instance.Dem +"/"+ GameData.Instance.Sluongturn;
                if (GameData.Instance.Dem <= 0)
                {
                    GameData.Instance.TextRoundMis4.SetActive(false);

                }
            }
        }
    }

    IEnumerator DeSpawnObj()
    {
        // Half a second leaves time for Die to play before the kill is counted and the enemy is
        // despawned.
        yield return new WaitForSeconds(0.5f);
        CreatDataJson.SaveAchievement.KillEnemy += 1;
        CreatDataJson.SaveSetAchievement();
        GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.Enemy_Die, transform.localPosition+ Vector3.up * 0.3f,Quaternion.identity);
        GameData.Instance.enemy.Despawn(transform);
    }

    IEnumerator BeingAtk()
    {
        yield return new WaitForSeconds(0.46f);
        if (!_isDie)
        {
            SkeletonAnimation.loop = true;
            SkeletonAnimation.AnimationName = Move;
        }

        _bengingAtk = false;
    }
    /// <summary>
    /// Touching the player deals Damage, passed negated to XuLyMauPlayer, and ends the chase so the
    /// enemy goes back to patrol.
    /// </summary>
    public override void OnTriggerEnter2D(Collider2D other)
    {
        if(_isDie) return;
        base.OnTriggerEnter2D(other);
        if (other.CompareTag("Player"))
        {
            _statusEnemy = false;
            other.GetComponent<PlayerController>().XuLyMauPlayer(-Damage);
        }
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        // Only a chase resumes: an enemy that was never hit goes on patrolling.
        if (other.CompareTag("Player") && HP < MaxHP)
        {
            _statusEnemy = true;

        }
    }

    /// <summary>
    /// Clears Checkmode so a pooled instance starts in normal mode when it is reused.
    /// </summary>
    private void OnDisable()
    {
        Checkmode = false;
    }
}
