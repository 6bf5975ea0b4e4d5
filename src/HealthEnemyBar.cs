/*
 * Shows a CayThanMiss4's health as two bars whose x scale eases toward the current fraction at
 * different speeds.
 */
using UnityEngine;

public class HealthEnemyBar : MonoBehaviour
{
    [SerializeField] private Transform ImgHp;
    [SerializeField] private Transform ImgFollowHp;
    [SerializeField] private float SpeedFollow;
    [SerializeField] private float Speed;

    [SerializeField] private CayThanMiss4 cayThanMiss4;
    private float ValueHp = 1;

    void Start()
    {
        // Starts both bars full before subscribing, so the first HP change animates down from 1.
        Reset();

        cayThanMiss4.OnHPChange += (currentHP) =>
        {
            // Turns HP into a fraction of MaxHpvalue, for example 30 of 120 gives 0.25; only the
            // low end is clamped.
            ValueHp = currentHP / cayThanMiss4.MaxHpvalue;
            if (ValueHp <= 0)
            {
                ValueHp = 0;
            }
        };
    }

    // Update is called once per frame
    void Update()
    {
        // Reads the current scale back each frame, so the bar eases from wherever it is; Reset
        // snaps both bars to full.
        ImgHp.localScale = new Vector3(Mathf.Lerp(ImgHp.localScale.x, ValueHp, Speed * Time.deltaTime), 1, 1);
        ImgFollowHp.localScale = new Vector3(Mathf.Lerp(ImgFollowHp.localScale.x, ValueHp, SpeedFollow * Time.deltaTime), 1, 1);
    }

    public void Reset()
    {
        ImgHp.localScale = Vector3.one;
        ImgFollowHp.localScale = Vector3.one;
        ValueHp = 1;
    }
}
