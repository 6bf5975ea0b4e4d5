/*
 * Sets the renderer's sortingOrder to OrderLayer once, at Start, so later edits to the field are
 * not applied.
 */
using UnityEngine;

public class Orderlayer : MonoBehaviour
{
    public int OrderLayer;
    void Start()
    {
        GetComponent<Renderer>().sortingOrder = OrderLayer;
    }
}
