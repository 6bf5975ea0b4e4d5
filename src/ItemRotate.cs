/*
 * Spins the object about Z at Speed degrees per second until isRotate is set true, which stops it;
 * each enable restarts the spin.
 */
using UnityEngine;

public class ItemRotate : MonoBehaviour
{
    private float z;
    public bool isRotate = false;
    public float Speed = 2000f;
    private void OnEnable()
    {
        isRotate = false;
    }
    void Update()
    {
        if (!isRotate)
        {
            z += Speed * Time.deltaTime;
            transform.rotation = Quaternion.Euler(0f, 0f, z);
        }        
    }
}
