using UnityEngine;

/// <summary>
/// A hanging obstacle that drops once the player comes within KhoangCach. When it hits the ground
/// or the player, it breaks with an effect and returns to the obstacles pool, damaging only the
/// player.
/// </summary>
public class ObsFalingPunkController : ObsController
{
    public float KhoangCach = 4.5f;
    private Rigidbody2D _rigidbody2D;
    private bool check;

    private void Awake()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
    }
    private void OnEnable()
    {
        // Kinematic and still on reuse so it hangs in place again.
        _rigidbody2D.isKinematic = true;
        _rigidbody2D.velocity = Vector2.zero;
    }
    private void Update()
    {
        // Once released the body is no longer kinematic, so the distance check stops until
        // OnEnable hangs it again.
        if (!_rigidbody2D.isKinematic)
        {
            return;
        }
        float checkDis = Vector2.Distance(transform.position, PlayerController.Ins.transform.position);

        // This is straight-line distance. With the default 4.5, a player 3 units across and 4
        // below (a distance of 5) does not yet release it.
        if (checkDis <= KhoangCach)
        {
            _rigidbody2D.isKinematic = false;
            SoundController.Instance.PlaySound(SoundController.Instance.Sound.obs_fallen_punk_sfx);
        }
    }
    public override void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Ground"))
        {
            GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.punk_vo , transform.position, transform.rotation);

            GameData.Instance.obstacles.Despawn(transform);
        }
        else if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerController>().XuLyMauPlayer(-Dame);
            GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.punk_vo, transform.position, transform.rotation);

            GameData.Instance.obstacles.Despawn(transform);
        }
    }
}
