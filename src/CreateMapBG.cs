/*
 * Stores a Level value, default 1, on a component that also runs in edit mode.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CreateMapbg : MonoBehaviour
{
    public int Level = 1;
   
}
