/*
 * Bounce pad: when an airborne player touches it, it replays a hit animation, plays a sound and an
 * effect, and launches the player straight up at JumpFoce. A coroutine returns the skeleton to
 * idle afterwards. The handle kept in change lets a new bounce cancel a pending reset, so an
 * earlier timer can't cut the new animation short.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Ob16_Controller : ItemBase
{
    [SpineAnimation] public string idle;
    [SpineAnimation] public string StatusBat;
    [SerializeField] private SkeletonAnimation skeletonAnimation;
    private Coroutine change;
    public float JumpFoce = 25;

    private void OnEnable()
    {
        skeletonAnimation.AnimationName = idle;
        
        // Launch speed is taken from Id, or 18 when Id is zero, so the serialized 25 is
        // overwritten on every enable.
        JumpFoce = Id;
        if (JumpFoce == 0)
        {
            JumpFoce = 18;
        }
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && PlayerController.Ins.PlayerMovement.IsGrounded == false)
        {
            // Clearing the name first makes StatusBat start over on each bounce, even if it is
            // already the current animation.
            skeletonAnimation.AnimationName = string.Empty;
            skeletonAnimation.AnimationName = StatusBat;
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.obj_Jump_flower);
            // This replaces the whole velocity, so any horizontal speed the player had is lost.
            PlayerController.Ins.PlayerMovement.Rigidbody2D.velocity = new Vector2(0, JumpFoce);
            GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.EF_Obj16,transform.localPosition + Vector3.up * 0.3f, Quaternion.identity);
            PlayerController.Ins.PlayerMovement.Btn_Jump_bool = true;
            PlayerController.Ins.PlayerMovement.DJ_available = false;
            PlayerController.Ins.PlayerMovement.Falling_bool = false;
            if (change != null)
            {
                StopCoroutine(change);
            }
            change = StartCoroutine(SetAnimationIdle());
            
        }
    }
    IEnumerator SetAnimationIdle()
    {
        yield return new WaitForSeconds(.65f);
        skeletonAnimation.AnimationName = idle;
    }
}
