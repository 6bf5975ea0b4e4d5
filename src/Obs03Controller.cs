/*
 * A lever that, on the first player touch after each enable, turns its first child to 60 degrees
 * on z over one second. It also sets GameData.Instance.Woodenkey1, the flag that Obs02Controller
 * and Obs10Woodengate1 consume.
 */
using UnityEngine;
using DG.Tweening;

public class Obs03Controller : ItemBase
{
    private bool _active;
    private Transform _canGat;
    private void Awake()
    {
        _canGat = transform.GetChild(0);
    }
    private void OnEnable()
    {
        _canGat.localEulerAngles = Vector3.zero;

        _active = false;
        _canGat.DOKill();
    }
    private void OnTriggerEnter2D(Collider2D other)
    {

        if (other.gameObject.CompareTag("Player") && !_active)
        {
            _active = true;
            GameData.Instance.Woodenkey1 = true;
            _canGat.DORotate(new Vector3(0, 0, 60), 1);
        }

    }
    private void OnDisable()
    {
        _canGat.DOKill();
    }

}
