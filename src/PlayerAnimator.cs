/*
 * On each physics step, turns the flags of a PlayerMovement into one integer animation state and
 * writes it to the Animator parameter "ani". Checks run in priority order: death, then
 * Status_luot_bool, then benging_atk_bool, spell, skill, jump and falling, and finally walking or
 * idle. The Animator comes from MeshAni in Start, and playerMovement is filled from the same
 * GameObject in the editor.
 */
using UnityEngine;

public class PlayerAnimator : MonoBehaviour
{
    public GameObject MeshAni;
    private Animator animator;
    public int ani;
    public PlayerMovement playerMovement;
    /// <summary>
    /// Runs when the component is loaded or edited in the editor, taking the reference from this
    /// GameObject.
    /// </summary>
    void OnValidate()
    {
        playerMovement = GetComponent<PlayerMovement>();
    }
    void Start()
    {
        animator = MeshAni.GetComponent<Animator>();
    }

    void FixedUpdate()
    {
        AnimationControll();
    }

    void AnimationControll()
    {
        if (!playerMovement.die_bool)
        {
            if (!playerMovement.Status_luot_bool)
            {
                if (playerMovement.benging_atk_bool)
                {
                    ani = 9;
                }
                else if (!playerMovement.Btn_SPell_bool)
                {
                    if (!playerMovement.Btn_Skill_bool)
                    {
                        // If the attack button is held and no earlier branch matched, ani is left
                        // unassigned and keeps its previous value.
                        if (!playerMovement.Btn_Attack_bool)
                        {
                            if (playerMovement.Btn_Jump_bool)
                            {
                                if (playerMovement.Falling_bool && !playerMovement.Btn_JumpDash_bool)
                                {
                                    ani = 3;
                                }
                                else
                                {
                                    animator.SetFloat("JumpUp", playerMovement.JumpUp);
                                    ani = 2;
                                }
                            }
                            else if (Mathf.Abs(playerMovement.Rigidbody2D.velocity.y) > 2f && !playerMovement.IsGrounded && !playerMovement.Btn_JumpDash_bool)
                            {
                                // The player is airborne and moving vertically faster than 2, for
                                // example velocity.y of -3 while not grounded, so this shows the
                                // fall state and hides BongPlayer. A vertical speed of 1.5 falls
                                // through to the grounded branch below.
                                playerMovement.BongPlayer.SetActive(false);
                                ani = 3;
                            }
                            else
                            {
                                playerMovement.BongPlayer.SetActive(true);
                                if (playerMovement.Btn_Right_bool || playerMovement.Btn_Left_bool)
                                {
                                    ani = 1;
                                }
                                else
                                {
                                    // With no horizontal input, JumpToIdle picks 4 instead of 0.
                                    ani = playerMovement.JumpToIdle ? 4 : 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        ani = 12;
                    }
                }
                else
                {
                    ani = 11;
                }
            }
            else if (playerMovement.Btn_Attack_bool && !playerMovement.Btn_Jump_bool)
            {
                ani = 14;
            }
            else
            {
                ani = 13;
            }
        }
        else
        {
            ani = 10;
        }

        animator.SetInteger("ani", ani);
    }
}
