/*
 * Exposes the transform of whichever instance ran Awake last through the static Position.
 */
using UnityEngine;

public class CayThanPosition : MonoBehaviour
{
	public static Transform Position;

	private void Awake()
	{
		Position = transform;
	}
}
