/*
 * Controls a mini boss that, every few seconds, randomly idles, walks or leaps onto the player's x
 * position and slams down. FixedUpdate turns the mesh toward the player, counts the decision timer
 * and, during a leap, waits for the ground. AiBoss picks the next action, and Jumpup runs the hang
 * and the drop. EventMove, EventJumpUp and EventJumpDown set velocities and end the leap. Damage
 * goes through XuLyHp and EnemyDie, which flash the health bar and despawn the boss at zero HP.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class EMiniBossController : EnemyBasic
{
    private Animator _animator;
    public LayerMask Ground;
    private Vector3 direct;
    public HealthBarBg HealthBarBg;
    public Transform MeshBoss;
    private float _time;
    [SerializeField] private bool _attackBool;
    [SerializeField] private bool _jumpDown;
    [SerializeField] private bool _isDie;
    [SerializeField] private bool _lookRight;
    [SerializeField] private bool _isGrounded;
    public bool Active;
    private Vector3 _oldPost;

    private Coroutine _activeHealthBar;

    /// <summary>
    /// Seconds to wait before the next AiBoss decision; each decision sets the wait before the one
    /// after it.
    /// </summary>
    private float _ghTime = 5;

    public EventAni.VectorEffect _EffectSkillBoss;
    public EventAni.VectorEffect _EffectJumpBoss;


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
        _lookRight = false;
        _jumpDown = false;
        _attackBool = false;
        _isDie = false;
        _isGrounded = false;
        // A despawn during the hang of a leap stops Jumpup before it gives the gravity back.
        Rigidbody2D.gravityScale = 1;
        _animator.enabled = false;
        Active = false;
        HealthBarBg.gameObject.SetActive(false);
        HealthBarBg.GetComponent<HealthBarBg>().Init(1, 1);
        // Relies on a child named ObjPauseCamera; Find returns null and this line throws if there
        // is none.
        transform.Find("ObjPauseCamera").gameObject.SetActive(true);
    }

    void EventMove()
    {
        // _lookRight is set when the player is to the left, so in that case the boss moves left at
        // SpeedMove, always with an upward speed of 3.
        Rigidbody2D.velocity = _lookRight ? new Vector2(-SpeedMove, 3f) : new Vector2(SpeedMove, 3f);
    }

    void EventJumpDown()
    {
        _attackBool = false;
        _animator.Play("Idle");
    }

    void EventJumpUp()
    {
        Rigidbody2D.velocity = new Vector2(0, 25f);
    }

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

    /// <summary>
    /// Gated on the public Active field, which OnEnable clears; the lowercase active that Update
    /// toggles does not open this method.
    /// </summary>
    public void FixedUpdate()
    {
        if (_isDie || !Active) return;

        // Because of the 0.2 margin, a player less than 0.2 to the left counts as on the right and
        // gets the +120° yaw.
        if (PlayerTrans.position.x < transform.position.x && Mathf.Abs(PlayerTrans.position.x - transform.position.x) > 0.2f)
        {
            _lookRight = true;
            MeshBoss.transform.localEulerAngles = new Vector3(0, -120f, 0);
        }
        else
        {
            _lookRight = false;
            MeshBoss.transform.transform.localEulerAngles = new Vector3(0, 120f, 0);
        }
        if (_attackBool)
        {
            if (_jumpDown)
            {
                // A zero-distance cast with a 1 by 0.1 box works as an overlap test against Ground
                // at the boss's position.
                _isGrounded = Physics2D.BoxCast(transform.position, new Vector2(1, 0.1f), 0, Vector2.zero, 0, Ground);
                if (_isGrounded)
                {
                    _jumpDown = false;
                    _animator.Play("DownToIdle");
                }
            }
            // While the leap lock is held, the decision timer does not advance.
            return;
        }

        _time += Time.deltaTime;
        if (_time >= _ghTime)
        {
            AiBoss();
            _time = 0;
        }
    }

    void AiBoss()
    {
        // Range(0,100) gives 0 to 99: 0–2 idle (3%, next decision in 1 s), 3–39 move (37%, 8 s),
        // 40–99 leap (60%, 3 s).
        int random = UnityEngine.Random.Range(0, 100);
        if (random < 3)
        {
            _animator.Play("Idle");
            _ghTime = 1;
        }
        else if (random < 40)
        {
            _animator.Play("Move");
            _ghTime = 8;
        }
        else
        {
            _ghTime = 3;
            _animator.Play("JumpUp");
            _attackBool = true;
            StartCoroutine(Jumpup());
        }
    }

    /// <summary>
    /// Waits 0.5 s, turns off gravity and moves straight to the player's current x, hangs 0.2 s,
    /// then restores gravity and drives down at 25 with _jumpDown set so FixedUpdate starts
    /// checking for ground.
    /// </summary>
    IEnumerator Jumpup()
    {
        yield return new WaitForSeconds(0.5f);
        Rigidbody2D.gravityScale = 0;
        transform.position = new Vector3(PlayerTrans.position.x, transform.position.y, transform.position.z);
        yield return new WaitForSeconds(0.2f);
        Rigidbody2D.gravityScale = 1;
        Rigidbody2D.velocity = new Vector2(0, -25f);
        _animator.Play("JumpDown");
        _jumpDown = true;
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
        // The bar gets the fractions before and after the hit, and only then is HP reduced.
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
    /// Only spawns the effect; unlike the attack effects of the other mini boss, no damage box is
    /// armed here.
    /// </summary>
    void EffectSkillBoss()
    {

        var eff1 = GameData.Instance.effects.Spawn(_EffectSkillBoss.Prefaps, _EffectSkillBoss.PosPrefaps.position, Quaternion.identity);
        if (_EffectSkillBoss.TransParent != null)
        {
            eff1.transform.SetParent(_EffectSkillBoss.TransParent);
        }
    }

    void EffectJumpBoss()
    {

        var eff1 = GameData.Instance.effects.Spawn(_EffectJumpBoss.Prefaps, _EffectJumpBoss.PosPrefaps.position, Quaternion.identity);
        if (_EffectJumpBoss.TransParent != null)
        {
            eff1.transform.SetParent(_EffectJumpBoss.TransParent);
        }
    }
}
