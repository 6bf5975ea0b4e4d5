/*
 * On click, reads the level number from the third child's TextMeshPro text into GameData.Level and
 * shows the mission start screen.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ButtonLevel : MonoBehaviour
{
	private void Start()
	{
		transform.GetComponent<Button>().onClick.AddListener(LoadGame);
	}

	private void LoadGame()
	{
		// Convert.ToInt32 throws FormatException if that text is not a whole number.
		GameData.Instance.Level = Convert.ToInt32(transform.GetChild(2).GetComponent<TextMeshProUGUI>().text);
		GameData.Instance.ShowMissionStart();
	}
}
