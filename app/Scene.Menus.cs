// The menus beyond the generic panels: the adventure map's pages of level buttons (SetTextMission) and the
// mission briefing's enemy portraits and drop slots.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scene
{
    public const int LevelsPerPage = 5;

    static partial void MenusScene(GameData gd)
    {
        // One page of level buttons per five missions of DescriptMission.csv; each button: a frame, the
        // current-level marker (child 1) and the level number (child 2).
        int missions = Find("CreatDataJson").GetComponent<CreatDataJson>().DescriptMission.Length;
        for (int start = 1; start <= missions; start += LevelsPerPage)
        {
            var page = Obj("Page" + (start / LevelsPerPage + 1), gd.PanelMapLevel, typeof(RectTransform), typeof(SetTextMission));
            page.GetComponent<SetTextMission>().LevelStart = start;
            for (int level = start; level < start + LevelsPerPage && level <= missions; level++)
            {
                var button = Button(page.transform, "Level" + level, null).transform;
                Add<Image>(button, "Frame");
                Add<Image>(button, "Current");
                Add<TextMeshProUGUI>(button, "Number");
            }
        }

        var briefing = gd.PanelMissionStart.GetComponent<PanelMissionStartControl>();
        // AvatarE1..5 index this array directly (0 means no enemy), up to the largest value the missions use.
        briefing.AvatarMonster = Arts<Sprite>("Avatar", 11);
        Children<Image>(briefing.EnemyMission, "Enemy", 5);
        Children<Image>(briefing.DropMission, "Drop", 5);
    }
}
