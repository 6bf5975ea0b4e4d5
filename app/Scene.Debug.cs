// The debug panel: ButtonJumpDown on the in-game HUD (with the swipe reader and the BtnDebug button) and
// PanelDebug with its handler buttons.
using UnityEngine;
using static Kit;

public static partial class Scene
{
    static partial void DebugScene(GameData gd)
    {
        var debug = Panel<PanelDebug>("PanelDebug", false, "BtnTestEquip", "BtnTestItem", "BtnTestSpell", "BtnTestBatTu",
            "BtnTestCongCoin", "BtnTestCongGem", "BtnSpamSpell", "Cong1000Shard", "OpenMaxLevel");
        var jumpDown = Obj("ButtonJumpDown", gd.PanelMenuGame, typeof(RectTransform), typeof(SwipeControll), typeof(ButtonJumpDown))
            .GetComponent<ButtonJumpDown>();
        jumpDown.swipeControll = jumpDown.GetComponent<SwipeControll>();
        jumpDown.PanelDebug = debug.gameObject;
        Buttons(jumpDown, "BtnDebug");
    }
}
