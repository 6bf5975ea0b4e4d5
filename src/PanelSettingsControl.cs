/*
 * Shows and toggles the sound-effects and music switches, which are stored as flags on
 * SoundController. Start mirrors the flags into two checkmark objects once. Each button flips one
 * flag and its checkmark together.
 */
using UnityEngine;

public class PanelSettingsControl : MonoBehaviour
{
    [SerializeField]
    private Transform ChooseSound, ChooseMusic;
    private void Start()
    {
        // Runs once per instance, so flag changes made elsewhere after Start are not reflected
        // until the buttons are pressed here.
        if (SoundController.Instance.OnMusic)
        {
            ChooseMusic.gameObject.SetActive(true);
        }
        else
        {
            ChooseMusic.gameObject.SetActive(false);
        }
        if (SoundController.Instance.OnSound)
        {
            ChooseSound.gameObject.SetActive(true);
        }
        else
        {
            ChooseSound.gameObject.SetActive(false);
        }
    }
    public void BtnBack()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
        gameObject.SetActive(false);
    }
    public void BtnSound()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        if (SoundController.Instance.OnSound == true)
        {
            SoundController.Instance.OnSound = false;
            ChooseSound.gameObject.SetActive(false);
        }
        else
        {
            SoundController.Instance.OnSound = true;
            ChooseSound.gameObject.SetActive(true);
        }
    }
    public void BtnMusic()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        if (SoundController.Instance.OnMusic == true)
        {
            SoundController.Instance.OnMusic = false;
            // Unlike the sound toggle, turning music off or on also stops or restarts the
            // background track right away.
            SoundController.StopBackgroundSound();
            ChooseMusic.gameObject.SetActive(false);
        }
        else
        {
            SoundController.Instance.OnMusic = true;
            SoundController.PlayBackgroundSound();
            ChooseMusic.gameObject.SetActive(true);
        }
    }
}
