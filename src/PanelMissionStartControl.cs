/*
 * Fills the mission-start panel with the current level's enemy portraits, drop icons, description
 * and title each time the panel is enabled. It then closes the panel on back or starts the level
 * on play. OnEnable reads one DescriptMission record from CreatDataJson.DescriptDataMission. It
 * then shows or hides five fixed child slots under EnemyMission and DropMission. A zero in a
 * record field means that slot stays hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PanelMissionStartControl : MonoBehaviour
{
    /// <summary>
    /// Indexed directly by the record's AvatarE values, so element 0 is never read, because 0 means
    /// an empty slot. Every non-zero avatar number must be a valid index.
    /// </summary>
    public Sprite[] AvatarMonster;
    /// <summary>
    /// Needs at least five children; child i holds the portrait for AvatarE(i+1).
    /// </summary>
    public Transform EnemyMission;
    /// <summary>
    /// Needs at least five children; child i holds the icon for TypeDrop(i+1) and Drop(i+1).
    /// </summary>
    public Transform DropMission;
    public TextMeshProUGUI Descript;
    public TextMeshProUGUI NameMission;
    public void BtnBack()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_out);
        gameObject.SetActive(false);
    }
    public void OnEnable()
    {
        // Level is 1-based while the table is 0-based. For example, level 3 reads entry 2, and
        // level 0 would throw.
        DescriptMission descriptMission = CreatDataJson.DescriptDataMission[GameData.Instance.Level - 1];
        // The visibility pass runs for all five slots first, so a slot whose value is 0 is hidden
        // even if a previous mission had filled it.
        EnemyMission.GetChild(0).gameObject.SetActive(descriptMission.AvatarE1 != 0);
        EnemyMission.GetChild(1).gameObject.SetActive(descriptMission.AvatarE2 != 0);
        EnemyMission.GetChild(2).gameObject.SetActive(descriptMission.AvatarE3 != 0);
        EnemyMission.GetChild(3).gameObject.SetActive(descriptMission.AvatarE4 != 0);
        EnemyMission.GetChild(4).gameObject.SetActive(descriptMission.AvatarE5 != 0);
        if (descriptMission.AvatarE1 !=0)
        {
            // For example, AvatarE1 = 4 puts AvatarMonster[4] on the first portrait.
            EnemyMission.GetChild(0).GetComponent<Image>().sprite = AvatarMonster[descriptMission.AvatarE1];
        }
        if (descriptMission.AvatarE2 != 0)
        {
            EnemyMission.GetChild(1).GetComponent<Image>().sprite = AvatarMonster[descriptMission.AvatarE2];
        }
        if (descriptMission.AvatarE3 != 0)
        {
            EnemyMission.GetChild(2).GetComponent<Image>().sprite = AvatarMonster[descriptMission.AvatarE3];
        }
        if (descriptMission.AvatarE4 != 0)
        {
            EnemyMission.GetChild(3).GetComponent<Image>().sprite = AvatarMonster[descriptMission.AvatarE4];
        }
        if (descriptMission.AvatarE5 != 0)
        {
            EnemyMission.GetChild(4).GetComponent<Image>().sprite = AvatarMonster[descriptMission.AvatarE5];
        }
        // Any non-zero TypeDrop shows the slot, but only values 1 to 4 pick a sprite below.
        // Another non-zero value leaves the slot visible with whatever sprite it already had.
        DropMission.GetChild(0).gameObject.SetActive(descriptMission.TypeDrop1 != 0);
        DropMission.GetChild(1).gameObject.SetActive(descriptMission.TypeDrop2 != 0);
        DropMission.GetChild(2).gameObject.SetActive(descriptMission.TypeDrop3 != 0);
        DropMission.GetChild(3).gameObject.SetActive(descriptMission.TypeDrop4 != 0);
        DropMission.GetChild(4).gameObject.SetActive(descriptMission.TypeDrop5 != 0);

        // TypeDrop chooses which GameData sprite array Drop indexes. 1 picks SpriteEam, 2 picks
        // SpriteEat, 3 picks SpriteEs and 4 picks SpriteEsp. For example, TypeDrop1 = 2 with Drop1
        // = 5 shows SpriteEat[5].
        if (descriptMission.TypeDrop1 == 1)
        {
            DropMission.GetChild(0).GetComponent<Image>().sprite = GameData.Instance.SpriteEam[descriptMission.Drop1];
        }
        else if (descriptMission.TypeDrop1 == 2)
        {
            DropMission.GetChild(0).GetComponent<Image>().sprite = GameData.Instance.SpriteEat[descriptMission.Drop1];
        }
        else if (descriptMission.TypeDrop1 == 3)
        {
            DropMission.GetChild(0).GetComponent<Image>().sprite = GameData.Instance.SpriteEs[descriptMission.Drop1];
        }
        else if (descriptMission.TypeDrop1 ==4)
        {
            DropMission.GetChild(0).GetComponent<Image>().sprite = GameData.Instance.SpriteEsp[descriptMission.Drop1];
        }
        if (descriptMission.TypeDrop2 == 1)
        {
            DropMission.GetChild(1).GetComponent<Image>().sprite = GameData.Instance.SpriteEam[descriptMission.Drop2];
        }
        else if (descriptMission.TypeDrop2 == 2)
        {
            DropMission.GetChild(1).GetComponent<Image>().sprite = GameData.Instance.SpriteEat[descriptMission.Drop2];
        }
        else if (descriptMission.TypeDrop2 == 3)
        {
            DropMission.GetChild(1).GetComponent<Image>().sprite = GameData.Instance.SpriteEs[descriptMission.Drop2];
        }
        else if (descriptMission.TypeDrop2 == 4)
        {
            DropMission.GetChild(1).GetComponent<Image>().sprite = GameData.Instance.SpriteEsp[descriptMission.Drop2];
        }
        if (descriptMission.TypeDrop3 == 1)
        {
            DropMission.GetChild(2).GetComponent<Image>().sprite = GameData.Instance.SpriteEam[descriptMission.Drop3];
        }
        else if (descriptMission.TypeDrop3 == 2)
        {
            DropMission.GetChild(2).GetComponent<Image>().sprite = GameData.Instance.SpriteEat[descriptMission.Drop3];
        }
        else if (descriptMission.TypeDrop3 == 3)
        {
            DropMission.GetChild(2).GetComponent<Image>().sprite = GameData.Instance.SpriteEs[descriptMission.Drop3];
        }
        else if (descriptMission.TypeDrop3 == 4)
        {
            DropMission.GetChild(2).GetComponent<Image>().sprite = GameData.Instance.SpriteEsp[descriptMission.Drop3];
        }
        if (descriptMission.TypeDrop4 == 1)
        {
            DropMission.GetChild(3).GetComponent<Image>().sprite = GameData.Instance.SpriteEam[descriptMission.Drop4];
        }
        else if (descriptMission.TypeDrop4 == 2)
        {
            DropMission.GetChild(3).GetComponent<Image>().sprite = GameData.Instance.SpriteEat[descriptMission.Drop4];
        }
        else if (descriptMission.TypeDrop4 == 3)
        {
            DropMission.GetChild(3).GetComponent<Image>().sprite = GameData.Instance.SpriteEs[descriptMission.Drop4];
        }
        else if (descriptMission.TypeDrop4 == 4)
        {
            DropMission.GetChild(3).GetComponent<Image>().sprite = GameData.Instance.SpriteEsp[descriptMission.Drop4];
        }
        if (descriptMission.TypeDrop5 == 1)
        {
            DropMission.GetChild(4).GetComponent<Image>().sprite = GameData.Instance.SpriteEam[descriptMission.Drop5];
        }
        else if (descriptMission.TypeDrop5 == 2)
        {
            DropMission.GetChild(4).GetComponent<Image>().sprite = GameData.Instance.SpriteEat[descriptMission.Drop5];
        }
        else if (descriptMission.TypeDrop5 == 3)
        {
            DropMission.GetChild(4).GetComponent<Image>().sprite = GameData.Instance.SpriteEs[descriptMission.Drop5];
        }
        else if (descriptMission.TypeDrop5 == 4)
        {
            DropMission.GetChild(4).GetComponent<Image>().sprite = GameData.Instance.SpriteEsp[descriptMission.Drop5];
        }

        Descript.text = descriptMission.Descript;
        // The title uses the 1-based level, so level 3 reads "Mission: 3".
        NameMission.text = "Mission: " + GameData.Instance.Level;
    }
    /// <summary>
    /// The panel is hidden before the map and the main menu are hidden and the game is loaded.
    /// </summary>
    public void BtnPlay()
    {
        SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
        gameObject.SetActive(false);
        GameData.Instance.HideMapLevel();
        GameData.Instance.HideMainMenu();
        GameData.Instance.LoadStartGame();
    }
}
