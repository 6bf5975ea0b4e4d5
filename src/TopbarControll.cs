/*
 * Shows the player's HP as two bars that ease toward the same fraction at their own speeds, driven
 * by the player's HP change event.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopbarControll : MonoBehaviour
{
    [SerializeField] private Image ImgHp;
    [SerializeField] private Image ImgFollowHp;
    [SerializeField] private float SpeedFollow;
    [SerializeField] private float Speed;
    [System.NonSerialized]
    public float ValueHp = 1;

    void Start()
    {
        Reset();
        PlayerController.Ins.OnHPChanged += (float currentHp) =>
        {
            // Stores a fraction, so 30 of MaxHp 100 gives 0.3. Each frame Update closes Speed
            // times the frame time of each bar's remaining gap.
            ValueHp = currentHp / PlayerController.Ins.MaxHp;
        };
    }

    void Update()
    {
        ImgHp.fillAmount = Mathf.Lerp(ImgHp.fillAmount, ValueHp, Speed * Time.deltaTime);
        ImgFollowHp.fillAmount = Mathf.Lerp(ImgFollowHp.fillAmount, ValueHp, SpeedFollow * Time.deltaTime);
    }

    public void Reset()
    {
        ImgHp.fillAmount = 1;
        ImgFollowHp.fillAmount = 1;
        ValueHp = 1;
    }
}
