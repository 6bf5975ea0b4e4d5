/*
 * Hides the achievement panel when its Back button is pressed, playing the back sound first.
 */
using UnityEngine;

public class PanelAchievementControl : MonoBehaviour
{
    public Transform ContentAchi;
    public GameObject ItemAchi;
    private readonly string Path = "Achievement/Achievement";
    public void Back()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out, 1);
        gameObject.SetActive(false);
    }
}
