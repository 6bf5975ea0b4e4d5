/*
 * Runs timed callbacks for the player's animations: attack methods deal damage, combo methods pick
 * the next attack state, end methods clear flags on PlayerMovement, and effect methods spawn
 * pooled visual effects facing the player's direction. None of these private parameterless methods
 * is called from the shown code; on a MonoBehaviour they can be reached by name, as Unity
 * animation events do. All state lives in the referenced PlayerMovement, PlayerController and
 * PlayerAnimator, and damage comes from the static CreatDataJson.ListDataPlayer table.
 */
using System;
using PathologicalGames;
using UnityEngine;

public class EventAni : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before the first callback runs, since every method reads or writes through
    /// these references.
    /// </summary>
    public PlayerMovement PlayerMovement;
    public PlayerController PlayerController;
    public PlayerAnimator PlayerAnimator;
    /// <summary>
    /// One effect slot per move; each Effect method below reads only its own slot.
    /// </summary>
    public VectorEffect EffectAtk_1;
    public VectorEffect EffectAtk_2;
    public VectorEffect EffectAtk_3;
    public VectorEffect EffectAtk_4;
    public VectorEffect EffectDash_Atk;
    public VectorEffect Effect_Dash;
    public VectorEffect EffectJump_Dash;
    public VectorEffect EffectJump_Atk;
    public VectorEffect Effect_Skill;
    public VectorEffect Effect_Stuns;

   
    /// <summary>
    /// Deals the current character's base damage, looked up in ListDataPlayer by the static
    /// PlayerController.Ins.id, while the hit itself goes through the assigned PlayerController
    /// field; Attack2 to Attack4 do exactly the same.
    /// </summary>
    private void Attack1()
    {
        PlayerController.Attack_1(CreatDataJson.ListDataPlayer[PlayerController.Ins.id].Damage);
    }

    private void Attack2()
    {
        PlayerController.Attack_1(CreatDataJson.ListDataPlayer[PlayerController.Ins.id].Damage);
    }

    private void Attack3()
    {
        PlayerController.Attack_1(CreatDataJson.ListDataPlayer[PlayerController.Ins.id].Damage);
    }

    private void Attack4()
    {
        PlayerController.Attack_1(CreatDataJson.ListDataPlayer[PlayerController.Ins.id].Damage);
    }

    /// <summary>
    /// Same hit at 2.5 times base damage, so a character with Damage 40 deals 100.
    /// </summary>
    private void AttackSkill()
    {
        PlayerController.Attack_1(CreatDataJson.ListDataPlayer[PlayerController.Ins.id].Damage*2.5f);
    }

    /// <summary>
    /// Switches the animator to state 6 only if ComboBool is set when this runs; otherwise ani is
    /// left alone. ConnectAtk3 and ConnectAtk4 chain to 7 and 8 the same way.
    /// </summary>
    private void ConnectAtk2()
    {
        if (PlayerController.ComboBool)
        {
            PlayerAnimator.ani = 6;
        }
    }

    private void ConnectAtk3()
    {
        if (PlayerController.ComboBool)
        {
            PlayerAnimator.ani = 7;
        }
    }

    private void ConnectAtk4()
    {
        if (PlayerController.ComboBool)
        {
            PlayerAnimator.ani = 8;
        }
    }

    /// <summary>
    /// Clears the ground, jump and dash attack flags together, so whichever attack just ended, none
    /// of them stays set.
    /// </summary>
    private void EndAttack()
    {
        PlayerMovement.Btn_Attack_bool = false;
        PlayerMovement.JumpToIdle = false;
        PlayerMovement.Attack_Jump_bool = false;
        PlayerMovement.Attack_Dash_bool = false;



    }

    /// <summary>
    /// Always releases the skill button flag, but resets Falling_bool and JumpToIdle only when
    /// grounded, so a skill that ends in the air keeps its falling state; EndSPell follows the same
    /// rule for Btn_SPell_bool.
    /// </summary>
    private void EndSkill()
    {
        PlayerMovement.Btn_Skill_bool = false;
        if (PlayerMovement.IsGrounded)
        {
            PlayerMovement.Falling_bool = false;
            PlayerMovement.JumpToIdle = false;
        }  
    }

    private void EndSPell()
    {
        PlayerMovement.Btn_SPell_bool = false;
        if (PlayerMovement.IsGrounded)
        {
            PlayerMovement.Falling_bool = false;
            PlayerMovement.JumpToIdle = false;
        }  
    }

    /// <summary>
    /// Clears attack, jump, dash and Status_luot_bool flags in one call, a wider reset than
    /// EndAttack.
    /// </summary>
    private void EndBeing()
    {
        PlayerMovement.benging_atk_bool = false;
        PlayerMovement.Btn_Jump_bool = false;
        PlayerMovement.Btn_Attack_bool =false;
        PlayerMovement.Attack_Jump_bool = false;
        PlayerMovement.Status_luot_bool = false;
        PlayerMovement.Attack_Dash_bool = false;
    }

    private void JumpBool()
    {
        PlayerMovement.JumpToIdle = false;
        PlayerMovement.Btn_Attack_bool = false;
    }

    /// <summary>
    /// Sets JumpToIdle only when no attack, left or right button flag is set; with any of them
    /// held, the flag keeps its previous value.
    /// </summary>
    private void JumpToIdle()
    {
        if (!PlayerMovement.Btn_Attack_bool&&!PlayerMovement.Btn_Left_bool&&!PlayerMovement.Btn_Right_bool)
        {
            PlayerMovement.JumpToIdle = true;
        }
    }
    
    /// <summary>
    /// Spawns the prefab from the effects pool at the anchor's world position with no rotation,
    /// then parents it to TransParent when one is set so it follows that transform; EffectAtk2
    /// through EffectJumpDash repeat this with their own slots.
    /// </summary>
    private void EffectAtk1()
    {
        var go = GameData.Instance.effects.Spawn(EffectAtk_1.Prefaps,EffectAtk_1.PosPrefaps.position, Quaternion.identity);
        if (EffectAtk_1.TransParent!=null)
        {
            go.transform.SetParent(EffectAtk_1.TransParent);
        }
        // Facing is set after parenting, so the angles are relative to the parent: a Y of 180
        // mirrors the effect when the player faces left, and 0 lines it up with the parent, or
        // with world axes when there is none.
        if (!PlayerMovement.PlayerLookRight)
        {
            go.transform.localEulerAngles = new Vector3(0,180,0);
        }
        else
        {
            go.transform.localEulerAngles = new Vector3(0,0,0);
        }
    }
    
    private void EffectAtk2()
    {
        var go = GameData.Instance.effects.Spawn(EffectAtk_2.Prefaps,EffectAtk_2.PosPrefaps.position, Quaternion.identity);
        if (EffectAtk_2.TransParent!=null)
        {
            go.transform.SetParent(EffectAtk_2.TransParent);
        }
        if (!PlayerMovement.PlayerLookRight)
        {
            go.transform.localEulerAngles = new Vector3(0,180,0);
        }
        else
        {
            go.transform.localEulerAngles = new Vector3(0,0,0);
        }
    }
    
    private void EffectAtk3()
    {
        var go =GameData.Instance.effects.Spawn(EffectAtk_3.Prefaps,EffectAtk_3.PosPrefaps.position, Quaternion.identity);
        if (EffectAtk_3.TransParent!=null)
        {
            go.transform.SetParent(EffectAtk_3.TransParent);
        }
        if (!PlayerMovement.PlayerLookRight)
        {
            go.transform.localEulerAngles = new Vector3(0,180,0);
        }
        else
        {
            go.transform.localEulerAngles = new Vector3(0,0,0);
        }
    }
    
    private void EffectAtk4()
    {
        var go =GameData.Instance.effects.Spawn(EffectAtk_4.Prefaps,EffectAtk_4.PosPrefaps.position, Quaternion.identity);
        if (EffectAtk_4.TransParent!=null)
        {
            go.transform.SetParent(EffectAtk_4.TransParent);
        }
        if (!PlayerMovement.PlayerLookRight)
        {
            go.transform.localEulerAngles = new Vector3(0,180,0);
        }
        else
        {
            go.transform.localEulerAngles = new Vector3(0,0,0);
        }
    }
    
    private void EffectDashAtk()
    {
        var go = GameData.Instance.effects.Spawn(EffectDash_Atk.Prefaps,EffectDash_Atk.PosPrefaps.position, Quaternion.identity);
        if (EffectDash_Atk.TransParent!=null)
        {
            go.transform.SetParent(EffectDash_Atk.TransParent);
        }
        if (!PlayerMovement.PlayerLookRight)
        {
            go.transform.localEulerAngles = new Vector3(0,180,0);
        }
        else
        {
            go.transform.localEulerAngles = new Vector3(0,0,0);
        }
    }
    
    private void EffectDash()
    {
        var go =GameData.Instance.effects.Spawn(Effect_Dash.Prefaps,Effect_Dash.PosPrefaps.position, Quaternion.identity);
        if (Effect_Dash.TransParent!=null)
        {
            go.transform.SetParent(Effect_Dash.TransParent);
        }
        if (!PlayerMovement.PlayerLookRight)
        {
            go.transform.localEulerAngles = new Vector3(0,180,0);
        }
        else
        {
            go.transform.localEulerAngles = new Vector3(0,0,0);
        }
    }
    
    private void EffectJumpAtk()
    {
        var go = GameData.Instance.effects.Spawn(EffectJump_Atk.Prefaps,EffectJump_Atk.PosPrefaps.position, Quaternion.identity);
        if (EffectJump_Atk.TransParent!=null)
        {
            go.transform.SetParent(EffectJump_Atk.TransParent);
        }
        if (!PlayerMovement.PlayerLookRight)
        {
            go.transform.localEulerAngles = new Vector3(0,180,0);
        }
        else
        {
            go.transform.localEulerAngles = new Vector3(0,0,0);
        }
    }
    
    private void EffectSkill()
    {
        var go = GameData.Instance.effects.Spawn(Effect_Skill.Prefaps,Effect_Skill.PosPrefaps.position, Quaternion.identity);
        if (Effect_Skill.TransParent!=null)
        {
            go.transform.SetParent(Effect_Skill.TransParent);
        }
        if (!PlayerMovement.PlayerLookRight)
        {
            go.transform.localEulerAngles = new Vector3(0,180,0);
        }
        else
        {
            go.transform.localEulerAngles = new Vector3(0,0,0);
        }
    }
    
    private void EffectJumpDash()
    {
        var go =GameData.Instance.effects.Spawn(EffectJump_Dash.Prefaps,EffectJump_Dash.PosPrefaps.position, Quaternion.identity);
        if (EffectJump_Dash.TransParent!=null)
        {
            go.transform.SetParent(EffectJump_Dash.TransParent);
        }
        if (!PlayerMovement.PlayerLookRight)
        {
            go.transform.localEulerAngles = new Vector3(0,180,0);
        }
        else
        {
            go.transform.localEulerAngles = new Vector3(0,0,0);
        }
    }

    private void EffectStuns()
    {
    }
    

    /// <summary>
    /// Inspector slot for one effect: Prefaps is the prefab to spawn, PosPrefaps supplies the spawn
    /// position, and TransParent, if set, becomes the spawned object's parent.
    /// </summary>
    [Serializable]
    public class VectorEffect
    {
        public GameObject Prefaps;
        public Transform TransParent;
        public Transform PosPrefaps;
    }
}
