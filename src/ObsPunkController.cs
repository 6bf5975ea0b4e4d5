using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A block that, when the player touches it, shakes its render child for Duration seconds, hides it
/// behind a smoke effect, then shows it again four seconds later. IsActive blocks new triggers for
/// that whole span.
/// </summary>
public class ObsPunkController : ItemBase
{
    public float Radius;
    public Transform RenderTransform;
    public float ShakeSpeed = 10;
    public float Duration = 1f;
    public bool IsActive;
    private Vector3 _defaultPosition;
    
    private void OnEnable()
    {
        IsActive = false;
       
        RenderTransform.gameObject.SetActive(true);
    }
 
    private void OnDisable()
    {
        CancelInvoke("ResetObject");
    }
    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && !IsActive)
        {
            _defaultPosition = transform.position;
            IsActive = true;
            StartCoroutine(ShakeGameObject(Duration));
        }
    }
    public IEnumerator ShakeGameObject(float duration)
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.obs_punk);

        // One WaitForSeconds is reused, sized to the frame time at the start, so the loop steps
        // roughly once per frame.
        WaitForSeconds wait = new WaitForSeconds(Time.deltaTime);

        float countTime = 0f;

        while (true)
        {
            // Offsets are at most 0.05 on x and 0.02 on y, and the random phase makes the y
            // movement jitter.
            RenderTransform.localPosition = new Vector3(
                    Mathf.Sin(Time.time * ShakeSpeed) / 20, Mathf.Sin((Time.time + Random.Range(0.0f, 0.5f)) * ShakeSpeed) / 50);
            countTime += Time.deltaTime;
            if (countTime > duration)
            {
                AutoReset();
                break;
            }
            yield return wait;
        }
        GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.EffectKhoiNo, transform.position, Quaternion.identity);
        RenderTransform.gameObject.SetActive(false);
    }
    private void AutoReset()
    {
        // If the object is disabled first, OnDisable cancels this call, and OnEnable shows the
        // render child and clears IsActive instead.
        Invoke("ResetObject", 4);
    }
    private void ResetObject()
    {
        IsActive = false;
        RenderTransform.gameObject.SetActive(true);
        transform.position = _defaultPosition;
    }

}
