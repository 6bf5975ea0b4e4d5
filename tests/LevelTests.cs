/*
 * Drives the game through scripted taps, key presses and waits, then checks the hero's position
 * and HP, panels, texts and the saved profile. Every test begins with Play, which boots and enters
 * the saved level with a chosen coin and potion count. Host.Boot is called again later to read the
 * profile back and show that values were written. The run speed of 5 units per second, shown in
 * the movement test, is what turns waits into positions in the other tests: for example, 11.6
 * seconds of running reaches x 58, just before the pit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Playing a level: load, move, pickups, finish and win, pause, potions, lose and continue.</summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// Path prefixes for the in-game controls, the lose panel and the win panel; joined to a child
    /// name they give paths such as Canvas/Controls/BtnJump.
    /// </summary>
    const string Controls = "Canvas/Controls/", Lose = "Canvas/PanelLose2/", Win = "Canvas/PanelWin/";

    /// <summary>Boots with a profile holding these coins and potions and plays the saved level from the main menu.</summary>
    static void Play(int coin = 0, int potions = 0)
    {
        Host.Boot();
        // The profile is changed after the boot and saved before any menu tap, so the level and
        // the potion counter start from these values.
        CreatDataJson.SaveDataInfo.Coin = coin;
        CreatDataJson.SaveDataInfo.SlgItemHealth = potions;
        CreatDataJson.SaveSetDataInfo();
        Run("wait 4", "tap Canvas/PanelLoading/BtnPlay", "wait 1", "tap Canvas/PanelMainMenu/BtnPlay", "wait 1");
    }

    /// <summary>
    /// These are expression-bodied, so each read goes through the singletons again instead of
    /// keeping an instance from before a reboot.
    /// </summary>
    static PlayerController Hero => PlayerController.Ins;
    static Vector3 At => Hero.transform.position;
    static GameData Game => GameData.Instance;
    static SaveDataInfo Saved => CreatDataJson.SaveDataInfo;
    /// <summary>
    /// Counts only direct children whose own active flag is set, so objects left inactive under the
    /// parent are not counted.
    /// </summary>
    static int Active(Transform parent) => Enumerable.Range(0, parent.childCount).Count(i => parent.GetChild(i).gameObject.activeSelf);

    [Fact]
    public void LoadingALevelSpawnsItsPiecesShowsTheControlsAndSetsTheCameraBounds()
    {
        Play(potions: 2);
        Assert.True(Shown(Controls + "BtnJump") && Shown("Canvas/PanelMenuGame/ShowPause"));
        Assert.Equal("2", Text(Controls + "BtnHealing/Count"));
        // 10 road pieces and 3 mission objects; MenuTests names those three as Chest, Ob20 and
        // Finish.
        Assert.Equal((10, 3), (Active(Game.CreatDuongChay), Active(Game.CreatDataMission)));
        var bounds = Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries>();
        // The tuple order is bottom, left, right, top.
        Assert.Equal((-6f, 0f, 200f, 12f), (bounds.BottomBoundary, bounds.LeftBoundary, bounds.RightBoundary, bounds.TopBoundary));
        Assert.Equal(-0.2f, At.y, 1); // standing on the ground

        // Restart despawns the old level before spawning it again, and puts the hero back at the start.
        Run("press " + Controls + "BtnRight", "wait 1", "release " + Controls + "BtnRight");
        Run("tap Canvas/PanelMenuGame/ShowPause", "tap Canvas/PanelPause/BtnRestart", "wait 1");
        Assert.Equal((10, 3), (Active(Game.CreatDuongChay), Active(Game.CreatDataMission)));
        // y is rounded to one decimal because the resting height only sits near -0.2, while x must
        // be exactly the start point 0.
        Assert.Equal((0f, -0.2f), (At.x, (float)System.Math.Round(At.y, 1)));
    }

    [Fact]
    public void TheHeroRunsJumpsDashesAndDropsThroughAPlatformButNotTheGround()
    {
        Play();
        Run("key RightArrow down", "wait 1", "key RightArrow up");
        // One second of running moves 5 units; precision 0 absorbs frame timing.
        Assert.Equal(5f, At.x, 0);
        Run("press " + Controls + "BtnLeft", "wait 3", "release " + Controls + "BtnLeft");
        // Three seconds to the left from x 5 would reach -10 at that speed, so stopping at -4.7
        // shows the wall.
        Assert.Equal(-4.7f, At.x, 1); // stopped by the wall
        Run("press " + Controls + "BtnJump", "release " + Controls + "BtnJump", "wait 0.4");
        // Height 0.4 s into a single jump, kept to compare against the double jump.
        float single = At.y;
        Run("wait 1");
        Assert.Equal(-0.2f, At.y, 1); // landed
        // The second X press comes 0.2 s after the first, while the hero is still airborne, which
        // makes it the double jump.
        Run("key X down", "key X up", "wait 0.2", "key X down", "key X up", "wait 0.3");
        Assert.True(At.y > single + 1, "the double jump goes higher");
        Run("wait 2");

        // A double tap dashes at 12 for a quarter of a second.
        Run("press " + Controls + "BtnRight", "release " + Controls + "BtnRight", "press " + Controls + "BtnRight", "wait 0.2", "release " + Controls + "BtnRight");
        // Starting from -4.7, a 0.2 s hold at the run speed of 5 would gain only 1 unit, so
        // passing -2.2 needs the dash.
        Assert.True(At.x > -4.7f + 2.5f, "dash");
        Run("wait 0.5");

        // Onto the thin platform (x 10..16, top 0.8) with a running jump, then down through it.
        Run("key RightArrow down", "wait 1.9", "key X down", "key X up", "wait 0.6", "key RightArrow up", "wait 0.5");
        Assert.Equal(1.6f, At.y, 1);
        // Pressing Down while on the thin platform drops him to the ground at -0.2.
        Run("key DownArrow down", "key DownArrow up", "wait 1");
        Assert.Equal(-0.2f, At.y, 1);
        Run("key DownArrow down", "key DownArrow up", "wait 1");
        Assert.Equal(-0.2f, At.y, 1); // the ground puts him back on top
        // The lose panel staying hidden confirms that neither Down press cost him his life.
        Assert.False(Shown("Canvas/PanelLose2"));
    }

    [Fact]
    public void PickupsAreCollectedOnTouchAndSaved()
    {
        Play();
        // Pickups are spawned in a row from x 2 to x 7; from them the checks below expect two
        // coins, one gem, one potion, the bread item and one shard.
        foreach (var (name, x) in new[] { ("I11", 2f), ("I11", 2.2f), ("I3", 3f), ("bread", 4f), ("I12", 5f), ("Shard1", 6f) })
            Game.items.Spawn(Resources.Load<GameObject>("items/" + name), new Vector3(x, 0.5f, 0), Quaternion.identity);
        Game.equipment.Spawn(TagAndPrefaps.Ins._equipment.Es2, new Vector3(7, -0.5f, 0), Quaternion.identity);
        // Two seconds of running at 5 units per second reaches x 10, past every pickup and the Es2
        // equipment.
        Run("wait 1", "key RightArrow down", "wait 2", "key RightArrow up");

        // No active child in either pool means every pickup was taken.
        Assert.Equal((0, 0), (Active(Game.items.transform), Active(Game.equipment.transform)));
        Assert.Equal((2, 1, 1), (Saved.Coin, Saved.Gem, Saved.SlgItemHealth));
        Assert.Equal("1", Text(Controls + "BtnHealing/Count"));
        // The menu's gem text is updated even though the menu is hidden during play.
        Assert.Equal("1", Text("Canvas/PanelMainMenu/_textGem"));
        Run("tap Canvas/PanelMenuGame/ShowPause", "tap Canvas/PanelPause/BtnHome", "wait 0.5");
        Assert.Equal("2", Text("Canvas/PanelMainMenu/_textCoin"));

        Host.Boot(); // read back what was saved
        Assert.Equal((2, 1, 1), (Saved.Coin, Saved.Gem, Saved.SlgItemHealth));
        // Only the bread goes into the item list; the coins, the gem, the potion and the shard are
        // counted in the profile instead.
        Assert.Equal("bread", Assert.Single(CreatDataJson.ListDataItems).ItemName);
        Assert.Contains(CreatDataJson.ListDataEquip, e => e.ItemName == "Es2");
        Assert.Equal(1, CreatDataJson.ListDataPlayer[0].SlgShard);
    }

    [Fact]
    public void ReachingTheFinishWinsTheMissionAndNextLevelAndHomeFollow()
    {
        Play(coin: 50);
        // Run to the pit (x 60..63), double-jump it and run on to the finish at x 195.
        Run("key RightArrow down", "wait 11.6", "key X down", "key X up", "wait 0.3", "key X down", "key X up", "wait 28.5", "key RightArrow up");
        // The run covers 11.6 × 5 = 58 before the pit and about 142 more after it, which is past
        // the finish at 195; the win panel then shows the starting 50 coins and the 100 bonus
        // separately.
        Assert.Equal(("Coin: 50", "Bonus: 100"), (Text(Win + "TextCoinWin"), Text(Win + "TextCoinBonusWin")));
        Assert.False(Shown(Controls + "BtnRight") || Hero.gameObject.activeSelf);
        // 50 held plus the 100 bonus gives 150; MaxLevel and the current level both move on to 2.
        Assert.Equal((150, 2, 2), (Saved.Coin, Saved.MaxLevel, Game.Level));

        // Next level reloads with Game.Level already at 2 from the win and puts the hero back at x
        // 0.
        Run("tap " + Win + "BtnNextLevel", "wait 1");
        Assert.False(Shown(Win + "BtnNextLevel"));
        Assert.True(Hero.gameObject.activeSelf && Shown(Controls + "BtnJump"));
        Assert.Equal((0f, 2), (At.x, Game.Level));

        Run("tap Canvas/PanelMenuGame/ShowPause", "tap Canvas/PanelPause/BtnHome", "wait 0.5");
        Assert.True(Shown("Canvas/PanelMainMenu/BtnPlay"));
        Assert.False(Hero.gameObject.activeSelf || Shown("Canvas/PanelMenuGame") || Shown(Controls + "BtnJump"));
        // Going home leaves no active road piece.
        Assert.Equal(0, Active(Game.CreatDuongChay));
        Host.Boot();
        Assert.Equal((150, 2), (Saved.Coin, Saved.MaxLevel));
    }

    [Fact]
    public void TheLastMissionPaysItsOwnBonus()
    {
        Play();
        Game.Level = 5; // as if level 5 were being played
        // The hero is placed 2 units before the finish at 195, so two seconds of running reach it.
        Hero.transform.position = new Vector3(193, 0, 0);
        Run("key RightArrow down", "wait 2", "key RightArrow up");
        // Level 5 pays 300 instead of 100; from 0 coins that leaves exactly 300, and both the
        // level and MaxLevel advance to 6.
        Assert.Equal((6, 6, "Bonus: 300", 300), (Game.Level, Saved.MaxLevel, Text(Win + "TextCoinBonusWin"), Saved.Coin));

        // No level 6 ships: Play fails to load it, the fault is logged and the game goes on.
        Run("tap " + Win + "BtnHome", "wait 0.5", "tap Canvas/PanelMainMenu/BtnPlay", "wait 1");
        Run("tap Canvas/PanelMenuGame/ShowPause", "tap Canvas/PanelPause/BtnHome", "wait 0.5");
        Assert.True(Shown("Canvas/PanelMainMenu/BtnPlay"));
    }

    [Fact]
    public void PauseStopsTimeAndResumeGoesOn()
    {
        Play();
        // Pause is tapped while the right key is still held, so any drift during the pause would
        // show up in x.
        Run("key RightArrow down", "tap Canvas/PanelMenuGame/ShowPause", "wait 1");
        float x = At.x;
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("Canvas/PanelPause/HidePause"));
        Run("wait 1");
        // Exact equality: there is no movement at all while time is stopped.
        Assert.Equal(x, At.x);
        Run("tap Canvas/PanelPause/HidePause", "wait 1", "key RightArrow up");
        Assert.False(Shown("Canvas/PanelPause"));
        // One more second of running after resume adds the usual 5 units.
        Assert.Equal(x + 5, At.x, 0);
    }

    [Fact]
    public void APotionHealsFiftyAndIsSpentWhileNoneLeftDoesNothing()
    {
        Play(potions: 1);
        // Takes 120 from the full 200 HP, leaving 80.
        Hero.XuLyMauPlayer(-120);
        Run("wait 2", "press " + Controls + "BtnHealing", "release " + Controls + "BtnHealing", "wait 3");
        // 80 plus the potion's 50 gives 130.
        Assert.Equal(130f, Hero.HpValue);
        Assert.Equal("0", Text(Controls + "BtnHealing/Count"));
        // The HP bar fill is 130 / 200 = 0.65, checked to two decimals.
        Assert.Equal(0.65f, Kit.Find("Canvas/PanelMenuGame/ImgHp").GetComponent<UnityEngine.UI.Image>().fillAmount, 2);
        // With the count at 0, a second press leaves HP at 130.
        Run("press " + Controls + "BtnHealing", "release " + Controls + "BtnHealing", "wait 0.5");
        Assert.Equal(130f, Hero.HpValue);
        Host.Boot();
        Assert.Equal(0, Saved.SlgItemHealth);
    }

    [Fact]
    public void AfterAFallContinueForCoinsRevivesAtTheCheckpoint()
    {
        Play(coin: 1500);
        Run("key RightArrow down", "wait 13", "key RightArrow up"); // past the checkpoint at x 40, into the pit
        Run("key LeftArrow down", "key LeftArrow up", "key LeftArrow down", "key LeftArrow up");
        float y = At.y;
        Run("wait 0.2");
        Assert.True(At.y < y - 0.5f, "a double tap does not dash the dead hero nor hold his body up");
        // About 3.5 s after the fall, the lose panel offers a paid continue and the controls are
        // hidden.
        Run("wait 3.3");
        Assert.True(Shown(Lose + "CoinContinue"));
        Assert.False(Shown(Controls + "BtnRight"));
        Run("tap " + Lose + "AdsContinue"); // no video is ready: nothing happens
        Assert.True(Shown(Lose + "CoinContinue"));
        // A continue for coins costs 1000, so 1500 becomes 500.
        Run("tap " + Lose + "CoinContinue", "wait 1");
        Assert.False(Shown(Lose + "CoinContinue"));
        // He is revived at the checkpoint x 40, standing on the ground, with full HP of 200.
        Assert.Equal((40f, -0.2f, 200f), (At.x, (float)System.Math.Round(At.y, 1), Hero.HpValue));
        Assert.True(Shown(Controls + "BtnRight"));
        Assert.Equal(500, Saved.Coin);

        // A new start has no checkpoint yet.
        Run("tap Canvas/PanelMenuGame/ShowPause", "tap Canvas/PanelPause/BtnRestart", "wait 1");
        Assert.Equal(Vector3.zero, Hero.CheckPoint);
        Host.Boot();
        Assert.Equal(500, Saved.Coin);
    }

    [Fact]
    public void AHeroKilledAboveThePitFallsInAndIsAskedToContinueOnce()
    {
        Play(coin: 1500);
        // Past the checkpoint at x 40, a jump toward the pit (x 60..63) and a hit that kills him above it.
        Run("key RightArrow down", "wait 11.6", "key X down", "key X up", "wait 0.5", "key RightArrow up");
        // -500 is more than the full 200 HP, so this single hit kills him in mid-jump.
        Hero.XuLyMauPlayer(-500);

        // His body falls through the fall zone: the lose panel opens once, and Continue revives him at the checkpoint.
        Run("wait 3.2");
        Assert.True(Shown(Lose + "CoinContinue"));
        // Four seconds after paying, the panel has not come back, so the fall of the dead body did
        // not open it a second time.
        Run("tap " + Lose + "CoinContinue", "wait 4");
        Assert.False(Shown(Lose + "CoinContinue"));
        Assert.Equal((40f, -0.2f, 200f, 500), (At.x, (float)System.Math.Round(At.y, 1), Hero.HpValue, Saved.Coin));
        Assert.True(Shown(Controls + "BtnRight"));
    }

    [Fact]
    public void LosingAllHpShowsTheLosePanelAndContinueRevivesInPlaceOrOpensTheCoinShop()
    {
        Play(coin: 1999);
        Run("key RightArrow down", "wait 1", "key RightArrow up");
        Hero.XuLyMauPlayer(-500);
        // He is killed on flat ground at x 5; the continue costs 1000, so 1999 leaves 999, and
        // with no checkpoint yet he revives where he fell.
        Run("wait 3.5", "tap " + Lose + "CoinContinue", "wait 2.5");
        Assert.Equal((5f, -0.2f, 200f, 999), ((float)System.Math.Round(At.x), (float)System.Math.Round(At.y, 1), Hero.HpValue, Saved.Coin));

        Hero.XuLyMauPlayer(-500);
        // 999 is short of 1000, so Continue opens the coin shop instead; the lose panel stays
        // open, coins are untouched and HP stays at 0.
        Run("wait 3.5", "tap " + Lose + "CoinContinue");
        Assert.True(Shown("Canvas/PanelShopCoin") && Shown(Lose + "CoinContinue"));
        Assert.Equal((999, 0f), (Saved.Coin, Hero.HpValue));
        // Leave the coin shop and restart from the lose panel: back at the start point with full
        // HP.
        Run("tap Canvas/PanelShopCoin/BtnBack", "tap " + Lose + "BtnRestart", "wait 1");
        Assert.False(Shown(Lose + "CoinContinue"));
        Assert.Equal((0f, 200f), (At.x, Hero.HpValue));

        Hero.XuLyMauPlayer(-500);
        Run("wait 3.5", "tap " + Lose + "BtnHome", "wait 0.5");
        Assert.True(Shown("Canvas/PanelMainMenu/BtnPlay"));
        Assert.False(Shown(Lose + "CoinContinue"));
    }
}
