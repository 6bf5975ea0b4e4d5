/*
 * Keeps a textured background behind the main camera and scrolls its texture for parallax. Each
 * physics step the object snaps to the camera's x, or to x and y when MoveTrans is set. The
 * texture's x offset shifts by the camera's x move times scrollSpeed plus any auto scroll, and y
 * shifts by speedY times the camera's vertical move. Nothing moves while GameData's BgUnScollBool
 * is set.
 */
using UnityEngine;

public class ScollingBackground : MonoBehaviour
{
    public float scrollSpeed;
    public float autoScoll;
    public float speedY = 0.75f;
    public bool MoveTrans;

    Vector3 Oldpost;
    Renderer Renderer;

    Vector3 Position;
    float x;

    float _ofsset;

    private void Start()
    {
        Position = transform.position;
        Renderer = GetComponent<Renderer>();
        // The starting y offset is kept and written back on every scroll, so only x scrolls.
        _ofsset = Renderer.material.mainTextureOffset.y;
        Oldpost = Camera.main.transform.position;
    }

    private void FixedUpdate()
    {
        if (GameData.Instance.BgUnScollBool)
        {
            return;
        }
        if (System.Math.Abs(autoScoll) > 0)
        {
            // Steady drift independent of the camera, in offset units per second.
            Renderer.material.mainTextureOffset += Vector2.right * Time.deltaTime * autoScoll;
        }

        // Oldpost starts at the camera's position, so the first step scrolls by its move only.
        ScrollBg(Camera.main.transform.position.x - Oldpost.x);

        if (System.Math.Abs(speedY) > 0)
        {
            Move(Camera.main.transform.position.y - Oldpost.y);
        }

        // Stored after both deltas are taken, so the next step measures only the new camera move.
        Oldpost = Camera.main.transform.position;

        Position.x = Camera.main.transform.position.x;
        if (MoveTrans)
        {
            Position.y = Camera.main.transform.position.y;
        }

        transform.position = Position;
    }

    public void ScrollBg(float delta)
    {
        delta *= scrollSpeed;
        // Repeat wraps the offset into 0 to 1, so 0.9 plus a delta of 0.3 gives 0.2.
        float x = Mathf.Repeat(delta + Renderer.material.mainTextureOffset.x, 1);
        Vector2 newOffset = new Vector2(x, _ofsset);
        Renderer.material.SetTextureOffset("_MainTex", newOffset);
    }

    public void Move(float delta)
    {
        Position.y += delta * speedY;
    }
}
