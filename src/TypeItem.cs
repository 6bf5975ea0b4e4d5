/*
 * Unity component storing an item's type, replaceable at runtime via SetType.
 */
using UnityEngine;

public class TypeItem : MonoBehaviour
{
    public EnumTypeItem Type;

    /// <summary>
    /// Overwrites Type with no validation or change notification.
    /// </summary>
    public void SetType(EnumTypeItem _type)
    {
        Type = _type;
    }
}
