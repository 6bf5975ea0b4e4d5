/*
 * Checkpoint. Its skeleton animates only while the player is within one screen width of it
 * horizontally. When the player touches it, it switches to a looping Idle animation, plays a sound
 * and stores a respawn point half a unit above it on the player.
 */
using UnityEngine;
using Spine.Unity;
using System;
using Random = UnityEngine.Random;

public class Ob20Controller : ItemBase
{
    [SpineAnimation] public string Prepare;
    [SpineAnimation] public string Active;
    [SpineAnimation] public string Idle;
    private SkeletonAnimation SkeletonAnimation;
    private bool active;

    private void Awake()
    {
        SkeletonAnimation = GetComponent<SkeletonAnimation>();
    }

    void Update()
    {
        var diff =
            Math.Abs(transform.position.x - PlayerController.Ins.transform.position.x);
        // orthographicSize times the aspect ratio is half the view width, so doubling it gives one
        // full screen width. A distance exactly equal to that changes nothing.
        if (diff < Camera.main.orthographicSize * Screen.width / Screen.height * 2 && !active)
        {
            active = true;
            SkeletonAnimation.enabled = true;
            SkeletonAnimation.AnimationName = Prepare;
        }
        else if (active && diff > Camera.main.orthographicSize * Screen.width / Screen.height * 2)
        {
            active = false;
            SkeletonAnimation.enabled = false;
        }

    }

    private void OnEnable()
    {
        SkeletonAnimation.AnimationName = Prepare;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            SkeletonAnimation.loop = true;
            SkeletonAnimation.AnimationName = Idle;
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.obj_checkpoint_sfx);
            other.GetComponent<PlayerController>().CheckPoint = transform.position + Vector3.up * .5f;
            
        }
    }
}
