/*
 * Restarts the SkeletonGraphic at the non-looping Prepare animation each time this object is
 * enabled.
 */
using UnityEngine;
using Spine.Unity;
public class SetAnimation : MonoBehaviour
{
    public SkeletonGraphic Anim;
    private void Awake()
    {
        Anim.GetComponent<SkeletonGraphic>();
    }
    private void OnEnable()
    {
        Anim.AnimationState.SetAnimation(0,"Prepare",false);
    }
}
