/*
 * Fills a row of level buttons each time it is enabled, where child i stands for level LevelStart
 * + i. Levels up to the saved MaxLevel show their number, gain a ButtonLevel if it is missing, and
 * show their marker image only for the current level; children past MaxLevel are hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SetTextMission : MonoBehaviour
{
    public int LevelStart;

    private void OnEnable()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            int index = LevelStart + i;
            if(index <= CreatDataJson.SaveDataInfo.MaxLevel)
            {
                if (transform.GetChild(i).GetComponent<ButtonLevel>() == null)
                    transform.GetChild(i).gameObject.AddComponent<ButtonLevel>();
                // Expects each child's label at child index 2 and its marker image at index 1.
                transform.GetChild(i).GetChild(2).GetComponent<TextMeshProUGUI>().text = index.ToString();
                if (index != GameData.Instance.Level)
                {
                    transform.GetChild(i).GetChild(1).GetComponent<Image>().enabled = false;
                }
                else
                {
                    transform.GetChild(i).GetChild(1).GetComponent<Image>().enabled = true;
                }
                transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
            
        }
    }
}
