using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enemies, objects and obstacles of one level, loaded from Resources as "Data" plus the level
/// number.
/// </summary>
public class ObjectDataInfor : ScriptableObject
{
    public List<DataInfor> Infors = new List<DataInfor>();
}

/// <summary>
/// One placed piece. Name is the prefab name in the enemy, objects or obstacles folder.
/// </summary>
[Serializable]
public class DataInfor
{
    /// <summary>
    /// Empty for an enemy, "obj" for an object, "obs" for an obstacle.
    /// </summary>
    public string Type;
    public string Name;
    public Vector3 Position;
    /// <summary>
    /// Euler angles in degrees.
    /// </summary>
    public Vector3 Rotation;
    public Vector3 Scale;
    /// <summary>
    /// Copied to ItemBase.Id and ItemBase.WayPoint.
    /// </summary>
    public int Id;
    public Vector3[] WayPoint;
}
