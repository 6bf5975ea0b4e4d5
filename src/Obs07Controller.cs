using System;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// A timed Spine hazard that runs a 2.5-second cycle while the player is within 8 units on x. For
/// the first 1.5 seconds it idles with its box collider off; after that it plays the Active
/// animation with the collider on.
/// </summary>
public class Obs07Controller : ObsController
{
    [SpineAnimation] public string Active;
    [SpineAnimation] public string Idle;

    private SkeletonAnimation _skeletonAnimation;
    private float _time;
    private BoxCollider2D box;
    public bool active;
    private void Awake()
    {
        _skeletonAnimation = GetComponent<SkeletonAnimation>();
        box = GetComponent<BoxCollider2D>();

    }
    private void OnEnable()
    {
        active = false;
        _skeletonAnimation.enabled = false;
        _skeletonAnimation.AnimationName = Idle;
        box.enabled = false;
        _time = 0;
    }
    private void Update()
    {
        float checkDis = Math.Abs(transform.position.x - PlayerController.Ins.transform.position.x);

        if (checkDis < 8 && !active)
        {
            active = true;
            _skeletonAnimation.enabled = true;

        }
        else if (active && checkDis > 8)
        {
            active = false;
            _skeletonAnimation.enabled = false;
        }

        // Beyond 8 units the timer is paused, not reset, so the cycle resumes where it stopped.
        if (checkDis > 8)
        {
            return;
        }

        _time += Time.deltaTime;
        if (_time >= 2.5f)
        {
            _time = 0;
            _skeletonAnimation.loop = true;
            _skeletonAnimation.AnimationName = Idle;
            box.enabled = false;
        }
        else if (_time > 1.5f && !box.enabled)
        {
            _skeletonAnimation.loop = false;
            _skeletonAnimation.AnimationName = Active;
            box.enabled = true;
        }
    }
}
