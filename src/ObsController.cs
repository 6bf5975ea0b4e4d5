using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A base obstacle that deals Dame to the player on trigger contact, passing it negated to
/// XuLyMauPlayer. DoiMau flashes the renderer red and white twice, taking 0.15 seconds at the
/// default step. Subclasses keep that coroutine in Chage so they can restart it.
/// </summary>
public class ObsController : ItemBase
{
    public float Dame;
    [System.NonSerialized] public Coroutine Chage;
    public virtual  void OnTriggerEnter2D(Collider2D other)
    { 
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerController>().XuLyMauPlayer(-Dame);            
        }
    }
    public IEnumerator DoiMau(float _time = 0.05f)
    {

        var material = GetComponent<Renderer>().material;

        material.color = Color.red;
        yield return new WaitForSeconds(_time);
        material.color = Color.white;
        yield return new WaitForSeconds(_time);
        material.color = Color.red;
        yield return new WaitForSeconds(_time);
        material.color = Color.white;
    }
}
