using UnityEngine;
using Spine;
using Spine.Unity;
using DG.Tweening;

/// <summary>
/// A flower turret that fires thorn bullets. CheckRegion enables AttackFollowTimeScript while its
/// region is entered, and that script's OnAttack runs Attack. Attack plays Atk once, and the Spine
/// event named EventAtk inside that animation spawns the bullet. Its skeleton only animates within
/// one camera width of the player.
/// </summary>
public class Obs9Canonflower : ObsController
{

    [SpineEvent] public string EventAtk;
    [SpineAnimation] public string Atk;
    [SpineAnimation] public string Idle;

    public Transform AttackPosition;
    public AttackFollowTime AttackFollowTimeScript;
    public CheckRegion Check;
    public ParticleSystem AttactEffect;

    public bool active;
    private SkeletonAnimation SkeletonAnimation;
    public GameObject ThornDan;
    private void SpawnBulletHandleEvent(TrackEntry trackentry, Spine.Event e)
    {

        if (e.Data.Name == EventAtk)
        {
            Transform bullet = GameData.Instance.effects.Spawn(ThornDan);
            bullet.transform.position = AttackPosition.position;

            // The bullet starts at a tenth of this object's scale and grows to full scale in 0.5
            // seconds.
            bullet.localScale = transform.localScale * 0.1f;
            bullet.DOScale(transform.localScale, 0.5f);

            bullet.GetComponent<E8ThornDanController>().Init(Vector2.up);

            bullet.eulerAngles = transform.eulerAngles;
        }
    }
    /// <summary>
    /// All handlers are added here, and Start runs once per component lifetime, so they are not
    /// added again when the object is re-enabled.
    /// </summary>
    public void Start()
    {

        SkeletonAnimation = GetComponent<SkeletonAnimation>();
        // Kept disabled until CheckRegion reports an entry, so no attack fires before that.
        AttackFollowTimeScript.enabled = false;
        AttackFollowTimeScript.OnAttack += Attack;
        Check.OnTriggerEnter += () =>
        {
            AttackFollowTimeScript.enabled = true;

        };
        Check.OnTriggerExit += () =>
        {
            AttackFollowTimeScript.enabled = false;

        };
        SkeletonAnimation.state.Event += SpawnBulletHandleEvent;
    }

    void ResetNormalState()
    {
        SkeletonAnimation.loop = true;
        SkeletonAnimation.AnimationName = Idle;
    }
    public virtual void Update()
    {

        float checkDis = System.Math.Abs(transform.position.x - PlayerController.Ins.transform.position.x);

        if (checkDis < Camera.main.orthographicSize * Screen.width / Screen.height * 2 && !active)
        {
            active = true;
            SkeletonAnimation.enabled = true;

        }
        else if (active && checkDis > Camera.main.orthographicSize * Screen.width / Screen.height * 2)
        {
            active = false;
            SkeletonAnimation.enabled = false;
        }
    }
    void Attack()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.obs_sfx);

        SkeletonAnimation.loop = false;
        SkeletonAnimation.AnimationName = Atk;

        // Calls ResetNormalState after the length of the Atk animation, which brings back the
        // looping Idle.
        Invoke("ResetNormalState", SkeletonAnimation.skeletonDataAsset.GetSkeletonData(true).FindAnimation(Atk).duration);
    }
}
