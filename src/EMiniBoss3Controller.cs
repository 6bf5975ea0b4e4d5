/*
 * Runs a stationary mini boss that fires thorn projectiles to the left once the player is within
 * 10 units. Update drives the animator's "ani" value from an accumulating timer. SpawnBullet and
 * SpawnSkillBullet fire thorns, while EndAtk and EndSkill reset that value. Hits go through XuLyHp
 * into EnemyDie, which flashes the health bar and, at zero HP, plays death state 4 and despawns
 * after a 2 s delay.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class EMiniBoss3Controller : EnemyBasic
{

    public GameObject ObjPauseCamera;

    public GameObject ThornDan;
    public float TimeSpeedAtk;
    public Transform AttackPosition;
    public HealthBarBg HealthBarBg;


    private Animator animator;
    [SerializeField] private int ani;

    private float _time;
    private bool _isDie;

    private Coroutine _activeHealthBar;


    public override void Awake()
    {
        base.Awake();
        animator = GetComponent<Animator>();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        ObjPauseCamera.SetActive(true);
        _isDie = false;
        ani = 0;
        active = false;
        animator.enabled = false;
    }

    public override void Update()
    {
        // After death Update returns at once, so the death state 4 set in EnemyDie is never
        // overwritten.
        if (_isDie) return;
        float currentdis = Vector3.Distance(transform.position, PlayerTrans.position);
        if (currentdis < 10 && !active)
        {
            active = true;
            animator.enabled = true;
        }
        else if (active && currentdis > 10)
        {
            active = false;
            animator.enabled = false;
            return;
        }

        _time += Time.deltaTime;
        // Example with TimeSpeedAtk 3: from 3 s to 9 s the state is 1, and EndAtk's reset to 0
        // lasts only until the next Update sets 1 again; from 9 s the state is 2 until EndSkill
        // zeroes the timer.
        if (_time >= TimeSpeedAtk + 6)
        {
            ani = 2;
        }
        else if (_time >= TimeSpeedAtk)
        {
            ani = 1;
        }

        animator.SetInteger("ani", ani);
    }

    void SpawnBullet()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.B2_Eviltree_atk_sfx, 1f);
        var bullet = GameData.Instance.effects.Spawn(ThornDan);
        bullet.transform.position = AttackPosition.position;
        // The thorn starts at a tenth of the boss's scale, tweens to full size over 0.5 s and is
        // sent left.
        bullet.localScale = transform.localScale * 0.1f;
        bullet.DOScale(transform.localScale, 0.5f);
        bullet.GetComponent<E8ThornDanController>().Init(Vector2.left);
    }

    void SpawnSkillBullet()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.B2_Eviltree_skill2_summonthorn_sfx, 1f);
        StartCoroutine(SkillBullet());
    }

    void EndAtk()
    {
        ani = 0;
    }

    void EndSkill()
    {
        ani = 0;
        _time = 0;
    }

    /// <summary>
    /// Spawns five thorns from the same point, 0.1 s apart, each grown and sent left like a single
    /// SpawnBullet shot.
    /// </summary>
    IEnumerator SkillBullet()
    {
        for (int i = 0; i < 5; i++)
        {
            var bullet = GameData.Instance.effects.Spawn(ThornDan);
            bullet.transform.position = AttackPosition.position;
            bullet.localScale = transform.localScale * 0.1f;
            bullet.DOScale(transform.localScale, 0.5f);
            bullet.GetComponent<E8ThornDanController>().Init(Vector2.left);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Does not call base.XuLyHp; it only spawns the hit effect and applies the damage.
    /// </summary>
    public override void XuLyHp(float Dame)
    {
        if (_isDie) return;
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
        HealthBarBg.GetComponent<HealthBarBg>().Init(HP / MaxHP, ((HP - Dame) / MaxHP));
        HP -= Dame;
        if (HP <= 0)
        {
            _isDie = true;
            animator.SetInteger("ani", 4);
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.B2_Eviltree_die_sfx, 1f);
            StartCoroutine(DeSpawnObj());
            GameData.Instance.ProCamera2D.FollowHorizontal = true;
        }
    }

    IEnumerator DeSpawnObj()
    {
        // The kill is counted and the object despawned only after a 2 s delay, while death state 4
        // is set on the animator.
        yield return new WaitForSeconds(2);
        CreatDataJson.SaveAchievement.KillEnemy++;
        CreatDataJson.SaveSetAchievement();
        GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.Enemy_Die, transform.localPosition + (Vector3.up * 0.3f), Quaternion.identity);
        GameData.Instance.enemy.Despawn(transform);
    }

    IEnumerator ActiveHealthBar()
    {
        yield return new WaitForSeconds(0.5f);
        HealthBarBg.gameObject.SetActive(false);
    }


    /// <summary>
    /// Uses Stay rather than Enter, so the player takes Damage on every physics step of the
    /// overlap.
    /// </summary>
    public override void OnTriggerStay2D(Collider2D other)
    {
        if (_isDie) return;
        base.OnTriggerStay2D(other);
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerController>().XuLyMauPlayer(-Damage);
        }
    }

}
