/*
 * Drives a skill button's radial cooldown: Chage fills the image and stops it taking clicks, then
 * each physics step drains the fill at Delay per second until it is empty and clicks return.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoolDownControll : MonoBehaviour
{
	public Image ImgSkill;

	public float Delay;

	private bool _changing;

	private float Count = 1f;

	private void OnEnable()
	{
		_changing = false;
		Count = 0f;
		ImgSkill.fillAmount = 0f;
		ImgSkill.raycastTarget = true;
	}

	private void FixedUpdate()
	{
		if (_changing)
		{
			// The drain takes 1/Delay seconds, so a Delay of 0.5 empties a full fill in 2 seconds,
			// and a Delay of zero or less never ends it.
			Count -= Time.fixedDeltaTime * Delay;
			ImgSkill.fillAmount = Count;
			if (ImgSkill.fillAmount <= 0f)
			{
				ImgSkill.fillAmount = 0f;
				_changing = false;
				ImgSkill.raycastTarget = true;
				Count = 1f;
			}
		}
	}

	public void Chage()
	{
		_changing = true;
		Count = 1f;
		ImgSkill.raycastTarget = false;
	}
}
