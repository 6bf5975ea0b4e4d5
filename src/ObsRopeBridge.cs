using UnityEngine;
using DG.Tweening;

/// <summary>
/// A moving platform that starts a looping tween along WayPoint one second after each enable. It
/// carries the player by parenting them while they touch.
/// </summary>
public class ObsRopeBridge : ItemBase
{
    private void OnEnable()
    {
        transform.DOKill();
        Invoke("Play", 1);
    }

    private void Play()
    {
        // A linear yoyo path of Id seconds each way, updated in the physics step to match the
        // player.
        transform.DOPath(WayPoint, Id, PathType.Linear, PathMode.Full3D, 10).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear).SetUpdate(UpdateType.Fixed);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // Parenting makes the player move along with the platform's tween.
            other.transform.SetParent(transform);
        }
    }
    private void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // Sets z back to 0 before unparenting, so the player stays on the 2D plane.
            other.transform.position = new Vector3(other.transform.position.x, other.transform.position.y, 0);
            other.transform.SetParent(null);
        }
    }
    private void OnDisable()
    {
        transform.DOKill();
        // Cancels a pending Play, so a platform disabled within its first second does not start
        // its tween.
        CancelInvoke();
    }

}
