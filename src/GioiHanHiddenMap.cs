/*
 * Sends its four edge values to GameData, in the order bot, left, right, top, only when SetBounds
 * is called.
 */
using UnityEngine;

public class GioiHanHiddenMap : MonoBehaviour {
	public float top;
	public float bot;
	public float left;
	public float right;

	public void SetBounds()
	{
		GameData.Instance.SetBoundaries(bot, left, right, top);
	}
}
