/*
 * Stores a Data value, default 1, on a component that also runs in edit mode.
 */
using UnityEngine;
[ExecuteInEditMode]
public class CreateMapGame : MonoBehaviour
{
    public int Data = 1;
}
