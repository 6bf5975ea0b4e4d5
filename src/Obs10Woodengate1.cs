using UnityEngine;

using DG.Tweening;

/// <summary>
/// A wooden gate that, when the player touches it with Woodenkey1 set, plays a sound, squashes to
/// zero height over one second and clears the flag. OnEnable restores the scale saved in Awake.
/// </summary>
public class Obs10Woodengate1 : ItemBase
{
    private Vector3 _localScale;
    private void Awake()
    {
        _localScale = transform.localScale;
    }
    private void OnEnable()
    {
        transform.localScale = _localScale;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {

        if (other.gameObject.CompareTag("Player") && GameData.Instance.Woodenkey1)
        {

            SoundController.Instance.PlaySound(SoundController.Instance.Sound.obj_Chest_epicchest_open_sfx);
            transform.DOScaleY(0, 1);
            GameData.Instance.Woodenkey1 = false;
        }
    }
}
