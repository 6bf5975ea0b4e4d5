using UnityEngine;

public class Ob6Controller : ItemBase
{
    private GameObject Effect;
    private void OnEnable()
    {
       // The effect is the first child. It is switched on again whenever the well is re-enabled
       // from the pool.
       Effect = transform.GetChild(0).gameObject;
       Effect.SetActive(true);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
       // The well heals once; its hidden effect shows it used up until it is re-enabled.
       if (other.CompareTag("Player") && Effect.activeSelf)
       {
           SoundController.Instance.PlaySound(SoundController.Instance.Sound.spell_healingwell_sfx);
          Effect.SetActive(false);
          // Heals by the full MaxHp.
          other.GetComponent<PlayerController>().XuLyMauPlayer(PlayerController.Ins.MaxHp);
       }
    }
}
