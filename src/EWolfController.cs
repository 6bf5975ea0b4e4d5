using UnityEngine;

/// <summary>
/// Holds no behaviour yet; the wolf elite has no logic in this script.
/// </summary>
public class EWolfController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
