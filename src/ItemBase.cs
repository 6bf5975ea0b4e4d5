using UnityEngine;

/// <summary>
/// Base of every object GameData places in a level from the Data asset: enemies, objects and
/// obstacles. It applies the stored placement and keeps the per-piece Id and WayPoint that
/// subclasses read, and XuLyHp is the shared "take a hit" entry point.
/// </summary>
public class ItemBase : MonoBehaviour
{
    /// <summary>
    /// Per-piece value from the level data; each subclass gives it its own meaning (a skin and
    /// behaviour, a bounce speed, a path duration, a spin speed).
    /// </summary>
    public int Id;
    /// <summary>
    /// World positions of the piece's path, for the pieces that move along one.
    /// </summary>
    public Vector3[] WayPoint;

    /// <summary>
    /// Called by the player's attacks and spells on anything on the Enemy layer. Each subclass
    /// keeps its own health and death, so the base does nothing and a class that does not
    /// override it ignores hits.
    /// </summary>
    public virtual void XuLyHp(float Dame)
    {
    }

    /// <summary>
    /// Called by GameData right after the piece is spawned and parented, so it runs after the
    /// piece's OnEnable.
    /// </summary>
    public void SetInforWithScriptableObject(DataInfor infor)
    {
        transform.position = infor.Position;
        transform.eulerAngles = infor.Rotation;
        transform.localScale = infor.Scale;
        Id = infor.Id;
        WayPoint = infor.WayPoint;
    }
}
