/*
 * When an object tagged Player enters this trigger, it stops the camera's horizontal following and
 * activates the assigned mini boss if one is set. It then deactivates itself so it fires once, and
 * disabling kills tweens on its transform.
 */
using UnityEngine;
using DG.Tweening;
public class PauseCameraControll : MonoBehaviour
{
    public EMiniBossController EMiniBossController;
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            GameData.Instance.ProCamera2D.FollowHorizontal = false;
            if (EMiniBossController != null)
            {
                EMiniBossController.Active = true;
            }
            gameObject.SetActive(false);
        }
    }
    void OnDisable()
    {
        transform.DOKill();
    }
}
