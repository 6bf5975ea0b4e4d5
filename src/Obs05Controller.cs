using System;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

/// <summary>
/// A Spine trap that animates only while within one camera width of the player. It bites the player
/// once and switches to ClosePrepare, which blocks further hits.
/// </summary>
public class Obs05Controller : ObsController
{
    [SpineAnimation]
    public string OpenPrepare;
    [SpineAnimation]
    public string ClosePrepare;

    private SkeletonAnimation _skeletonAnimation;

    private bool active;
    private void Awake()
    {
        _skeletonAnimation = GetComponent<SkeletonAnimation>();
    }
    private void OnEnable()
    {
        _skeletonAnimation.AnimationName = OpenPrepare;
        active = false;
        _skeletonAnimation.enabled = false;
    }
    private void Update()
    {
        float checkDis = Math.Abs(transform.position.x - PlayerController.Ins.transform.position.x);
        
        // Coming back into range sets OpenPrepare again, so a closed trap re-arms after the player
        // leaves and returns.
        if (checkDis < Camera.main.orthographicSize * Screen.width / Screen.height * 2 && !active)
        {
            active = true;
            _skeletonAnimation.enabled = true;
            _skeletonAnimation.AnimationName = OpenPrepare;
      
        }
        else if (active && checkDis > Camera.main.orthographicSize * Screen.width / Screen.height * 2)
        {
            active = false;
            _skeletonAnimation.enabled = false;
        }
    }
    public override void OnTriggerEnter2D(Collider2D other)
    {

        // Checking the animation name makes each arming a one-shot: after the first hit the trap
        // holds ClosePrepare until it is re-enabled or re-armed by Update.
        if (other.CompareTag("Player") && _skeletonAnimation.AnimationName != ClosePrepare)
        {
            // The base call applies the contact damage to the player.
            base.OnTriggerEnter2D(other);

            SoundController.Instance.PlaySound(SoundController.Instance.Sound.E_Bee_atk_sfx);
            _skeletonAnimation.AnimationName = ClosePrepare;
            GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.obs05_Trap_EF, transform.position, Quaternion.identity);
        }
    }
}
