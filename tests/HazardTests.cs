/*
 * Plays level 3 and checks its hazards, interactables, gates, hidden-map door, checkpoint revive
 * and chest. Touch moves the hero next to each, lets game time pass and reports HP lost. Away
 * parks the hero at x 0 between hazards, Piece picks the active instance of a component type, and
 * Effect looks for a live pooled effect. Within a test the steps depend on their order, since HP,
 * keys and used-up objects carry over from one step to the next.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Level 3 holds every hazard, interactable, chest and checkpoint; the hero is put beside each in turn.</summary>
public class HazardTests : GameTest
{
    /// <summary>
    /// Read afresh on each use, so it follows PlayerController.Ins after a boot.
    /// </summary>
    static PlayerController Hero => PlayerController.Ins;

    /// <summary>
    /// The level number is set once the main menu is up and before its play button is tapped.
    /// </summary>
    static void PlayLevel3()
    {
        Host.Boot();
        Run("wait 4", "tap Canvas/PanelLoading/BtnPlay", "wait 1");
        GameData.Instance.Level = 3;
        Run("tap Canvas/PanelMainMenu/BtnPlay", "wait 1");
    }

    /// <summary>
    /// Inactive copies are skipped by the active-in-hierarchy filter; First throws if no copy is
    /// active.
    /// </summary>
    static T Piece<T>() where T : Component => Engine.All<T>().First(c => c.gameObject.activeInHierarchy);


    // An effect spawned from the effects pool and still showing (the pools outlive a test's scene).
    static bool Effect(string name)
    {
        var pool = GameData.Instance.effects.transform;
        // Instantiated copies carry Unity's "(Clone)" suffix, so the suffix is appended to the
        // name; only direct children of the pool are checked.
        return Enumerable.Range(0, pool.childCount).Select(pool.GetChild).Any(t => t.gameObject.activeSelf && t.name == name + "(Clone)");
    }

    // Puts the hero at (x, y) and lets the game run; returns the HP it lost.
    static float Touch(float x, float y, float seconds = 0.3f)
    {
        // HP is read before the move so the result covers only this stay; a heal makes it
        // negative.
        float hp = Hero.HpValue;
        Hero.transform.position = new Vector3(x, y, 0);
        // Clearing velocity stops momentum from an earlier step carrying the hero off the spot.
        Hero.PlayerMovement.Rigidbody2D.velocity = Vector2.zero;
        // Invariant formatting keeps the decimal point, so 0.3 is sent as "wait 0.3" whatever the
        // current culture.
        Run(FormattableString.Invariant($"wait {seconds}"));
        return hp - Hero.HpValue;
    }

    /// <summary>
    /// Callers ignore the returned HP; the call only moves the hero out of range and lets 1.6 s
    /// pass by default.
    /// </summary>
    static float Away(float seconds = 1.6f) => Touch(0, -0.2f, seconds);

    [Fact]
    public void HazardsHurtShootFallCrumbleAndSpin()
    {
        PlayLevel3();
        Touch(25, -0.2f, 0.1f);                                 // within its range, the trap opens
        Assert.Equal(15, Touch(28, -0.2f, 0.1f));
        Assert.True(Effect("obs05_Trap_EF"));
        // The hero waits 1.6 s inside the trap's range, so the next touch at x 28 meets it still
        // shut.
        Touch(25, -0.2f, 1.6f);
        Assert.Equal(0, Touch(28, -0.2f));                      // shut until the hero leaves its range

        Away();
        Assert.Equal(20, Touch(34, -0.2f, 2.6f));               // spikes strike once a 2.5 s cycle

        Away();
        Assert.Equal(10, Touch(40, -0.2f));
        var obs01 = Piece<Obs01Controller>();
        // The hero stands at 38.9, beside the piece hit at x 40, before attacking; the check only
        // needs its HP to drop below 40.
        Touch(38.9f, -0.2f, 1.6f);
        Run("press Canvas/Controls/BtnAttack", "release Canvas/Controls/BtnAttack", "wait 1");
        Assert.True(obs01.HP < 40);

        var spin = Piece<ObsWoodenSwitch>().SpriteTrans;
        float angle = spin.localEulerAngles.z;
        Run("wait 0.25");
        // Mathf.Repeat wraps the change into 0..360, so a turn from 350 to 35 degrees still reads
        // 45. At 180 degrees a second, 0.25 s gives 45, inside the 40 to 55 band.
        Assert.InRange(Mathf.Repeat(spin.localEulerAngles.z - angle, 360), 40, 55);   // Id 18: 180 degrees a second

        Away();
        var rock = Piece<ObsFalingPunkController>();
        Assert.Equal(20, Touch(52, -0.2f, 1));                  // falls from 3 units up
        Assert.False(rock.gameObject.activeSelf);
        Assert.True(Effect("punk_vo"));

        Away();
        Assert.Equal(15, Touch(58, -0.2f));
        Assert.True(Effect("Davo"));

        Away();
        Touch(65, -0.2f, 1);
        // After 1 s at x 65, at least one active thorn clone must exist left of x 71.
        Assert.Contains(Engine.All<E8ThornDanController>(), t => t.gameObject.activeInHierarchy && t.name == "Obs9Thorn(Clone)" && t.transform.position.x < 71);

        Away();
        var punk = Piece<ObsPunkController>();
        Touch(60f, -0.2f, 0.5f);                                // a running jump onto it, then he stands there
        // RightArrow is held while X is pressed and released mid-run, then let go, before the
        // height is read.
        Run("key RightArrow down", "wait 0.3", "key X down", "key X up", "wait 0.45", "key RightArrow up", "wait 0.3");
        Assert.Equal(1.95f, Hero.transform.position.y, 1);
        Run("wait 2.2");
        Assert.False(punk.RenderTransform.gameObject.activeSelf); // crumbled under the hero
        Assert.True(Effect("EffectKhoiNo"));
        // After crumbling, the platform's render comes back within the next 4 s.
        Run("wait 4");
        Assert.True(punk.RenderTransform.gameObject.activeSelf);

        Away();
        Assert.Equal(0, Touch(22, -0.2f));                      // the poison flower only bursts
        Assert.False(Shown("CreatDataMission/Obs14(Clone)"));
        Assert.True(Effect("Obs14_effect"));
        Away();
        // x 80 is also the spot other tests here use to hurt the hero.
        Assert.Equal(10, Touch(80, -0.2f));
    }

    [Fact]
    public void InteractablesBreakHealBounceOpenCarryAndFade()
    {
        PlayLevel3();
        Touch(11.2f, -0.2f);
        Run("press Canvas/Controls/BtnAttack", "release Canvas/Controls/BtnAttack", "wait 1");
        Assert.False(Shown("CreatDataMission/Ob1(Clone)"));      // the vase broke

        Touch(80, -0.2f);
        // The stop at x 80 leaves HP below full before the well is tried.
        Assert.True(Hero.HpValue < Hero.MaxHp);
        Touch(84, -0.2f, 0.1f);
        Assert.Equal(Hero.MaxHp, Hero.HpValue);                 // the well heals fully
        Away();
        Touch(80, -0.2f);
        float hurt = Hero.HpValue;
        Assert.True(hurt < Hero.MaxHp);
        Touch(84, -0.2f, 0.1f);
        Assert.Equal(hurt, Hero.HpValue);                       // once: its effect is gone, it is used up

        Touch(130, 1.5f, 0.8f);
        Assert.True(Hero.transform.position.y > 3);             // fell on the flower and was thrown up

        var door = Piece<Obs02Controller>().transform.GetChild(0);
        Touch(88, -0.2f);
        // The key at x 88 must be taken before the gate at x 94; GatesStayShutWithoutTheKey runs
        // the same gate steps without it.
        Assert.True(GameData.Instance.Woodenkey1);
        Touch(94, -0.2f, 3);
        Assert.Equal(3.5f, door.position.y, 2);                 // the gate rose 3 units
        // Opening the gate uses the key up.
        Assert.False(GameData.Instance.Woodenkey1);

        Touch(100, -0.2f);
        Assert.False(Shown("CreatDataMission/Obs11(Clone)"));
        Touch(104, -0.2f, 1.2f);
        // The Obs11 at x 100 is picked up first; the gate at x 104 then opens by its y scale
        // shrinking to 0 within 1.2 s.
        Assert.Equal(0, Piece<Obs10Woodengate1>().transform.localScale.y, 2);

        var bridge = Piece<ObsRopeBridge>();
        Touch(bridge.transform.position.x, -0.19f, 0.1f);
        // Standing on the bridge at its own x makes the hero a child of the bridge transform;
        // moving off later clears the parent.
        Assert.Same(bridge.transform, Hero.transform.parent);
        float from = Hero.transform.position.x;
        Run("wait 1");
        Assert.NotEqual(from, Hero.transform.position.x, 1);    // carried along
        Touch(100, -0.2f);
        Assert.Null(Hero.transform.parent);

        var cover = Piece<Ob27Controller>().transform.GetChild(0).GetComponent<SpriteRenderer>();
        Touch(136, -0.2f);
        // The cover sprite turns transparent while the hero is at x 136 and comes back at x 140.
        Assert.Equal(0, cover.color.a);
        Touch(140, -0.2f);
        Assert.Equal(255, cover.color.a);
    }

    [Fact]
    public void AVaseStruckAgainBeforeItIsGoneBreaksOnce()
    {
        PlayLevel3();
        Touch(11.2f, -0.2f);
        var sounds = SoundController.Instance.SoundSource.history;
        // The count is taken before the swings so Skip(before) keeps only sounds played after
        // them.
        int before = sounds.Count;
        Hero.Attack_1(20);                                      // two swings land within the 0.13 s it takes to go
        Hero.Attack_1(20);
        Run("wait 0.5");
        Assert.False(Shown("CreatDataMission/Ob1(Clone)"));
        Assert.Single(sounds.Skip(before), s => s == "obj_Oldvase_broken1_sfx");
        var effects = GameData.Instance.effects.transform;
        // Exactly one active broken-vase effect is in the pool as well.
        Assert.Single(Enumerable.Range(0, effects.childCount).Select(effects.GetChild), t => t.gameObject.activeSelf && t.name == "Ob1Broken(Clone)");
    }

    [Fact]
    public void ARockFallingWhenTheLevelRestartsHangsStillAgain()
    {
        PlayLevel3();
        var rock = Piece<ObsFalingPunkController>();
        Touch(49.5f, -0.2f, 0.05f);                             // within its reach, it starts to fall
        // The restart is tapped while the rock is still falling.
        Run("tap Canvas/PanelMenuGame/ShowPause", "tap Canvas/PanelPause/BtnRestart", "wait 1.5");
        Assert.True(rock.gameObject.activeSelf);                // reused from the pool, where the level puts it
        Assert.Equal(3, rock.transform.position.y, 2);
    }

    [Fact]
    public void HiddenMapDoorTakesTheHeroInAndOutWithTheCameraBounds()
    {
        PlayLevel3();
        var bounds = GameData.Instance.ProCamera2DNumericBoundaries;
        Touch(150, -0.2f);
        // An empty string from Run means every step ran; a failed tap returns a message instead,
        // such as "nothing to tap" in the gem-shop tests.
        Assert.Equal("", Run("tap CreatDataMission/Ob22(Clone)/DoorIn/BtnChuyen", "wait 1"));
        Assert.Equal(146, Hero.transform.position.x, 1);
        Assert.True(Hero.transform.position.y > 29);
        // Inside the hidden map the camera bounds shrink to x 145..155 and y 32..34, and the
        // background scroll flag is set.
        Assert.Equal((145f, 155f, 32f, 34f), (bounds.LeftBoundary, bounds.RightBoundary, bounds.BottomBoundary, bounds.TopBoundary));
        Assert.True(GameData.Instance.BgUnScollBool);

        // (154, 29.8) puts the hero beside the hidden map's way out.
        Touch(154, 29.8f);
        Run("tap CreatDataMission/Ob22(Clone)/HiddenMap/DoorOut/BtnChuyen", "wait 1");
        Assert.Equal(151.5f, Hero.transform.position.x, 1);
        // Leaving restores the level's bounds, x 0..200 and y -6..12, and clears the flag.
        Assert.Equal((0f, 200f, -6f, 12f), (bounds.LeftBoundary, bounds.RightBoundary, bounds.BottomBoundary, bounds.TopBoundary));
        Assert.False(GameData.Instance.BgUnScollBool);
    }

    [Fact]
    public void CheckpointIsWhereContinueRevivesAfterAFall()
    {
        PlayLevel3();
        Touch(108, 0);
        // The stored checkpoint sits half a unit above where the hero stood.
        Assert.Equal(new Vector3(108, 0.5f, 0), Hero.CheckPoint);
        Touch(118, -6, 4);                                       // into the pit
        Assert.True(Shown("Canvas/PanelLose2"));
        // Coins are set just before continuing; going from 1500 to 500 shows that the continue
        // costs 1000.
        CreatDataJson.SaveDataInfo.Coin = 1500;
        Run("tap Canvas/PanelLose2/CoinContinue", "wait 1");
        Assert.Equal(108, Hero.transform.position.x, 1);
        Assert.Equal(Hero.MaxHp, Hero.HpValue);
        Assert.Equal(500, CreatDataJson.SaveDataInfo.Coin);
    }

    [Fact]
    public void DeathNotByFallingRevivesInPlaceDespiteTheCheckpoint()
    {
        PlayLevel3();
        Touch(108, 0);
        Away();
        // With 5 HP left, the hazard at x 80, which took 10 HP in 0.3 s in the first test, kills
        // the hero without a fall.
        Hero.HpValue = 5;
        Touch(80, -0.2f, 3.5f);
        Assert.True(Shown("Canvas/PanelLose2"));
        CreatDataJson.SaveDataInfo.Coin = 1000;
        Run("tap Canvas/PanelLose2/CoinContinue", "wait 1");
        // The hero revives where it died, not at the x 108 checkpoint.
        Assert.Equal(80, Hero.transform.position.x, 1);
    }

    [Fact]
    public void GatesStayShutWithoutTheKey()
    {
        PlayLevel3();
        var door = Piece<Obs02Controller>().transform.GetChild(0);
        Touch(94, -0.2f, 3);
        // With no key taken, the door stays at y 0.5 and the wooden gate at full y scale after the
        // same waits.
        Assert.Equal(0.5f, door.position.y, 2);
        Touch(104, -0.2f, 1.2f);
        Assert.Equal(1, Piece<Obs10Woodengate1>().transform.localScale.y);
    }

    [Fact]
    public void ChestGivesOneResultOnce()
    {
        PlayLevel3();
        // Coins, gems and the hero's shards are recorded before the chest opens.
        int coin = CreatDataJson.SaveDataInfo.Coin, gem = CreatDataJson.SaveDataInfo.Gem, shard = CreatDataJson.ListDataPlayer[0].SlgShard;
        Touch(144, -0.2f, 0.1f);
        Assert.True(Effect("Obj18_Lighting"));
        int coins = CreatDataJson.SaveDataInfo.Coin - coin, gems = CreatDataJson.SaveDataInfo.Gem - gem;
        // An item result counts any active ItemControll in the scene or any shards gained.
        int items = Engine.All<ItemControll>().Count(i => i.gameObject.activeInHierarchy) + CreatDataJson.ListDataPlayer[0].SlgShard - shard;
        // Exactly one kind of result may be given: 700 coins with no gems and no items passes,
        // while coins plus gems fails.
        Assert.Equal(1, (coins > 0 ? 1 : 0) + (gems > 0 ? 1 : 0) + (items > 0 ? 1 : 0));
        // A coin reward lies from 500 to 1000; a gem reward is exactly 5.
        Assert.True(coins == 0 || coins is >= 500 and <= 1000);
        Assert.True(gems == 0 || gems == 5);

        Touch(140, -0.2f);
        // Leaving and stepping back onto the opened chest changes neither coins nor gems.
        Touch(144, -0.2f, 0.1f);
        Assert.Equal(coins, CreatDataJson.SaveDataInfo.Coin - coin);
        Assert.Equal(gems, CreatDataJson.SaveDataInfo.Gem - gem);
    }

    [Theory]
    [InlineData(100, 0, 0, 0, "coin")]
    [InlineData(0, 100, 0, 0, "gem")]
    [InlineData(0, 0, 100, 0, "potion")]
    [InlineData(0, 0, 0, 100, "shard")]
    public void ChestWeightsPickTheResult(float coinWeight, float gemWeight, float healingWeight, float shardWeight, string result)
    {
        Host.Boot();
        // The prefab's weights are set after boot and before the level starts. Each InlineData row
        // puts 100 on one result and zero on every other weight.
        var chest = Resources.Load<GameObject>("objects/Chest").GetComponent<ObChestController>();
        (chest.PhanTramCoin, chest.PhanTramGem, chest.X2Coin, chest.Bread, chest.Meats, chest.Stamina) = (coinWeight, gemWeight, 0, 0, 0, 0);
        (chest.Healing, chest.Bag, chest.SuperBag, chest.Treasure, chest.Shard) = (healingWeight, 0, 0, 0, shardWeight);
        Run("wait 4", "tap Canvas/PanelLoading/BtnPlay", "wait 1");
        GameData.Instance.Level = 3;
        Run("tap Canvas/PanelMainMenu/BtnPlay", "wait 1");
        Touch(144, -0.2f, 0.1f);

        // The first active TextMesh is read as the reward label; the value is null if none is
        // active.
        var text = Engine.All<TextMesh>().FirstOrDefault(t => t.gameObject.activeInHierarchy)?.text;
        // The profile is parsed directly from the SaveDataInfo PlayerPrefs string, so a coin label
        // must equal the whole saved coin total, such as "700 coin".
        var saved = JsonUtility.FromJson<SaveDataInfo>(PlayerPrefs.GetString("SaveDataInfo"));
        if (result == "coin") Assert.Equal(saved.Coin + " coin", text);
        if (result == "gem") Assert.Equal("5 gem", text);
        if (result == "gem") Assert.Equal(5, saved.Gem);
        if (result == "potion") Assert.Single(Engine.All<ItemHealthy>(), i => i.gameObject.activeInHierarchy);
        if (result == "shard") Assert.Equal(1, CreatDataJson.ListDataPlayer[0].SlgShard);   // a shard, picked up at once
        // For the shard result, no active ItemX2Coin may be left in the scene.
        if (result == "shard") Assert.DoesNotContain(Engine.All<ItemX2Coin>(), i => i.gameObject.activeInHierarchy);
    }
}
