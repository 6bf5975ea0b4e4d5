/*
 * Closes the ability info panel, with the back sound, when its back button is pressed.
 */
using UnityEngine;

public class PanelAbilityInfo : MonoBehaviour
{
    public void BtnBack()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out, 1);
        gameObject.SetActive(false);
    }
   
}
