/*
 * Shows BtnChuyen while the player is inside this trigger and hides it again when the player
 * leaves.
 */
using DG.Tweening;
using UnityEngine;

public class Ob22Controller : MonoBehaviour
{
    public GameObject BtnChuyen;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            BtnChuyen.SetActive(true);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            BtnChuyen.SetActive(false);
        }
    }
}
