/*
 * Sends its four edge values to GameData on Start and again each time it is re-enabled.
 */
using UnityEngine;

public class GioiHanMap : MonoBehaviour {
	public float top;
	public float bot;
	public float left;
	public float right;

	private bool _isInited = false;

	public void OnEnable()
	{
		// Skips the first OnEnable, which runs before Start, so the bounds are not sent twice at
		// startup.
		if (_isInited)
		{
			SetBounds();
		}
	}

	void Start ()
	{
		SetBounds();
		_isInited = true;
	}

	private void SetBounds()
	{
		GameData.Instance.SetBoundaries(bot, left, right, top);
	}
}
