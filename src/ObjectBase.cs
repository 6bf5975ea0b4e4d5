using UnityEngine;

/// <summary>
/// Base of the layout pieces GameData places from the LV asset: track, deco and background.
/// </summary>
public class ObjectBase : MonoBehaviour
{
    /// <summary>
    /// Called by GameData right after the piece is spawned and parented.
    /// </summary>
    public void SetInforWithScriptableObject(BaseInfor infor)
    {
        transform.position = infor.Position;
        transform.eulerAngles = infor.Rotation;
        transform.localScale = infor.Scale;
    }
}
