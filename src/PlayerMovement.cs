/*
 * Drives a 2D character's run, double-tap dash, jump, double jump and drop-through from keyboard
 * keys or public button methods, which set flags that Update and FixedUpdate read. Update reads
 * the keyboard, refreshes IsGrounded with a box cast, clears jump state on landing and switches
 * gravity between zero and the stored scale. FixedUpdate turns the held direction flags into the
 * Rigidbody2D's horizontal velocity and turns the mesh with a tween. Dashes, jump timing and
 * drop-through are timed with coroutines that set the body directly and later clear the flags,
 * while attack, skill and spell presses go to the PlayerController on the same object.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class PlayerMovement : MonoBehaviour
{
    /// <summary>
    /// Input and state flags shared by all methods here; Luot_bool_left and Luot_bool_right mark a
    /// first tap waiting for a second, and Status_luot_bool is set while a dash runs.
    /// </summary>
    public bool Btn_Left_bool, Btn_Right_bool, Status_luot_bool, Luot_bool_left, Luot_bool_right, Btn_Jump_bool, Btn_JumpDown_bool, Btn_JumpDash_bool, PlayerLookRight, Falling_bool,
         JumpToIdle, Btn_Attack_bool, Attack_Jump_bool, Attack_Dash_bool, Can_AtkJump_bool,
         Btn_Skill_bool, Btn_SPell_bool, DJ_available, die_bool, benging_atk_bool;
    public int _ani;
    public Vector2 SpeedDash;
    /// <summary>
    /// gravityScale holds the body's scale read in Start so code that zeroes gravity can restore
    /// it; JumpUp becomes 0, 1 or 2 for a ground jump, double jump or dash jump, and 0 again on
    /// landing.
    /// </summary>
    public float SpeedRun, JumpForce, gravityScale, JumpUp;
    /// <summary>
    /// Offset from the transform and size of the box that Update casts for the ground check.
    /// </summary>
    public Vector3 Vec2PostCast, Vec2SizeBoxCast;

    /// <summary>
    /// When false, the second-jump branch of Button_Jump_press is never taken.
    /// </summary>
    public bool DoubleJump = true;
    public LayerMask GroundMask;

    public bool IsGrounded;
    /// <summary>
    /// Horizontal speed a dash sets on the body, negated for a left dash.
    /// </summary>
    [SerializeField]
    int LuotVeclocityX = 12;

    public GameObject BongPlayer;
    /// <summary>
    /// Copy of the body's velocity taken in FixedUpdate; Update reads its y from the last physics
    /// step to spot the fall after a jump.
    /// </summary>
    Vector3 _veclocity;
    public Rigidbody2D Rigidbody2D;
    /// <summary>
    /// Holds the BoxCollider2D that JumpDown turns off for 0.25 seconds.
    /// </summary>
    public GameObject BoxDung;

    PlayerController playerController;

    /// <summary>
    /// Handle of the running Luot_bool coroutine, kept so a new first tap can restart its 0.2
    /// second window instead of stacking timers.
    /// </summary>
    Coroutine LuotChane;

    /// <summary>
    /// Set from dash start until 0.25 seconds after LuotEnd clears Status_luot_bool, so a new dash
    /// can begin no sooner than 0.5 seconds after the last one started.
    /// </summary>
    bool _activeLuot;
    #region MonoBehaviour
    void Start()
    {
        Rigidbody2D = GetComponent<Rigidbody2D>();
        playerController = GetComponent<PlayerController>();
        gravityScale = Rigidbody2D.gravityScale;
    }

    void Update()
    {
        InPutKeyboardControll();

        // The cast has zero distance, so it only tests for GroundMask colliders overlapping the
        // box at the player's position plus Vec2PostCast.
        IsGrounded = Physics2D.BoxCast(transform.position + Vec2PostCast, Vec2SizeBoxCast, 360, Vector2.zero, 0, GroundMask);


        if(IsGrounded)
        {
            // First grounded frame after Falling_bool was set: jump, dash-jump and double-jump
            // state are cleared so the next jump starts from the ground branch.
            if (Falling_bool)
            {
                Falling_bool = false;
                Btn_Jump_bool = false;
                JumpUp = 0f;
                Can_AtkJump_bool = false;
                Btn_JumpDash_bool = false;
                DJ_available = false;
            }
            // Gravity is zero while standing on ground with no move or jump flag; any of these
            // flags leaves the scale as it was.
            if (!Btn_Right_bool && !Btn_Left_bool && !Btn_Jump_bool && !Btn_JumpDown_bool)
            {
                Rigidbody2D.gravityScale = 0;
            }
        }
        else if(Btn_Jump_bool && _veclocity.y < 0)
        {
            // Airborne after a jump and moving down: Falling_bool arms the landing reset above.
            Falling_bool = true;
        }
        else if (!Status_luot_bool && !Attack_Jump_bool
            && !Btn_SPell_bool && !Btn_Skill_bool)
        {
            // Other airborne cases restore gravity unless a dash, jump attack, skill or spell is
            // holding it.
            Rigidbody2D.gravityScale = gravityScale;
        }

    }

    void FixedUpdate()
    {
        // While dead or while benging_atk_bool is set, the body's velocity is not touched here.
        if (die_bool || benging_atk_bool)
        {
            return;
        }
        // Works on a copy written back once at the end, so y keeps its physics value unless the
        // grounded branch zeroes it.
        _veclocity = Rigidbody2D.velocity;


        // Left is checked before right, so holding both runs left; attack, skill, spell and dash
        // flags block steering, which keeps a dash's velocity from being overwritten.
        if (Btn_Left_bool && !Btn_Attack_bool && !Btn_Skill_bool && !Btn_SPell_bool && !benging_atk_bool && !Status_luot_bool)
        {
            _veclocity.x = -SpeedRun;

            if(PlayerLookRight)
            {
                PlayerLookRight = false;
                // DOKill stops a turn still in progress before the new 0.3 second rotation starts.
                PlayerController.Ins.PlayerAnimator.MeshAni.transform.DOKill(false);
                PlayerController.Ins.PlayerAnimator.MeshAni.transform.DORotate(new Vector3(0, -180, 0), 0.3f); 
            }
        }
        else if (Btn_Right_bool && !Btn_Attack_bool && !Btn_Skill_bool && !Btn_SPell_bool && !benging_atk_bool && !Status_luot_bool)
        {
            _veclocity.x = SpeedRun;
            if(!PlayerLookRight)
            {
                PlayerLookRight = true;
                PlayerController.Ins.PlayerAnimator.MeshAni.transform.DOKill(false);
                PlayerController.Ins.PlayerAnimator.MeshAni.transform.DORotate(new Vector3(0, 0, 0), 0.3f);

            }
        }
        else if (IsGrounded && !Btn_Jump_bool && !Status_luot_bool)
        {
            // On ground with no input, jump or dash, both axes are zeroed so the player stops at
            // once.
            _veclocity = new Vector2(0,0);
        }
        else
        {
            //xụ ly vật lý gravity
            _veclocity.x = Mathf.MoveTowards(_veclocity.x, 0, 0);
        }

        Rigidbody2D.velocity = _veclocity;
    }
    #endregion

    #region Ham Input
    void InPutKeyboardControll()
    {

        // Arrow keys press and release the direction buttons, Down release drops through, X jumps,
        // Z attacks, and C, V and B pass GameData's button transforms to the skill and spells.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            Button_Left_Press();
        }
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            Button_Left_Up();
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            Button_Right_Press();
        }
        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            Button_Right_Up();
        }
        if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            Button_JumpDown_press();
        }
        if (Input.GetKeyDown(KeyCode.X))
        {
            Button_Jump_press();
        }
        if (Input.GetKeyDown(KeyCode.Z))
        {
            Button_Attack_Press();
        }
        if (Input.GetKeyDown(KeyCode.C))
        {
            Button_Skill_Press(GameData.Instance.BtnSkill.transform);
        }
        if (Input.GetKeyDown(KeyCode.V))
        {
            Button_SPell_Press(GameData.Instance.BtnSPell1.transform);
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            Button_SPell2_Press(GameData.Instance.BtnSPell2.transform);
        }
    }
    #endregion

    #region Move Player
    IEnumerator Luot_bool()
    {
        // Window for the second tap of a dash; after 0.2 seconds both first-tap marks are cleared.
        yield return new WaitForSeconds(0.2f);
        Luot_bool_right = false;
        Luot_bool_left = false;
    }

    /// <summary>
    /// Example: a left tap at 0 s sets Luot_bool_left; a second left tap at 0.15 s finds it still
    /// set and starts a dash, while one at 0.25 s finds it cleared and only opens a new window.
    /// </summary>
    public void Button_Left_Press()
    {
        // With a skill or spell running the press is ignored entirely, so Btn_Left_bool stays
        // unset.
        if(Btn_SPell_bool || Btn_Skill_bool)
        {
            return;
        }

        // Attack flags are cancelled and the held direction is set even when a dash or death then
        // stops the dash logic below.
        Btn_Attack_bool = false;
        Attack_Jump_bool = false;
        Attack_Dash_bool = false;
        Btn_Left_bool = true;

        if (Status_luot_bool || die_bool)
        {
            return;
        }
        // Pressing left discards a pending right tap, so alternating directions never dashes.
        Luot_bool_right = false;

        //Co bool
        if (Luot_bool_left && !Btn_Skill_bool && !benging_atk_bool && !_activeLuot)
        {
            Luot_bool_left = false;
            Status_luot_bool = true;
            Btn_JumpDash_bool = false;
            _activeLuot = true;
            // Zero gravity and zero y keep the dash level for its 0.25 seconds.
            Rigidbody2D.gravityScale = 0;

            //add lực đẩy vào

            Rigidbody2D.velocity = new Vector2(-LuotVeclocityX, 0);
            // LuotEnd restores gravity and ends the dash after 0.25 seconds.
            StartCoroutine("LuotEnd");
        }
        //lần đầu tiên
        else
        {
            Luot_bool_left = true;
            // Restarting the timer gives each first tap a full 0.2 seconds.
            if (LuotChane != null)
            {
                StopCoroutine(LuotChane);
            }
            LuotChane = StartCoroutine(Luot_bool());
        }
    }


    /// <summary>
    /// Release only clears the held flag; a dash already running carries on.
    /// </summary>
    public void Button_Left_Up()
    {
        Btn_Left_bool = false;
        JumpToIdle = false;

    }
    /// <summary>
    /// Mirror of Button_Left_Press with the sides and the dash sign swapped.
    /// </summary>
    public void Button_Right_Press()
    {

        if (Btn_SPell_bool || Btn_Skill_bool)
        {
            return;
        }

        Btn_Attack_bool = false;
        Attack_Jump_bool = false;
        Attack_Dash_bool = false;
        Btn_Right_bool = true;

        if (Status_luot_bool || die_bool)
        {
            return;
        }

        Luot_bool_left = false;

        //Co bool
        if (Luot_bool_right && !Btn_Skill_bool && !benging_atk_bool && !_activeLuot)
        {
            Luot_bool_right = false;
            Status_luot_bool = true;
            Btn_JumpDash_bool = false;
            _activeLuot = true;
            Rigidbody2D.gravityScale = 0;

            //add lực đẩy vào
            Rigidbody2D.velocity = new Vector2(LuotVeclocityX, 0);
            StartCoroutine("LuotEnd");
        }
        //lần đầu tiên
        else
        {
            Luot_bool_right = true;
            if (LuotChane != null)
            {
                StopCoroutine(LuotChane);
            }
            LuotChane = StartCoroutine(Luot_bool());
        }
    }
    public void Button_Right_Up()
    {
        Btn_Right_bool = false;
        JumpToIdle = false;
    }

    /// <summary>
    /// Ends a dash: gravity back, velocity zeroed unless the dash became a jump, grounded jump
    /// flags cleared, then after another 0.25 seconds the lock on a new dash is released.
    /// </summary>
    IEnumerator LuotEnd()
    {
        yield return new WaitForSeconds(0.25f);
        Rigidbody2D.gravityScale = gravityScale;
        if (!Btn_JumpDash_bool)
        {
            Rigidbody2D.velocity = Vector2.zero;
        }

        if (IsGrounded)
        {
            Btn_Jump_bool = false;
            JumpToIdle = false;
        }

        Status_luot_bool = false;
        yield return new WaitForSeconds(0.25f);
        _activeLuot = false;
    }

    /// <summary>
    /// Three cases in order: jump out of a dash, first jump from the ground, second jump in the
    /// air; a press fitting none still restores gravity, hides BongPlayer and plays the jump sound.
    /// </summary>
    public void Button_Jump_press()
    {
        if (die_bool || benging_atk_bool)
        {
            return;
        }

        if (Attack_Dash_bool)
        {
            return;
        }

        if(Btn_Skill_bool || Btn_SPell_bool)
        {
            return;
        }

        Btn_Attack_bool = false;
        BongPlayer.SetActive(false);
        Rigidbody2D.gravityScale = gravityScale;

        SoundController.Instance.PlaySound(SoundController.Instance.Sound.char1_jump_sfx, 1f) ;

        // Dash jump halves x and uses 1.5 times JumpForce; with a dash speed of 12 and JumpForce
        // 10 the velocity becomes (6, 15).
        if (Status_luot_bool && !Btn_Jump_bool)
        {
            JumpUp = 2;
            Btn_Jump_bool = true;
            Btn_JumpDash_bool = true;
            Rigidbody2D.velocity = new Vector2(Rigidbody2D.velocity.x * 0.5f, JumpForce * 1.5f);
        }
        else if (IsGrounded && !DJ_available)
        {
            // DJ_available is set only by a ground jump, so walking off a ledge gives no double
            // jump.
            JumpUp = 0;
            Btn_Jump_bool = true;
            Rigidbody2D.velocity = new Vector2(Rigidbody2D.velocity.x, JumpForce);
            DJ_available = true;
            // BtnJumpbool sets Falling_bool after 0.5 seconds, arming the landing reset in Update.
            StartCoroutine("BtnJumpbool");

        }
        else if (DoubleJump && DJ_available && !Status_luot_bool)
        {
            JumpUp = 1;
            Btn_Jump_bool = true;
            DJ_available = false;
            // Spawns the double-jump effect from the effects pool at the player's position.
            Transform eff = PathologicalGames.PoolManager.Pools[PrefapPool.effects].Spawn(TagAndPrefaps.Ins._effects.JumpDouble);
            eff.transform.position = transform.position;
            Rigidbody2D.velocity = new Vector2(Rigidbody2D.velocity.x, JumpForce );
            // Restarting the timer gives the second jump its own 0.5 seconds before Falling_bool
            // is set.
            StopCoroutine("BtnJumpbool");
            StartCoroutine("BtnJumpbool");
        }
    }

    /// <summary>
    /// One cached wait object reused by every BtnJumpbool run.
    /// </summary>
    WaitForSeconds tm = new WaitForSeconds(0.5f);

    IEnumerator BtnJumpbool()
    {
        yield return tm;
        Falling_bool = true;
    }
    public void Button_JumpDown_press()
    {
        // Drop-through is refused while attacking, jumping, dead, casting or while
        // benging_atk_bool is set.
        if(Btn_Attack_bool || Btn_Jump_bool || die_bool 
            || Btn_Skill_bool || Btn_SPell_bool || benging_atk_bool)
        {
            return;
        }

        Rigidbody2D.gravityScale = gravityScale;
        // Casts 3 units down from half a unit below the player; each GroundMask hit tagged Ground
        // starts its own JumpDown, so two such colliders start two overlapping runs.
        RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position + Vector3.down * 0.5f, Vector2.down, 3, GroundMask);
        foreach (RaycastHit2D hit in hits)
        {
            if (hit)
            {
                if (hit.collider.tag.Equals("Ground"))
                {
                    StartCoroutine(JumpDown());
                }

            }
        }
    }

    IEnumerator JumpDown()
    {
        // With the BoxDung collider off the player can fall through; Btn_Jump_bool keeps Update
        // from zeroing gravity, and the player is detached from any parent.
        BoxDung.GetComponent<BoxCollider2D>().enabled = false;
        Btn_Jump_bool = true;
        transform.SetParent(null);
        yield return new WaitForSeconds(0.25f);
        BoxDung.GetComponent<BoxCollider2D>().enabled = true;
    }
    public void Button_Attack_Press()
    {
        // Attack, skill and spell presses are passed unchanged to PlayerController.
        playerController.Button_Attack_Press();
    }

    public void Button_Skill_Press(Transform trans)
    {
        playerController.Button_Skill_Press(trans);
    }

    public void Button_SPell_Press(Transform trans)
    {
        playerController.Button_SPell_Press(trans);
    }

    public void Button_SPell2_Press(Transform trans)
    {
        playerController.Button_SPell2_Press(trans);
    }

    /// <summary>
    /// Coroutines stop on disable, so LuotEnd's dash state and lock are cleared here or moving and
    /// dashing would stay blocked after re-enable; Update gives gravity back once no dash is set.
    /// </summary>
    private void OnDisable()
    {
        Status_luot_bool = false;
        _activeLuot = false;
    }
    #endregion
}
