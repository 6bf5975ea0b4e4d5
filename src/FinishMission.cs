/*
 * When the player enters this trigger, advances the level, saves a new highest level, marks the
 * win, releases left and right input, plays the checkpoint sound and hides the touch buttons.
 * After 0.3 seconds it hides the player and calls API.ShowFull, then after another 0.3 seconds
 * shows the win screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FinishMission : ItemBase
{
    private readonly WaitForSeconds _time = new WaitForSeconds(0.3f);
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            GameData.Instance.Level++;
            // Saves only when the new level exceeds the stored maximum, so replaying an earlier
            // level leaves save data unchanged.
            if (CreatDataJson.SaveDataInfo.MaxLevel < GameData.Instance.Level)
            {
                CreatDataJson.SaveDataInfo.MaxLevel = GameData.Instance.Level;
                CreatDataJson.SaveSetDataInfo();
            }
            GameData.Instance.IsWin = true;
            PlayerController.Ins.PlayerMovement.Button_Left_Up();
            PlayerController.Ins.PlayerMovement.Button_Right_Up();
 
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.obj_checkpoint_sfx,1);
           GameData.Instance.HideEasyTouchBtn();
           StartCoroutine(DelayShowWin());
        }
    }

    IEnumerator DelayShowWin()
    {
       yield return new WaitForSeconds(0.3f);
        GameData.Instance.PlayerObj.SetActive(false);
        API.ShowFull(null);
        yield return _time;
        GameData.Instance.ShowWin();      
    }
}
