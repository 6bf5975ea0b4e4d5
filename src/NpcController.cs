/*
 * Makes an NPC turn to face the player and stops horizontal camera follow the first time the
 * player walks into its trigger. A mouse click on it turns following back on. The checkin flag
 * links the two steps and is cleared each time the object is enabled.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using Spine.Unity;
using UnityEngine;

public class NpcController : ItemBase
{
    private PlayerController playerController;
    private SpriteRenderer spriteRenderer;
    private ProCamera2D proCamera2D;
    private bool checkin;

    private void OnEnable()
    {
        checkin = false;
    }

    private void Start()
    {
        playerController = PlayerController.Ins;
        proCamera2D = ProCamera2D.Instance;
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && checkin == false)
        {
            proCamera2D.FollowHorizontal = false;
            checkin = true;
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // flipX is true while the player stands to the right of the NPC.
            spriteRenderer.flipX = playerController.transform.position.x > transform.position.x;
        }
    }

    private void OnMouseDown()
    {
        if (checkin)
        {
            proCamera2D.FollowHorizontal = true;
        }
    }
}
