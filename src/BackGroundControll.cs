/*
 * Each physics step, pins this object to the main camera's x and y at depth Z, unless GameData's
 * BgUnScollBool is set.
 */
using UnityEngine;

public class BackGroundControll : MonoBehaviour
{
	public float Z = 100f;

	private void FixedUpdate()
	{
		if (!GameData.Instance.BgUnScollBool)
		{
			transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Z);
		}
	}
}
