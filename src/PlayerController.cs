/*
 * Drives the hero's combat and health. Button handlers set flags on PlayerMovement, freeze gravity
 * and velocity, and then resolve through Attack_1 or the ReturnSpell coroutine. Every health
 * change goes through XuLyMauPlayer, which clamps HP to MaxHp, scales damage by rank and shield,
 * starts a timed BatTu window, raises OnHPChanged and calls PlayerDies at zero or below. Stats
 * come from CreatDataJson.ListDataPlayer[id] and the equipped items, so LoadPlayerInFo must run
 * before any ratio check on MaxHp. ResetPlayer and Continue clear the death state and return
 * control to the player.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it points to whichever instance woke last.
    /// </summary>
    public static PlayerController Ins;
    /// <summary>
    /// One cached yield object reused by every ReturnSpell run, so each spell takes effect 0.2 s
    /// after the press.
    /// </summary>
    private readonly WaitForSeconds _timeSpells = new WaitForSeconds(0.2f);
    /// <summary>
    /// Invoked with the absolute HpValue, not a ratio, including on hits that are ignored.
    /// </summary>
    public Action<float> OnHPChanged;
    public Action<float> OnManaChanged;

    [SerializeField] public int id;
    /// <summary>
    /// Filled by LoadPlayerInFo. The 40% checks divide by it, so it must be loaded before any
    /// attack or damage.
    /// </summary>
    [NonSerialized] public float MaxHp;
    public float HpValue;
    public float MaxDam;
    [NonSerialized] public float DefaultHp;
    [NonSerialized] public float DefaultDam;
    public LayerMask Enemy;
    public PlayerAnimator PlayerAnimator;
    public PlayerMovement PlayerMovement;
    /// <summary>
    /// Offset from the player to the centre of the melee circle. Its x is mirrored when the player
    /// faces left.
    /// </summary>
    [SerializeField] private Vector3 _postBoxAttack;

    /// <summary>
    /// Continue moves the player here only after a boxdie trigger has set _checkSpawnPoint.
    /// </summary>
    [NonSerialized] public Vector3 CheckPoint = Vector3.zero;

    //Spell Player

    public GameObject Fire_ball;
    public GameObject Ice_Shard;
    public GameObject S3_Healing;
    public GameObject S6_ManaShield;
    public GameObject S7_Lighting;
    public GameObject S8_SlowPoision;
    public GameObject S9_Hex;
    public GameObject S10_lightningBolt;
    public GameObject S11_DragonBreath;

    public GameObject[] Sword;
    public GameObject[] RankMesh;
    public GameObject[] ParticleSword;

    /// <summary>
    /// Set when a press arrives while an attack is already running. Combo_Bool clears it 0.2 s
    /// after the latest press.
    /// </summary>
    public bool ComboBool = false;
    /// <summary>
    /// Handle of the running Combo_Bool, kept so that a new press can stop it and restart the
    /// window.
    /// </summary>
    private Coroutine COMBO;
    /// <summary>
    /// Multiplier on damage taken. It is 1 normally and 0.7 for 20 s after spell 6, so a hit of
    /// -100 becomes -70.
    /// </summary>
    private float _manaShield = 1;
    //FXBatUng
    public GameObject FxFury1;
    public GameObject FxFury2;
    public Material OutlineObj;

    /// <summary>
    /// While true, XuLyMauPlayer reports HP but applies no damage. It is set for 1.5 s after a hit
    /// and for 2 s after Continue.
    /// </summary>
    public bool BatTu;

    /// <summary>
    /// Set by the boxdie trigger. Continue reads it to choose between the checkpoint and a small
    /// upward nudge.
    /// </summary>
    private bool _checkSpawnPoint;

    private void OnValidate()
    {
        // OnValidate runs in the editor when the component is edited, so the reference is filled
        // there rather than at runtime.
        PlayerMovement = GetComponent<PlayerMovement>();
    }

    private void Awake()
    {
        Ins = this;
        CheckPoint = Vector3.zero;
    }

    public void Button_Skill_Press(Transform coolDown)
    {
        // A skill cannot start while a spell is running or the player is in a jump.
        if (PlayerMovement.Btn_SPell_bool || PlayerMovement.Btn_Jump_bool)
            return;
        // Gravity and velocity are zeroed so the player hangs in place. A hit in XuLyMauPlayer
        // restores gravityScale.
        PlayerMovement.Rigidbody2D.gravityScale = 0;
        PlayerMovement.Rigidbody2D.velocity = Vector2.zero;
        PlayerMovement.Btn_Attack_bool = false;
        PlayerMovement.Attack_Jump_bool = false;
        PlayerMovement.Attack_Dash_bool = false;
        // Btn_Skill_bool also widens the Attack_1 radius from 0.8 to 1.5.
        PlayerMovement.Btn_Skill_bool = true;
        PlayerMovement.Falling_bool = true;

        SoundController.Instance.PlaySound(SoundController.Instance.Sound.char1_skill1_voice);
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.char1_skill1_sfx);

        // Starts the cooldown on the CoolDownControll of the transform passed in by the button.
        coolDown.GetComponent<CoolDownControll>().Chage();
    }

    public void Button_SPell_Press(Transform coolDown)
    {
        // An empty slot (ChangeSpell1 null) casts nothing and starts no cooldown.
        if (PlayerMovement.Btn_SPell_bool || PlayerMovement.Btn_Skill_bool || CreatDataJson.ChangeSpell1 == null) return;
        PlayerMovement.Rigidbody2D.gravityScale = 0;
        PlayerMovement.Rigidbody2D.velocity = Vector2.zero;
        PlayerMovement.Btn_JumpDash_bool = false;
        PlayerMovement.Btn_Attack_bool = false;
        PlayerMovement.Attack_Jump_bool = false;
        PlayerMovement.Attack_Dash_bool = false;
        PlayerMovement.Btn_SPell_bool = true;
        PlayerMovement.Falling_bool = true;
        coolDown.GetComponent<CoolDownControll>().Chage();
        // Started by name, which passes the Equipments as the single argument. The coroutine must
        // keep the name ReturnSpell.
        StartCoroutine("ReturnSpell", CreatDataJson.ChangeSpell1);
    }

    public void Button_SPell2_Press(Transform coolDown)
    {
        // Same gate as slot 1, but it reads ChangeSpell2.
        if (PlayerMovement.Btn_SPell_bool || PlayerMovement.Btn_Skill_bool || CreatDataJson.ChangeSpell2 == null) return;
        PlayerMovement.Rigidbody2D.gravityScale = 0;
        PlayerMovement.Rigidbody2D.velocity = Vector2.zero;
        PlayerMovement.Btn_JumpDash_bool = false;
        PlayerMovement.Btn_Attack_bool = false;
        PlayerMovement.Attack_Jump_bool = false;
        PlayerMovement.Attack_Dash_bool = false;
        PlayerMovement.Btn_SPell_bool = true;
        PlayerMovement.Falling_bool = true;
        coolDown.GetComponent<CoolDownControll>().Chage();
        StartCoroutine("ReturnSpell", CreatDataJson.ChangeSpell2);
    }

    public void Button_Attack_Press()
    {
        // Presses are ignored while dead, casting, using the skill or reacting to a hit.
        if (PlayerMovement.die_bool || PlayerMovement.Btn_Skill_bool || PlayerMovement.Btn_SPell_bool || PlayerMovement.benging_atk_bool) return;
        // A press in the Status_luot_bool state on the ground becomes a dash attack.
        if (PlayerMovement.Status_luot_bool && !PlayerMovement.Btn_Jump_bool)
        {
            PlayerMovement.Btn_Attack_bool = true;
            PlayerMovement.Attack_Dash_bool = true;

            PlayerAnimator.ani = 14;
        }

        // Can_AtkJump_bool stays true after the first air attack, so later presses in the same
        // jump skip this block.
        if (PlayerMovement.Btn_Jump_bool && !PlayerMovement.Can_AtkJump_bool)
        {
            PlayerMovement.Btn_Attack_bool = true;
            PlayerMovement.Falling_bool = true;
            PlayerMovement.Attack_Jump_bool = true;
            PlayerMovement.Can_AtkJump_bool = true;
            PlayerMovement.Btn_JumpDash_bool = false;
            PlayerMovement.DJ_available = false;
            PlayerMovement.Rigidbody2D.gravityScale = 0;
            PlayerMovement.Rigidbody2D.velocity = Vector2.zero;

            PlayerAnimator.ani = 15;
        }

        // In the air nothing further happens. The combo logic below is for the ground only.
        if (PlayerMovement.Btn_Jump_bool) return;

        PlayerMovement.DJ_available = false;

        // Each press stops the old timer and starts a new one, so ComboBool drops to false 0.2 s
        // after the last press.
        if (COMBO != null)
            StopCoroutine(COMBO);
        COMBO = StartCoroutine(Combo_Bool());
        // A press during a running attack queues a combo step. Otherwise it starts the first
        // attack.
        if (PlayerMovement.Btn_Attack_bool)
        {
            ComboBool = true;
        }
        else
        {
            PlayerMovement.Btn_Attack_bool = true;
            PlayerAnimator.ani = 5;
        }
    }

    private IEnumerator Combo_Bool()
    {
        yield return new WaitForSeconds(0.2f);
        ComboBool = false;
    }

    public void Attack_1(float dame)
    {
        // Range(0, 100) on ints yields 0 to 99. The test "<= 10" passes for 11 values, so crits
        // happen 11% of the time and deal x1.5.
        var crit = UnityEngine.Random.Range(0, 100);
        if (crit <= 10)
        {
            dame *= 1.5f;
        }
        Player dataplayer = CreatDataJson.ListDataPlayer[id];
        // Rank 2 or higher below 40% HP doubles damage after the crit. For example, 20 becomes 30
        // on a crit, then 60.
        if (dataplayer.Rank >= 2 && HpValue / MaxHp <= 0.4f)
        {
            dame += dame;
        }
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Char1_attack_voice);
        RaycastHit2D[] enemys;
        // The circle radius is 1.5 during the skill and 0.8 otherwise, centred on _postBoxAttack
        // mirrored to the facing side.
        if (PlayerMovement.Btn_Skill_bool)
        {
             // A zero direction and zero distance make CircleCastAll act as an overlap test that
             // returns every Enemy-layer collider inside the circle.
             enemys = PlayerMovement.PlayerLookRight
            ? Physics2D.CircleCastAll(transform.position + _postBoxAttack, 1.5f, Vector2.zero, 0, Enemy)
            : Physics2D.CircleCastAll(
                transform.position + new Vector3(-_postBoxAttack.x, _postBoxAttack.y, _postBoxAttack.z), 1.5f, Vector2.zero, 0, Enemy);

        }
        else
        {
             enemys = PlayerMovement.PlayerLookRight
            ? Physics2D.CircleCastAll(transform.position + _postBoxAttack, 0.8f, Vector2.zero, 0, Enemy)
            : Physics2D.CircleCastAll(
                transform.position + new Vector3(-_postBoxAttack.x, _postBoxAttack.y, _postBoxAttack.z), 0.8f, Vector2.zero, 0, Enemy);
        }
        if (enemys.Length > 0)
        {
            foreach (RaycastHit2D enemy in enemys)
            {
                // Every collider on the Enemy layer must carry ItemBase. The damage is passed as a
                // positive number.
                enemy.collider.GetComponent<ItemBase>().XuLyHp(dame);
            }
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.char1_attackhit_sfx);
            // At rank 3 or higher, the player heals 30% of the damage once per swing, not once per
            // enemy. A 60 swing heals 18 however many enemies it hits.
            if (dataplayer.Rank >= 3)
            {
                // This heal goes through XuLyMauPlayer, so outside the blocked states it also
                // flashes the outline and starts a BatTu timer.
                XuLyMauPlayer(dame * 0.3f);
                GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.Life_Steal, transform.position,Quaternion.identity, transform);
            }
        }
        else
        {
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.char1_attackmiss_sfx);
        }
    }



    /// <summary>
    /// Uses one saved potion, persists the count, refreshes the button and heals 50, capped at
    /// MaxHp. With a count of zero or less it does nothing.
    /// </summary>
    public void BtnHealing()
    {
        var AmountPotition = CreatDataJson.SaveDataInfo.SlgItemHealth;
        if (AmountPotition <= 0) return;
        AmountPotition--;
        CreatDataJson.SaveDataInfo.SlgItemHealth = AmountPotition;
        CreatDataJson.SaveSetDataInfo();
        GameData.Instance.SetBtnHealing();
        XuLyMauPlayer(50);
    }
    /// <summary>
    /// Runs 0.2 s after a spell press and branches on spell.Id. Projectiles spawn 0.4 above the
    /// player and are launched along the facing direction.
    /// </summary>
    private IEnumerator ReturnSpell(Equipments spell)
    {
        yield return _timeSpells;
        if (spell.Id == 1)
        {
            var Bullet = GameData.Instance.effects.Spawn(Fire_ball);
            Bullet.transform.position = transform.position + Vector3.up * 0.4f;
            Bullet.GetComponent<E8ThornDanController>().Init(PlayerMovement.PlayerLookRight ? Vector2.right : Vector2.left);
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.spell_fireball_sfx);
        }
        else if (spell.Id == 2)
        {
            var Bullet = GameData.Instance.effects.Spawn(Ice_Shard);
            Bullet.transform.position = transform.position + Vector3.up * 0.4f;
            Bullet.GetComponent<E8ThornDanController>().Init(PlayerMovement.PlayerLookRight ? Vector2.right : Vector2.left);
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.spell_ice_shard_sfx);
        }
        else if (spell.Id == 3)
        {
            var S3 = GameData.Instance.effects.Spawn(S3_Healing);
            S3.transform.position = transform.position;
            // Heals half of MaxHp, through the same clamp as any other heal.
            XuLyMauPlayer(MaxHp * 0.5f);
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.spell_healingwell_sfx);
        }
        else if (spell.Id == 4)
        {
            // Fires three fireballs 0.1 s apart. The facing is read at each spawn, so turning
            // mid-cast changes the later shots.
            var bullet = GameData.Instance.effects.Spawn(Fire_ball);
            bullet.transform.position = transform.position + Vector3.up * 0.4f;
            bullet.GetComponent<E8ThornDanController>().Init(PlayerMovement.PlayerLookRight ? Vector2.right : Vector2.left);
            yield return new WaitForSeconds(0.1f);
            var bullet1 = GameData.Instance.effects.Spawn(Fire_ball);
            bullet1.transform.position = transform.position + Vector3.up * 0.4f;
            bullet1.GetComponent<E8ThornDanController>().Init(PlayerMovement.PlayerLookRight ? Vector2.right : Vector2.left);
            yield return new WaitForSeconds(0.1f);
            var bullet2 = GameData.Instance.effects.Spawn(Fire_ball);
            bullet2.transform.position = transform.position + Vector3.up * 0.4f;
            bullet2.GetComponent<E8ThornDanController>().Init(PlayerMovement.PlayerLookRight ? Vector2.right : Vector2.left);
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.spell_adv_fireball_sfx);
        }
        else if (spell.Id == 5)
        {
            // Fires three ice shards at once: one straight and two rotated by +10 and -10 degrees
            // on z.
            var Bullet = GameData.Instance.effects.Spawn(Ice_Shard);
            Bullet.transform.position = transform.position + Vector3.up * 0.4f;
            Bullet.GetComponent<E8ThornDanController>().Init(PlayerMovement.PlayerLookRight ? Vector2.right : Vector2.left);
            var Bullet3 = GameData.Instance.effects.Spawn(Ice_Shard);
            Bullet3.transform.position = transform.position + Vector3.up * 0.4f;
            Bullet3.GetComponent<E8ThornDanController>().Init(PlayerMovement.PlayerLookRight ? Vector2.right : Vector2.left);
            Vector3 eular = Vector3.zero;
            eular.z = 10f;
            Bullet3.eulerAngles = eular;
            var Bullet4 = GameData.Instance.effects.Spawn(Ice_Shard);
            Bullet4.transform.position = transform.position + Vector3.up * 0.4f;
            Bullet4.GetComponent<E8ThornDanController>().Init(PlayerMovement.PlayerLookRight ? Vector2.right : Vector2.left);
            Vector3 eular2 = Vector3.zero;
            eular2.z = -10;
            Bullet4.eulerAngles = eular2;
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.spell_Adv_iceshard_sfx);
        }
        else if (spell.Id == 6)
        {
            // Parented to the player so the effect follows them. ManaShield restores the
            // multiplier after 20 s.
            var s6 = GameData.Instance.effects.Spawn(S6_ManaShield);
            s6.transform.position = transform.position +Vector3.up * 0.4f;
            s6.SetParent(transform);
            _manaShield = 0.7f;
            StartCoroutine(ManaShield());
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.spell_mana_shield);
        }
        
        else if (spell.Id == 7)
        {
            var s7 = GameData.Instance.effects.Spawn(S7_Lighting);
            if (PlayerMovement.PlayerLookRight)
            {
                s7.transform.position = transform.position + Vector3.right * 0.3f + Vector3.up * 0.1f;
            }
            else
            {
                s7.transform.position = transform.position + Vector3.left * 0.3f + Vector3.up * 0.1f;
            }

            // Flips x scale to -1 when the player faces left, mirroring the effect.
            Vector3 facing = Vector3.one;
            facing.x = PlayerMovement.PlayerLookRight ? 1 : -1;
            s7.localScale = facing;
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.spell_electric_lightning_blast_01);
        }
        else if (spell.Id == 8)
        {
            var s8 = GameData.Instance.effects.Spawn(S8_SlowPoision);
            if (PlayerMovement.PlayerLookRight)
            {
                // Placed one unit ahead of the player and one unit up, on the facing side.
                s8.transform.position = transform.position + Vector3.right + Vector3.up;
            }
            else
            {
                s8.transform.position = transform.position + Vector3.left + Vector3.up;
            }
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.spell_slow_poision);
        }
        
        else if (spell.Id == 9)
        {
            
        }
        else if (spell.Id == 10)
        {
            var s10 = GameData.Instance.effects.Spawn(S10_lightningBolt);
            if (PlayerMovement.PlayerLookRight)
            {
                // Placed two units ahead on the facing side.
                s10.transform.position = transform.position + Vector3.right * 2f;
            }
            else
            {
                s10.transform.position = transform.position + Vector3.left * 2f;
            }
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.spell_lightning_bolt_sfx);
        }
        else if (spell.Id == 11)
        {
            var s11 = GameData.Instance.effects.Spawn(S11_DragonBreath);
            s11.transform.position = transform.position + Vector3.up *0.5f;
            Vector3 eular = Vector3.zero;
            // A z rotation of 180 points the breath left.
            eular.z = PlayerMovement.PlayerLookRight ? 0 : 180;
            s11.eulerAngles = eular;
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.spell_Dragonbreath_sfx);
        }
    }
    IEnumerator ManaShield()
    {
        yield return new WaitForSeconds(20f);
        _manaShield = 1f;
    }

    /// <summary>
    /// Sums base HP with the AddHp of the armor and the artifact, where an empty slot adds 0. For
    /// example, 100 + 20 + 0 = 120, which is also stored in DefaultHp.
    /// </summary>
    public float GetMaxHp()
    {
        var AmorHp = 0f;
        var ArtifactHp = 0f;
        if (CreatDataJson.ChangeAmor != null)
        {
            AmorHp = CreatDataJson.ChangeAmor.AddHp;
        }

        if (CreatDataJson.ChangeArtifact != null)
        {
            ArtifactHp = CreatDataJson.ChangeArtifact.AddHp;
        }
        DefaultHp = CreatDataJson.ListDataPlayer[id].Hp + AmorHp + ArtifactHp;
        return DefaultHp;
    }
    /// <summary>
    /// Base damage only. No equipment bonus is added.
    /// </summary>
    public float GetMaxDame()
    { 
        DefaultDam = CreatDataJson.ListDataPlayer[id].Damage;
        return DefaultDam;
    }

    /// <summary>
    /// Refills HP to the new maximum.
    /// </summary>
    public void LoadPlayerInFo()
    {
        MaxHp = GetMaxHp();
        HpValue = MaxHp;
        MaxDam = GetMaxDame();
    }
    /// <summary>
    /// Positive values heal and negative values damage. Damage is skipped in the protected states,
    /// while heals always apply and clamp to MaxHp.
    /// </summary>
    public void XuLyMauPlayer(float _healthy)
    {
        Player dataPlayer = CreatDataJson.ListDataPlayer[id];
        if (_healthy > 0) {HpValue += _healthy;}

        if (HpValue >= MaxHp) { HpValue = MaxHp; }

        // In any of these states the update returns early, skipping the outline, the BatTu timer
        // and the fury effects.
        if (PlayerMovement.die_bool || PlayerMovement.benging_atk_bool || BatTu || 
            PlayerMovement.Btn_SPell_bool || PlayerMovement.Btn_Skill_bool || PlayerMovement.Status_luot_bool || PlayerMovement.Attack_Dash_bool)
        {
            OnHPChanged?.Invoke(HpValue);
            return;
        }
        if (_healthy < 0)
        {
            // Uses the HP ratio from before this hit. At rank 4, -100 at 30% HP with the shield
            // becomes -100 x 0.5 x 0.7 = -35.
            if (dataPlayer.Rank >= 4 && HpValue / MaxHp <= 0.4f)
            {
                _healthy *= 0.5f;
            }
            
            // BatTu blocks further damage until BatTuPlayer clears it, and benging_atk_bool marks
            // the hit reaction.
            BatTu = true;
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.char1_beingattack_sfx);
            PlayerMovement.benging_atk_bool = true;
            HpValue += _healthy * _manaShield;

            // Restores gravity and knocks the player back away from the facing side, at 2
            // horizontally and 4 up.
            PlayerMovement.Rigidbody2D.gravityScale = PlayerMovement.gravityScale;
            PlayerMovement.Rigidbody2D.velocity = PlayerMovement.PlayerLookRight
                ? new Vector2(-2, 4)
                : new Vector2(2, 4);
        }

        OnHPChanged?.Invoke(HpValue);
            
        // Death does not stop the method. The outline flash and fury updates still run afterwards.
        if (HpValue <= 0)
        {
            PlayerDies();
        }

        ChangeOutlineColor();
        // Started by name. Each call adds another 1.5 s timer that clears BatTu when it ends.
        StartCoroutine("BatTuPlayer");
        
        // Fury effects: rank 4+ shows FxFury2, ranks 2 to 3 show FxFury1, and above 40% HP both
        // are hidden.
        if (HpValue / MaxHp <= 0.4f)
        {
            if (dataPlayer.Rank >= 4)
            {
                FxFury2.SetActive(true);
            }
            else if (dataPlayer.Rank >= 2)
            {
                FxFury1.SetActive(true);
            }
        }
        else
        {
            FxFury2.SetActive(false);
            FxFury1.SetActive(false);
        }
    }

    /// <summary>
    /// Kills running tweens on the shared material, sets the outline black, then yoyos it to red 14
    /// times at 0.1 s each. An even loop count ends back on black after about 1.4 s.
    /// </summary>
    public void ChangeOutlineColor()
    {
        var m = OutlineObj;
        m.DOKill();
        m.SetColor("_OutlineColor", Color.black);
        m.DOColor(Color.red, "_OutlineColor", 0.1f).SetLoops(14, LoopType.Yoyo);

    }
    IEnumerator BatTuPlayer()
    {
        yield return new WaitForSeconds(1.5f);
        BatTu = false;
    }

    
    /// <summary>
    /// Freezes only the x position, so the body can still fall. It also hides the touch buttons and
    /// shows the lose screen after a delay.
    /// </summary>
    private void PlayerDies()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.char1_die_sfx);
        HpValue = 0;
        OnHPChanged?.Invoke(HpValue);
        PlayerMovement.die_bool = true;
        PlayerMovement.Rigidbody2D.velocity = Vector2.zero;
        PlayerMovement.Rigidbody2D.constraints = RigidbodyConstraints2D.FreezePositionX;
        PlayerMovement.Rigidbody2D.freezeRotation = true;
        GameData.Instance.HideEasyTouchBtn();
        StartCoroutine(ShowLose());
    }
    
    /// <summary>
    /// Calls API.ShowFull immediately and GameData.ShowLose after 3 s.
    /// </summary>
    IEnumerator ShowLose()
    {
        API.ShowFull();
        yield return new WaitForSeconds(3f);
        GameData.Instance.ShowLose();
    }    
    
    /// <summary>
    /// Reloads stats, clears the movement and action flags, and undoes the freeze from PlayerDies
    /// so play can resume.
    /// </summary>
    public void ResetPlayer()
    {
        LoadPlayerInFo();
        PlayerMovement.die_bool = false;
        PlayerMovement.Btn_Attack_bool = false;
        PlayerMovement.Btn_Jump_bool = false;
        PlayerMovement.Btn_JumpDown_bool = false;
        PlayerMovement.Falling_bool = false;
        PlayerMovement.benging_atk_bool = false;

        PlayerMovement.Btn_Left_bool = false;
        PlayerMovement.Btn_Right_bool = false;

        PlayerMovement.Can_AtkJump_bool = false;
        PlayerMovement.Attack_Jump_bool = false;

        PlayerMovement.Btn_JumpDash_bool = false;
        PlayerMovement.Btn_Skill_bool = false;
        PlayerMovement.Btn_SPell_bool = false;

        GameData.Instance.BgUnScollBool = false;
        GameData.Instance.CheckSwanpBee = false;
        GameData.Instance.Dem = 0;

        GameData.Instance.ShowEasyTouchBtn();
        _checkSpawnPoint = false;

        OutlineObj.SetColor("_OutlineColor", Color.black);
        FxFury2.SetActive(false);
        FxFury1.SetActive(false);

        BatTu = false;

        _manaShield = 1f;

        HpValue = MaxHp;
        PlayerMovement.Rigidbody2D.velocity = Vector2.zero;
        PlayerMovement.Rigidbody2D.drag = 0;
        // Clears the FreezePositionX set in PlayerDies, then keeps rotation frozen.
        PlayerMovement.Rigidbody2D.constraints = RigidbodyConstraints2D.None;
        PlayerMovement.Rigidbody2D.freezeRotation = true;
        
        OnHPChanged?.Invoke(HpValue);
    }
    
    /// <summary>
    /// After a boxdie death the player returns to CheckPoint. Otherwise they are nudged 0.5 up from
    /// where they fell.
    /// </summary>
    public void Continue()
    {
        if (!_checkSpawnPoint)
        {
            transform.position += Vector3.up*0.5f;
        }
        else
        {
            transform.position = CheckPoint;
        }

        ResetPlayer();
        GameData.Instance.ReSetBoundaries();
        // Level 4 is reloaded from turn 0 on continue.
        if (GameData.Instance.Level == 4)
        {
            GameData.Instance.turn = 0;
            GameData.Instance.LoadLevel(4);
        }



        // Gives 2 s of BatTu with the outline flash after respawning.
        StartCoroutine(BatTuStartGame());
    }

    IEnumerator BatTuStartGame()
    {
        BatTu = true;
        ChangeOutlineColor();
        yield return new WaitForSeconds(2f);
        BatTu = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("boxdie"))
        {
            // A hero already dead from a hit, whose body falls in, does not die a second time.
            if (!PlayerMovement.die_bool)
            {
                PlayerDies();
            }
            // Set even when the player is already dead, so Continue uses CheckPoint after any fall
            // into a boxdie trigger.
            _checkSpawnPoint = true;
        }
    }
}
