/*
 * Moves a pooled thorn along Direction at Speed until LiveTime runs out or it touches the player
 * or ground; either way it returns to the effects pool.
 */
using PathologicalGames;
using UnityEngine;

public class E8ThornDanController : MonoBehaviour
{
    private float _time;
    public  int LiveTime = 3;
    public float Speed = 1.0f;
    public  Vector2 Direction = Vector2.right;
    private void OnEnable()
    {
        // Resets the lifetime on each reuse from the pool.
        _time = LiveTime;
    }

    public void Init(Vector2 direction)
    {
        // Does not reset the timer; OnEnable has already done that when Spawn activated the thorn.
        Direction = direction;
    }
    private void RemoveObject()
    {
        GameData.Instance.effects.Despawn(transform);
    }
    private void FixedUpdate()
    {
        transform.Translate(Speed * Direction * Time.deltaTime);
        _time -= Time.deltaTime;
        if (_time <=0 )
        {
            RemoveObject();
        }
    }
    void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player") || other.CompareTag("Ground"))
        {
            RemoveObject();
        }
    }
}
