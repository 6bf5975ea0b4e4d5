/*
 * Draws its renderer at sorting order 5 and, on each enable, resets the scale taken in Awake and
 * tweens it up to 1.2 times over 0.3 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class SetOderLayer : MonoBehaviour
{
    Vector3 _localScale;

    void Awake()
    {
        GetComponent<Renderer>().sortingOrder = 5;
        _localScale = transform.localScale;
    }

    public void OnEnable()
    {
        transform.localScale = _localScale;
        transform.DOScale(_localScale * 1.2f, 0.3f);
    }
}
