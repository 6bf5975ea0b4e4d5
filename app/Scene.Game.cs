// Playing a level: the in-game HUD's values (the HP bars ease to the hero's HP). The HUD, win, lose and pause panels
// and their buttons are built in Scene.Panels.cs; the swipe reader that drops the hero through a platform
// (ButtonJumpDown) sits on the HUD with the debug button (Scene.Debug.cs).
using static Kit;

public static partial class Scene
{
    static partial void GameScene(GameData gd)
    {
        var topbar = gd.PanelMenuGame.GetComponent<TopbarControll>();
        SetField(topbar, "Speed", 10f);
        SetField(topbar, "SpeedFollow", 2f);
    }
}
