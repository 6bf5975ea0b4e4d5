using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Layout of one level, loaded from Resources as "LV" plus the level number.
/// </summary>
public class ObjectBaseInfor : ScriptableObject
{
    public List<BaseInfor> Infors = new List<BaseInfor>();
}

/// <summary>
/// One layout piece. Name is the prefab name in the duongchay, deco or background folder.
/// </summary>
[Serializable]
public class BaseInfor
{
    /// <summary>
    /// Empty for a track piece, "deco" or "tiencanh" for deco, "bg" or "scollbg" for background.
    /// </summary>
    public string Type;
    public string Name;
    public Vector3 Position;
    /// <summary>
    /// Euler angles in degrees.
    /// </summary>
    public Vector3 Rotation;
    public Vector3 Scale;
}
