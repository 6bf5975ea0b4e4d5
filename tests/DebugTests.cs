/*
 * Drives the game through its debug panel. It checks that one pass over the panel's buttons sets
 * the hero's BatTu flag, gives one-second spell cooldowns and raises coins, gems, shards,
 * equipment and items. It then checks that the same values are present after leaving to the home
 * screen and booting again, and that the map lists every level. Each step is a Run command string:
 * "wait" takes seconds and "tap" takes a hierarchy path.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DebugTests : GameTest
{
    [Fact]
    public void DebugPanelGrantsEverythingAndOpensEveryLevel()
    {
        Host.Boot();
        Run("wait 4", "tap Canvas/PanelLoading/BtnPlay", "wait 1", "tap Canvas/PanelMainMenu/BtnPlay", "wait 1");
        // Captured once; the spell buttons and character panel checked after the debug taps belong
        // to this same instance.
        var gd = GameData.Instance;
        Run("tap Canvas/PanelMenuGame/ButtonJumpDown/BtnDebug");
        Assert.True(Kit.Find("Canvas/PanelDebug").gameObject.activeSelf);

        Run("tap Canvas/PanelDebug/BtnTestCongCoin", "tap Canvas/PanelDebug/BtnTestCongGem", "tap Canvas/PanelDebug/BtnTestEquip",
            "tap Canvas/PanelDebug/BtnTestItem", "tap Canvas/PanelDebug/BtnTestSpell", "tap Canvas/PanelDebug/BtnTestBatTu",
            "tap Canvas/PanelDebug/BtnSpamSpell", "tap Canvas/PanelDebug/Cong1000Shard", "tap Canvas/PanelDebug/OpenMaxLevel");
        Assert.True(PlayerController.Ins.BatTu);
        Assert.Equal(1f, gd.BtnSPell1.GetComponent<CoolDownControll>().Delay);
        Assert.Equal(1f, gd.BtnSPell2.GetComponent<CoolDownControll>().Delay);
        Assert.True(gd.PanelCharacter.gameObject.activeSelf);
        // The dump is matched as the label's field name followed by its quoted text, so 100000
        // coins read as _textCoin "100000".
        Assert.Contains("_textCoin \"100000\"", Host.Show("Canvas/PanelCharacter"));
        Assert.Contains("_textGem \"1000\"", Host.Show("Canvas/PanelCharacter"));
        Run("tap Canvas/PanelMenuGame/ButtonJumpDown/BtnDebug");
        Assert.False(Kit.Find("Canvas/PanelDebug").gameObject.activeSelf);

        // Read back from the saved profile.
        Run("tap Canvas/PanelMenuGame/ShowPause", "tap Canvas/PanelPause/BtnHome");
        Host.Boot();
        Assert.Equal(100000, CreatDataJson.SaveDataInfo.Coin);
        Assert.Equal(1000, CreatDataJson.SaveDataInfo.Gem);
        Assert.Equal(100, CreatDataJson.SaveDataInfo.MaxLevel);
        Assert.Equal(1 + 36 + 11, CreatDataJson.ListDataEquip.Count);
        Assert.Equal(new[] { "bag", "superbag", "tres" }, CreatDataJson.ListDataItems.Select(i => i.ItemName));
        Assert.Equal(1000, CreatDataJson.ListDataPlayer[0].SlgShard);

        Run("wait 4", "tap Canvas/PanelLoading/BtnPlay", "wait 1");
        Assert.Contains("_textCoin \"100000\"", Host.Show("Canvas/PanelMainMenu"));
        Run("tap Canvas/PanelMainMenu/BtnAdventure", "wait 0.1");
        var map = Host.Show("Canvas/PanelMapLevel/Page1");
        // Each level from 1 up to and including Scene.MapLevels must appear as a Number entry in
        // the one dump of Page1 taken above.
        for (int level = 1; level <= Scene.MapLevels; level++) Assert.Contains($"Number \"{level}\"", map);
    }
}
