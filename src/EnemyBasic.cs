/*
 * Base for the enemies. Awake caches components, Start takes the player's transform, OnEnable
 * refills HP and marks the enemy inactive for pool reuse, and Update enables the Spine animation
 * only within 10 units of the player. DropItem rolls the loot.
 */
using Spine.Unity;
using UnityEngine;

public class EnemyBasic : ItemBase
{
    public float HP = 1;
    public float MaxHP = 1;
    public float Damage = 1; //sát thương
    public float SpeedATK = 1;

    public float SpeedMove = 1;
    /// <summary>
    /// These are inspector sliders only; code can still set values outside the ranges.
    /// </summary>
    [Range(10, 30)]
    public float MaxCoin = 10;
    [Range(0, 10)]
    public float MinCoin;



    [HideInInspector] public Vector3 localscale;

    /// <summary>
    /// Set from code rather than the inspector; PlayerTrans is filled only in Start, so it is null
    /// during Awake and the first OnEnable.
    /// </summary>
    [System.NonSerialized] public Transform PlayerTrans;
    [System.NonSerialized] public SkeletonAnimation SkeletonAnimation;
    [System.NonSerialized] public Rigidbody2D Rigidbody2D;
    [System.NonSerialized] public bool active;
    [System.NonSerialized] public bool can_atk = true;

    public virtual void Awake()
    {
        localscale = transform.localScale;
        SkeletonAnimation = GetComponent<SkeletonAnimation>();
        Rigidbody2D = GetComponent<Rigidbody2D>();
        can_atk = true;
    }

    public virtual void OnEnable()
    {
        HP = MaxHP;
        active = false;
        if (SkeletonAnimation != null)
        {
            SkeletonAnimation.enabled = false;
        }
    }

    public virtual void Start()
    {
        PlayerTrans = PlayerController.Ins.transform;
    }

    public virtual void Update()
    {
        float currentdis = Vector3.Distance(transform.position, PlayerTrans.position);
        if (currentdis < 10 && !active)
        {
            active = true;
            SkeletonAnimation.enabled = true;
        }
        else if (active && currentdis > 10)
        {
            active = false;
            SkeletonAnimation.enabled = false;
        }
    }



    public virtual void OnTriggerStay2D(Collider2D other)
    {
    }

    public virtual void OnTriggerEnter2D(Collider2D other)
    {

    }

    public virtual void DropItem()
    {
        var rate = UnityEngine.Random.Range(0, 100); // tỉ lệ rớt
        // rate runs from 0 to 99, so values 0 to 50 pass, which is 51 out of 100.
        if (rate <= 50) // Rớt = 50%
        {
            var randomItem = UnityEngine.Random.Range(0, 50);// random vàng là 90% , kim cương là 10 %
            // randomItem runs from 0 to 49, so 46 of 50 rolls (92%) drop coins and the other 4
            // drop the I3 item.
            if (randomItem <= 45)
            {
                // The float overload includes both ends and the cast truncates; with MinCoin 0 and
                // MaxCoin 10 the count is 0 to 9, or 10 only on an exact max roll.
                int coinDrop = (int)UnityEngine.Random.Range(MinCoin, MaxCoin);
                for (int i = 0; i < coinDrop; i++)
                {
                    var itemTrans = GameData.Instance.items.Spawn(TagAndPrefaps.Ins._items.I11);
                    // Each item appears one unit to the right at z -2 and is thrown upward at 4 to
                    // 6 with a random sideways speed.
                    itemTrans.transform.position = new Vector3(transform.position.x + 1, transform.position.y + 0.2f, -2);
                    itemTrans.GetComponent<Rigidbody2D>().velocity = new Vector2(UnityEngine.Random.Range(-1.5f, 1.5f), UnityEngine.Random.Range(4f, 6f));
                }
            }
            else
            {
                var itemTrans = GameData.Instance.items.Spawn(TagAndPrefaps.Ins._items.I3);
                itemTrans.transform.position = new Vector3(transform.position.x + 1, transform.position.y + 0.2f, -2);
                itemTrans.GetComponent<Rigidbody2D>().velocity = new Vector2(0, UnityEngine.Random.Range(4f, 6f));
            }

        }
    }
}
