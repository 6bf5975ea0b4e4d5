/*
 * A destructible obstacle with hit points. It plays its Spine idle only while near the player,
 * loses HP through XuLyHp with a red flash, switches to its Die animation at zero, and hurts the
 * player on contact while alive.
 */
using PathologicalGames;
using Spine.Unity;
using System;
using UnityEngine;

public class Obs01Controller : ObsController
{
    [SpineAnimation] public string idle;
    [SpineAnimation] public string Die;
    private SkeletonAnimation SkeletonAnimation;
    private float MaxHp;
    public float HP;
    private bool isDie;
    private bool active;
    private void Awake()
    {
        SkeletonAnimation = GetComponent<SkeletonAnimation>();
        // The HP set in the Inspector is kept as the value restored on each enable.
        MaxHp = HP;
    }

    private void OnEnable()
    {
        HP = MaxHp;
        isDie = false;
        active = false;
        SkeletonAnimation.enabled = false;
    }

    private void Update()
    {
        float checkDis = Math.Abs(transform.position.x - PlayerController.Ins.transform.position.x);
        
        // The threshold is the camera's full visible width. The float multiply runs first, so
        // there is no integer division: a size of 5 at 1920x1080 gives about 17.8 units.
        if (checkDis < Camera.main.orthographicSize * Screen.width / Screen.height * 2 && !isDie && !active)
        {
            active = true;
            SkeletonAnimation.enabled = true;

            SkeletonAnimation.loop = true;
            SkeletonAnimation.AnimationName = idle;
        }
        else if (active && checkDis > Camera.main.orthographicSize * Screen.width / Screen.height * 2)
        {
            active = false;
            SkeletonAnimation.enabled = false;
        }
    }

    public override void XuLyHp(float Dame)
    {
        if (isDie)
        {
            return;
        }

        base.XuLyHp(Dame);

        EnemyDie(Dame);

        // Stops the previous flash before starting a new one, so two DoiMau runs do not interleave
        // their colours.
        if (Chage != null)
        {
            StopCoroutine(Chage);
        }
        Chage = StartCoroutine(DoiMau());
    }

    private void EnemyDie(float Dame)  
    {
        HP -= Dame;

        if (HP <= 0)      
        {
            isDie = true;
            SkeletonAnimation.loop = false;
            SkeletonAnimation.AnimationName = Die;

        }
    }
    public override void OnTriggerEnter2D(Collider2D other)
    {

        if (isDie)
        {
            return;
        }

        base.OnTriggerEnter2D(other);

        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerController>().XuLyMauPlayer(-Dame);
          
        }
    }
}
