/*
 * A ScriptableObject asset holding a list of camera bounds, each given as four edge values:
 * bottom, left, right and top.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DataCamera", menuName = "GameData/DataCamera")]
public class DataCamera : ScriptableObject
{
	public List<BounDaries> ListBoundaries;
}
[Serializable]
public class BounDaries
{
	public float Bot;

	public float Left;

	public float Right;

	public float Top;
}
