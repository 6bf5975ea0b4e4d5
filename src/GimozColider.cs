/*
 * Holds a serialized color, yellow by default, that can be edited per component in the Inspector.
 */
using UnityEngine;

public class GimozColider : MonoBehaviour {
	public Color Color = Color.yellow;
}
