/*
 * Each frame, passes a downward swipe to the player's jump-down handler, and toggles the debug
 * panel from a UI button.
 */
using System;
using UnityEngine;

public class ButtonJumpDown : MonoBehaviour
{
	public SwipeControll swipeControll;

	[NonSerialized]
	public PlayerMovement playerMovement;

	public GameObject PanelDebug;

	private void Start()
	{
		playerMovement = PlayerController.Ins.PlayerMovement;
	}

	private void Update()
	{
		if (swipeControll.SwipeDown)
		{
			playerMovement.Button_JumpDown_press();
		}
	}

	public void BtnDebug()
	{
		if (!PanelDebug.activeInHierarchy)
		{
			PanelDebug.SetActive(true);
		}
		else
		{
			PanelDebug.SetActive(false);
		}
	}
}
