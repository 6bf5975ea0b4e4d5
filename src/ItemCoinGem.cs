/*
 * Hides the value label on each enable; OpenBoxNormal shows it again after its tween.
 */
using TMPro;
using UnityEngine;

public class ItemCoinGem : MonoBehaviour
{
    public TextMeshProUGUI TxtValue;
    private void OnEnable()
    {
        TxtValue.gameObject.SetActive(false);
    }
}
