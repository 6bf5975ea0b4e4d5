/*
 * Shows the monthly gem pass's remaining days from the PlayerPrefs key BuyGemMonth, falling back
 * to 30 when the key is absent.
 */
using UnityEngine;
using TMPro;

public class GemMonthHasBuy : MonoBehaviour
{
    public TextMeshProUGUI TxtDay;
    void Start()
    {
        int dayLeft;
        if (PlayerPrefs.HasKey("BuyGemMonth"))
        {
            dayLeft = PlayerPrefs.GetInt("BuyGemMonth");
        }
        else
        {
            dayLeft = 30;
        }
        TxtDay.text = dayLeft + " has left";
    }

}
