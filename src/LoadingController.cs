/*
 * Shows a loading screen whose bar fills in about 200 short waits before a play button appears.
 * Pressing the button runs a callback that restores the main menu and player model, then fades
 * this canvas out and deactivates it. OnEnable hides the main menu, so enabling must come before
 * the callback that shows it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LoadingController : MonoBehaviour
{
    public Image Loadding;
    public GameObject BtnPlay;
    public Text TextLoad;
    public CanvasGroup Canvas;

    void OnEnable()
    {
        Canvas.alpha = 1;
        BtnPlay.SetActive(false);
        StartCoroutine(LoadBar());
        GameData.Instance.HideMainMenu();
        GameData.Instance.PanelMainMenu.GetComponent<MainMenuControl>().PlayerUi.gameObject.SetActive(false);
        GameData.Instance.PanelMainMenu.GetComponent<MainMenuControl>().EffectPlayerUi.gameObject.SetActive(false);
    }
    IEnumerator LoadBar()
    {
        TextLoad.gameObject.SetActive(true);
        Loadding.fillAmount = 0;

        // One cached wait is reused for every step; at 0.005 per step the bar needs about 200
        // steps to reach 1.
        var time = new WaitForSeconds(0.005f);
        while (Loadding.fillAmount < 1)
        {
            yield return time;
            Loadding.fillAmount += 0.005f;
        }
        yield return time;

        BtnPlay.SetActive(true);
        TextLoad.gameObject.SetActive(false);
    }

    public void BtnPlayGame()
    {
        Loading(() =>
        {
            GameData.Instance.ShowMainMenu();
            GameData.Instance.PanelMainMenu.GetComponent<MainMenuControl>().PlayerUi.gameObject.SetActive(true);
            GameData.Instance.PanelMainMenu.GetComponent<MainMenuControl>().EffectPlayerUi.gameObject.SetActive(true);
        });
    }

    public void Loading(Action callBack)
    {
        // If this object was inactive, OnEnable runs inside this call and hides the menu before
        // callBack shows it again.
        gameObject.SetActive(true);
        Canvas.alpha = 1;
        callBack();
        Canvas.DOFade(0, 0.3f).OnComplete(delegate ()
        {
            gameObject.SetActive(false);
        });
    }
}
