// The menus beyond the generic panels: the adventure map's pages of level buttons (SetTextMission) and the
// mission briefing's enemy portraits and drop slots.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scene
{
    // The map holds one button per mission of DescriptMission.csv, five to a page.
    public const int MapLevels = 5, LevelsPerPage = 5;

    static partial void MenusScene(GameData gd)
    {
        // Each level button: a frame, the current-level marker (child 1) and the level number (child 2).
        for (int start = 1; start <= MapLevels; start += LevelsPerPage)
        {
            var page = Obj("Page" + (start / LevelsPerPage + 1), gd.PanelMapLevel, typeof(RectTransform), typeof(SetTextMission));
            page.GetComponent<SetTextMission>().LevelStart = start;
            for (int level = start; level < start + LevelsPerPage && level <= MapLevels; level++)
            {
                var button = Button(page.transform, "Level" + level, null).transform;
                Add<Image>(button, "Frame");
                Add<Image>(button, "Current").sprite = Art<Sprite>("CurrentLevel");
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
