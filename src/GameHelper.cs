using UnityEngine;

/// <summary>
/// Small helpers for building UI lists at runtime.
/// </summary>
public static class GameHelper
{
    /// <summary>
    /// Destroys every child of parent. Destroy takes effect at the end of the frame, so the
    /// children are still counted until then.
    /// </summary>
    public static void RemoveAllChildOnEditor(Transform parent)
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(parent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// The RectTransform of a UI component.
    /// </summary>
    public static RectTransform rectTransform(this Component component)
    {
        return (RectTransform)component.transform;
    }
}
