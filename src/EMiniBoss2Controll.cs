/*
 * Drives a melee mini boss that walks toward the player along x and, within 1.5 units, locks into
 * one of four attack states rolled by a repeating timer. FixedUpdate sends the walk or attack code
 * to the Animator's "ani" integer. EffectSkill1/2 and EffectAttack1/2 spawn effects and arm the
 * damage box, and EndAttackBool releases the lock, turns to face the player again and disarms the
 * box. Hits pass through XuLyHp into EnemyDie, which flashes the health bar, lowers HP and
 * despawns the boss at zero. OnEnable restores the spawn position and the state flags so a pooled
 * instance can be reused.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class EMiniBoss2Controll : EnemyBasic
{
    public Transform MeshAni;
    private Animator _animator;

    /// <summary>
    /// Spawn position taken once in Awake and put back on every OnEnable, so a pooled instance
    /// restarts where it was first placed.
    /// </summary>
    private Vector3 _oldPost;
    public HealthBarBg HealthBarBg;
    /// <summary>
    /// Animator state code sent as the "ani" integer: 1 while walking, 2 to 5 for the attack rolled
    /// into _randomAtk.
    /// </summary>
    private int _ani;

    /// <summary>
    /// Tracks the side the mesh was last turned to, so the 0.3 s rotation tween restarts only when
    /// the player crosses over.
    /// </summary>
    [SerializeField] private bool _isLeftBool;
    /// <summary>
    /// While set, FixedUpdate returns before any movement or state change; only EndAttackBool and
    /// OnEnable clear it.
    /// </summary>
    [SerializeField] private bool _attackBool;
    [SerializeField] private bool _isDie;

    private Coroutine _activeHealthBar;

    public GameObject BoxDame;

    private int _randomAtk = 2;

    public EventAni.VectorEffect _EffectSkill1;
    public EventAni.VectorEffect _EffectSkill2;
    public EventAni.VectorEffect _EffectAttack1;
    public EventAni.VectorEffect _EffectAttack2;


    public override void Awake()
    {
        base.Awake();
        _oldPost = transform.position;
        _animator = GetComponent<Animator>();

    }

    public override void OnEnable()
    {
        base.OnEnable();
        transform.position = _oldPost;
        _isDie = false;
        // An attack cut off by a despawn never reaches its EndAttackBool event.
        _attackBool = false;
        HealthBarBg.gameObject.SetActive(false);
        BoxDame.SetActive(false);
        HealthBarBg.GetComponent<HealthBarBg>().Init(1, 1);
        // The first roll comes after 1 s, then one every 0.5 s; OnDisable cancels it, so each
        // enable leaves one repeating roll running.
        InvokeRepeating("RandomAttack", 1, 0.5f);
    }

    /// <summary>
    /// Replaces the base check without calling it: the radius is 8 instead of 10, and the Animator
    /// is toggled rather than the SkeletonAnimation. At exactly 8 neither branch fires and the
    /// state stays as it was.
    /// </summary>
    public override void Update()
    {
        float currentdis = Vector3.Distance(transform.position, PlayerTrans.position);
        if (currentdis < 8 && !active)
        {
            active = true;
            _animator.enabled = true;
        }
        else if (active && currentdis > 8)
        {
            active = false;
            _animator.enabled = false;
        }
    }

    void RandomAttack()
    {
        // The int overload excludes the upper bound, so the roll is 2, 3, 4 or 5.
        _randomAtk = UnityEngine.Random.Range(2, 6);
    }

    public void FixedUpdate()
    {
        if (_isDie || !active) return;
        if (_attackBool) return;

        // Example with the boss at x 5: a player at x 3 is 2 away, over the 1.5 stop distance, so
        // the boss walks left at SpeedMove with zero vertical speed; a player at x 4 is 1 away and
        // starts an attack.
        if (PlayerTrans.position.x < transform.position.x)
        {
            if (Mathf.Abs(PlayerTrans.position.x - transform.position.x) > 1.5f)
            {
                Rigidbody2D.velocity = new Vector2(-SpeedMove, 0);
                _ani = 1;
                if (!_isLeftBool)
                {
                    _isLeftBool = true;
                    MeshAni.transform.DOKill();
                    MeshAni.transform.DOLocalRotate(Vector3.zero, 0.3f);
                }
            }
            else
            {
               
                _attackBool = true;
                // The attack is whatever RandomAttack rolled last, so it can differ from one
                // approach to the next.
                _ani = _randomAtk;
            }
        }
        else if (PlayerTrans.position.x > transform.position.x)
        {
            if (Mathf.Abs(PlayerTrans.position.x - transform.position.x) > 1.5f)
            {
                Rigidbody2D.velocity = new Vector2(SpeedMove, 0);
                 _ani = 1;
                if (_isLeftBool)
                {
                    _isLeftBool = false;
                    MeshAni.transform.DOKill();
                    MeshAni.transform.DOLocalRotate(new Vector3(0, 180, 0), 0.3f);
                }
               
            }
            else
            {
               
                _attackBool = true;
                _ani = _randomAtk;

            }
        }
        else
        {
            _attackBool = true;
            _ani = _randomAtk;
        }
        // An attack stops the walk where it began.
        if (_attackBool) Rigidbody2D.velocity = new Vector2(0, Rigidbody2D.velocity.y);
        // During an attack the early return skips this, so the animator keeps the attack value
        // until the lock is released.
        _animator.SetInteger("ani", _ani);
    }

    public override void XuLyHp(float Dame)
    {
        if (_isDie) return;
        base.XuLyHp(Dame);
        GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.Hit, transform.position, transform.rotation);
        EnemyDie(Dame);
    }

    void EnemyDie(float Dame)
    {
        HealthBarBg.gameObject.SetActive(true);
        if (_activeHealthBar != null)
        {
            StopCoroutine(_activeHealthBar);
        }
        _activeHealthBar = StartCoroutine(ActiveHealthBar());
        // Old and new fractions are passed before HP drops; with HP 50, MaxHP 100 and Dame 20 the
        // bar gets 0.5 and 0.3.
        HealthBarBg.GetComponent<HealthBarBg>().Init(HP / MaxHP, ((HP - Dame) / MaxHP));
        HP -= Dame;
        if (HP <= 0)
        {
            DropItem();
            GameData.Instance.Dem--;
            _isDie = true;
            CreatDataJson.SaveAchievement.KillEnemy++;
            CreatDataJson.SaveSetAchievement();
            GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.Enemy_Die, transform.localPosition + (Vector3.up * 0.3f), Quaternion.identity);
            GameData.Instance.ProCamera2D.FollowHorizontal = true;
            GameData.Instance.enemy.Despawn(transform);
        }
    }

    /// <summary>
    /// Hides the bar 0.5 s after the latest hit, because EnemyDie stops the previous run before
    /// starting this one.
    /// </summary>
    IEnumerator ActiveHealthBar()
    {
        yield return new WaitForSeconds(0.5f);
        HealthBarBg.gameObject.SetActive(false);
    }

    public override void OnTriggerEnter2D(Collider2D other)
    {
        if (_isDie) return;
        base.OnTriggerEnter2D(other);
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerController>().XuLyMauPlayer(-Damage);

        }
    }


    /// <summary>
    /// The player may have crossed sides during the attack, so the mesh turns to face them again;
    /// at equal x it keeps its rotation.
    /// </summary>
    void EndAttackBool()
    {
        _attackBool = false;
        if (PlayerTrans.position.x < transform.position.x)
        {
            MeshAni.transform.DOKill();
            MeshAni.transform.DOLocalRotate(Vector3.zero, 0.3f);
        }
        else if (PlayerTrans.position.x > transform.position.x)
        {
            MeshAni.transform.DOKill();
            MeshAni.transform.DOLocalRotate(new Vector3(0, 180, 0), 0.3f);

        }
        BoxDame.SetActive(false);
    }

    void EffectSkill1()
    {

        // Spawns the effect at its marker, parents it if a parent is set, and arms the damage box
        // that EndAttackBool later hides.
        var eff1 = GameData.Instance.effects.Spawn(_EffectSkill1.Prefaps, _EffectSkill1.PosPrefaps.position, Quaternion.identity);
        if (_EffectSkill1.TransParent != null)
        {
            eff1.transform.SetParent(_EffectSkill1.TransParent);
        }
        BoxDame.SetActive(true);
    }

    void EffectSkill2()
    {

        var eff1 = GameData.Instance.effects.Spawn(_EffectSkill2.Prefaps, _EffectSkill2.PosPrefaps.position, Quaternion.identity);
        if (_EffectSkill2.TransParent != null)
        {
            eff1.transform.SetParent(_EffectSkill2.TransParent);
        }
        BoxDame.SetActive(true);
    }

    void EffectAttack1()
    {

        var eff1 = GameData.Instance.effects.Spawn(_EffectAttack1.Prefaps, _EffectAttack1.PosPrefaps.position, Quaternion.identity);
        if (_EffectAttack1.TransParent != null)
        {
            eff1.transform.SetParent(_EffectAttack1.TransParent);
        }
        BoxDame.SetActive(true);
    }

    void EffectAttack2()
    {

        var eff1 = GameData.Instance.effects.Spawn(_EffectAttack2.Prefaps, _EffectAttack2.PosPrefaps.position, Quaternion.identity);
        if (_EffectAttack2.TransParent != null)
        {
            eff1.transform.SetParent(_EffectAttack2.TransParent);
        }
        BoxDame.SetActive(true);
    }

    private void OnDisable()
    {
        CancelInvoke();
    }

}
