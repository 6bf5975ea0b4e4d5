/*
 * Base spell hit: each Enemy-tagged collider entered takes the current player's MagicPower as
 * damage through its ItemBase.
 */
using UnityEngine;

public class SpellPlayerController : MonoBehaviour
{
    public virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Enemy"))
        {
            collision.GetComponent<ItemBase>().XuLyHp(CreatDataJson.ListDataPlayer[PlayerController.Ins.id].MagicPower);
        }
    }

}
