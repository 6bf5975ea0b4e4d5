/*
 * Exercises the main menu reached through the loading screen. The tests check that each menu
 * button opens its panel with a button sound, that the hero preview turns, and that the coin, gem
 * and stamina texts follow events. They also check that settings switch music and sound, that the
 * map shows only unlocked levels, and that the briefing plays the chosen level. One test edits the
 * level data assets in memory to check that entries of an unknown type are skipped, and restores
 * them afterwards.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    static GameData GD => GameData.Instance;
    /// <summary>
    /// History of sound names played through the sound source; tests note its count before an
    /// action and look only at the entries added after it.
    /// </summary>
    static System.Collections.Generic.List<string> Sounds => SoundController.Instance.SoundSource.history;

    /// <summary>
    /// Boots and taps through the loading screen, leaving the main menu shown; unlike
    /// LevelTests.Play, it changes no profile value.
    /// </summary>
    static void Start()
    {
        Host.Boot();
        Run("wait 4", "tap Canvas/PanelLoading/BtnPlay", "wait 1");
    }

    [Fact]
    public void MenuButtonsOpenTheirScreensWithASoundAndTheTextsFollowTheProfile()
    {
        Start();
        var panels = new (string button, Transform panel)[]
        {
            ("BtnShopGem", GD.PanelShopGem), ("BtnShopCoin", GD.PanelShopCoin), ("BtnPanelSettings", GD.PanelSetting),
            ("BtnAdventure", GD.PanelMapLevel), ("BtnPanelShop", GD.PanelShop), ("BtnPanelTreasure", GD.PanelTreasure),
            ("BtnPanelCharacter", GD.PanelCharacter), ("BtnPanelInventory", GD.PanelInventory),
            ("BtnPanelAchievement", GD.PanelAchievement), ("BtnPanelDaily", GD.PanelDaily),
        };
        foreach (var (button, panel) in panels)
        {
            int heard = Sounds.Count;
            // Each panel must be closed before its own button is tapped; the button name serves as
            // the failure message.
            Assert.False(panel.gameObject.activeSelf, button);
            Run("tap Canvas/PanelMainMenu/" + button);
            Assert.True(panel.gameObject.activeSelf, button);
            // Skip(heard).First() is the first sound played by this tap, whatever came before it.
            Assert.Equal("Ui_Button_In", Sounds.Skip(heard).First());
        }

        var hero = GD.PanelMainMenu.GetComponent<MainMenuControl>().PlayerUi;
        Run("tap Canvas/PanelMainMenu/BtnPlayerLeftUi");
        // Euler angles read back in the 0 to 360 range, so a small turn one way lands between 0
        // and 10, and two turns the other way wrap to above 350.
        Assert.True(hero.localEulerAngles.y > 0 && hero.localEulerAngles.y < 10);
        Run("tap Canvas/PanelMainMenu/BtnPlayerRighttUi", "tap Canvas/PanelMainMenu/BtnPlayerRighttUi");
        Assert.True(hero.localEulerAngles.y > 350);

        GD.OnCoinChanged(4200);
        GD.OnGemChanged(42);
        // The stamina event carries its own coin and gem values, so the gem text ends at 30 from
        // the event rather than the 42 set just before.
        EventDispatcher.Instance.PostEvent(EventID.BuyStaminaSuccess, new CoinGem { Coin = 4200, Stamina = 150, Gem = 30 });
        // Host.Show returns a text dump of the panel with each child's text in quotes after its
        // name, which is what the Contains checks match.
        var menu = Host.Show("Canvas/PanelMainMenu");
        Assert.Contains("_textCoin \"4200\"", menu);
        Assert.Contains("_textGem \"30\"", menu);
        Assert.Contains("_textStamina \"150\"", menu);
        Assert.Contains("_textCoin \"4200\"", Host.Show("Canvas/PanelMapLevel"));
    }

    [Fact]
    public void PlayOnTheMenuLoadsTheCurrentLevel()
    {
        Start();
        Run("tap Canvas/PanelMainMenu/BtnPlay", "wait 1");
        Assert.False(GD.PanelMainMenu.gameObject.activeSelf);
        Assert.True(GD.PanelMenuGame.gameObject.activeSelf);
        Assert.True(GD.CreatDuongChay.childCount > 0);
    }

    [Fact]
    public void ALevelEntryOfAnUnknownTypeIsSkipped()
    {
        // The first data entry and the last layout entry have a type that no pool takes.
        var data = Resources.Load<ObjectDataInfor>("Data1").Infors;
        var layout = Resources.Load<ObjectBaseInfor>("LV1").Infors;
        // The lists are edited in place on the loaded assets; the finally block undoes both edits
        // so other tests see the shipped data.
        data.Insert(0, new DataInfor { Type = "npc", Name = "Npc", Position = new Vector3(90, 0, 0) });
        layout.Add(new BaseInfor { Type = "fg", Name = "Tree", Position = new Vector3(900, 0, 0), Scale = Vector3.one });
        try
        {
            Start();
            Run("tap Canvas/PanelMainMenu/BtnPlay", "wait 1");
            // Only the three known mission objects are spawned; the npc entry at index 0 is
            // skipped without losing the entries after it.
            Assert.Equal(new[] { "Chest(Clone)", "Ob20(Clone)", "Finish(Clone)" },
                Enumerable.Range(0, GD.CreatDataMission.childCount).Select(i => GD.CreatDataMission.GetChild(i).name));
            Assert.Equal(10, GD.CreatDuongChay.childCount);
            // No road piece reaches x 900, where the unknown layout entry was placed.
            Assert.All(Enumerable.Range(0, GD.CreatDuongChay.childCount), i => Assert.True(GD.CreatDuongChay.GetChild(i).position.x < 900));
        }
        finally
        {
            // RemoveAt(0) and RemoveAt(Count - 1) undo exactly the Insert at 0 and the Add at the
            // end.
            data.RemoveAt(0);
            layout.RemoveAt(layout.Count - 1);
        }
    }

    [Fact]
    public void SettingsSwitchSoundAndMusic()
    {
        Start();
        var music = SoundController.Instance.MusicSource;
        Assert.True(music.isPlaying);
        Run("tap Canvas/PanelMainMenu/BtnPanelSettings");
        var marks = Kit.Find("Canvas/PanelSetting");

        Run("tap Canvas/PanelSetting/BtnMusic");
        Assert.False(SoundController.Instance.OnMusic);
        Assert.False(music.isPlaying);
        Assert.False(marks.Find("ChooseMusic").gameObject.activeSelf);

        Run("tap Canvas/PanelSetting/BtnSound");
        Assert.False(SoundController.Instance.OnSound);
        Assert.False(marks.Find("ChooseSound").gameObject.activeSelf);
        // With sound off, turning music back on must add nothing to the sound history.
        int heard = Sounds.Count;
        Run("tap Canvas/PanelSetting/BtnMusic");
        Assert.Equal(heard, Sounds.Count);
        Assert.True(music.isPlaying);
        // Music restarts with the main menu clip.
        Assert.Equal("Ui_main_menu", music.clip.name);
        Assert.True(marks.Find("ChooseMusic").gameObject.activeSelf);

        Run("tap Canvas/PanelSetting/BtnBack");
        Assert.False(GD.PanelSetting.gameObject.activeSelf);
    }

    [Fact]
    public void MapShowsUnlockedLevelsAndTheBriefingPlaysTheChosenOne()
    {
        Start();
        Run("tap Canvas/PanelMainMenu/BtnAdventure", "wait 0.1", "tap Canvas/PanelMapLevel/Page1/Level1", "wait 0.1");
        Assert.DoesNotContain("Enemy0", Host.Show("Canvas/PanelMissionStart")); // level 1 holds no enemy
        Run("tap Canvas/PanelMissionStart/BtnBack");
        var map = Host.Show("Canvas/PanelMapLevel");
        Assert.Contains("Number \"1\"", map);
        // A new profile has only level 1 unlocked and marked current, and no Level2 entry is
        // drawn.
        Assert.Contains("Current [CurrentLevel]", map);
        Assert.DoesNotContain("Level2", map);
        // Run returns text starting with "nothing to tap" when the path has no target.
        Assert.StartsWith("nothing to tap", Run("tap Canvas/PanelMapLevel/Page1/Level2"));
        Assert.False(GD.PanelMissionStart.gameObject.activeSelf);
        Run("tap Canvas/PanelMapLevel/BtnBack");
        Assert.False(GD.PanelMapLevel.gameObject.activeSelf);

        // Raising MaxLevel in memory before reopening the map unlocks levels 1 to 3, and exactly
        // one line carries the current mark.
        CreatDataJson.SaveDataInfo.MaxLevel = 3;
        Run("tap Canvas/PanelMainMenu/BtnAdventure", "wait 0.1");
        map = Host.Show("Canvas/PanelMapLevel/Page1");
        Assert.Contains("Number \"3\"", map);
        Assert.DoesNotContain("Level4", map);
        Assert.Single(map.Split('\n'), l => l.Contains("[CurrentLevel]"));

        // Choosing level 2 sets GD.Level at once and fills the briefing with its name,
        // description, enemies and drops.
        Run("tap Canvas/PanelMapLevel/Page1/Level2", "wait 0.1");
        Assert.Equal(2, GD.Level);
        var briefing = Host.Show("Canvas/PanelMissionStart");
        Assert.Contains("NameMission \"Mission: 2\"", briefing);
        Assert.Contains("Descript \"Clear the forest path of its archers\"", briefing);
        Assert.Contains("Enemy1 [Avatar3]", briefing);
        Assert.DoesNotContain("Enemy3", briefing);
        Assert.Contains("Drop2 [Esp2]", briefing);
        Run("tap Canvas/PanelMissionStart/BtnBack");
        Assert.False(GD.PanelMissionStart.gameObject.activeSelf);
        Assert.True(GD.PanelMapLevel.gameObject.activeSelf);

        // Play on the briefing closes the map, the briefing and the main menu, and opens the
        // in-game menu.
        Run("tap Canvas/PanelMapLevel/Page1/Level2", "tap Canvas/PanelMissionStart/BtnPlay", "wait 1");
        Assert.False(GD.PanelMapLevel.gameObject.activeSelf);
        Assert.False(GD.PanelMissionStart.gameObject.activeSelf);
        Assert.False(GD.PanelMainMenu.gameObject.activeSelf);
        Assert.True(GD.PanelMenuGame.gameObject.activeSelf);
    }
}
