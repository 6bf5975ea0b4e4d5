/*
 * A gate that slides its first child up 3 units over 3 seconds when the player touches it while
 * holding the Woodenkey1 flag, and spends that flag. OnEnable puts the child back and cancels any
 * running tween.
 */
using UnityEngine;
using DG.Tweening;

public class Obs02Controller : ItemBase
{
    private Transform _cuaChan;
    private Vector3 _cuaOldPost;
    private bool _active;

    private void Awake()
    {
        _cuaChan = transform.GetChild(0);
        _cuaOldPost = _cuaChan.localPosition;
    }

    private void OnEnable()
    {

        _cuaChan.localPosition = _cuaOldPost;
        _active = false;
        _cuaChan.DOKill();
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player") && !_active && GameData.Instance.Woodenkey1)
        {
            _active = true;
            _cuaChan.DOMoveY(_cuaChan.position.y + 3, 3);
            GameData.Instance.Woodenkey1 = false;
        }
    }
    private void OnDisable()
    {
        _cuaChan.DOKill();
    }

}
