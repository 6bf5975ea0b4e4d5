/*
 * Hurts the player by its parent enemy's Damage, read once in Start. It does so on every trigger
 * entry by a Player-tagged collider, with no once-only guard.
 */
using UnityEngine;

public class TruMauPlayer : MonoBehaviour
{
    private float _dame;
    void Start()
    {
        _dame = transform.GetComponentInParent<EnemyBasic>().Damage;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(TagAndPrefaps.PlayerTag))
        {
            other.GetComponent<PlayerController>().XuLyMauPlayer(-_dame);
        }
    }
}
