/*
 * Hides the ob27_BoxAn sprite while the player is inside the trigger and shows it again when the
 * player leaves. It does this by fading the sprite's alpha with a duration of zero.
 */
using DG.Tweening;
using UnityEngine;

public class Ob27Controller : ItemBase
{
   [SerializeField] private GameObject ob27_BoxAn;
   private void OnEnable()
   {
      // Each enable makes the sprite visible again.
      ob27_BoxAn.GetComponent<SpriteRenderer>().DOFade(255,0);
   }

   private void OnTriggerEnter2D(Collider2D other)
   {
      if (other.CompareTag("Player"))
      {
         ob27_BoxAn.GetComponent<SpriteRenderer>().DOFade(0,0);
      }
   }

   private void OnTriggerStay2D(Collider2D other)
   {
      if (other.CompareTag("Player"))
      {
         ob27_BoxAn.GetComponent<SpriteRenderer>().DOFade(0,0);
      }
   }

   private void OnTriggerExit2D(Collider2D other)
   {
      if (other.CompareTag("Player"))
      {
         ob27_BoxAn.GetComponent<SpriteRenderer>().DOFade(255,0);
      }
   }
}
