/*
 * Drives levels 4 and 5 with the commands a player would use. Play boots, passes the loading
 * screen and starts a level. Walk holds a control button for a time, WaitFor polls a condition in
 * small waits, and Fight closes in on a boss and swings at it. The tests then check the camera
 * follow flag, the bosses' moves and blows, the kill count in the saved achievement data, and that
 * bosses taken from the pool after a restart come back whole. Every test starts from a fresh boot
 * through Play.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>Camera-lock arenas, the mini-bosses (level 5) and the tree-defence mission (level 4).</summary>
public class BossTests : GameTest
{
    /// <summary>
    /// Path prefix of the on-screen control buttons; Walk, Fight and the tests add a name such as
    /// BtnRight or BtnAttack.
    /// </summary>
    const string Ctl = "Canvas/Controls/";
    static GameData Gd => GameData.Instance;
    static PlayerController Hero => PlayerController.Ins;
    /// <summary>
    /// False while a set piece holds the camera, so the tests read it as the lock being on.
    /// </summary>
    static bool Follow => Gd.ProCamera2D.FollowHorizontal;
    /// <summary>
    /// Read before and after a fight, so a test can see that exactly one kill was counted.
    /// </summary>
    static int Kills => CreatDataJson.SaveAchievement.KillEnemy;

    /// <summary>Starts a level from the main menu, the hero optionally put at x (just before a set piece).</summary>
    static void Play(int level, float x = 0)
    {
        Host.Boot();
        // The wait of 4 lets the loading bar fill, because the play button cannot be tapped before
        // that.
        Run("wait 4", "tap Canvas/PanelLoading/BtnPlay", "wait 1");
        Gd.Level = level; // as a mission button of the map sets it
        Run("tap Canvas/PanelMainMenu/BtnPlay", "wait 1");
        // An x of 0 keeps the level's own start; any other value puts the hero at that x with y 0.
        if (x != 0) Hero.transform.position = new Vector3(x, 0, 0);
    }

    /// <summary>
    /// Single throws unless exactly one active copy exists, so a pool that leaves a second copy
    /// live also fails the test.
    /// </summary>
    static T Spawned<T>() where T : Component => Engine.All<T>().Single(c => c.gameObject.activeInHierarchy);
    /// <summary>
    /// Sent as three commands, so the button stays held for the given seconds of waiting.
    /// </summary>
    static void Walk(string button, string seconds) => Run("press " + Ctl + button, "wait " + seconds, "release " + Ctl + button);

    static bool WaitFor(Func<bool> done, float seconds, float step = 0.1f)
    {
        // The condition is checked before each step, so one already true costs no wait; 25 seconds
        // at the default step is about 250 waits.
        for (float t = 0; t < seconds && !done(); t += step) Host.Wait(step);
        // Checked once more, so a condition met on the last step still counts.
        return done();
    }

    /// <summary>The hero closes in on the boss, faces it and swings, until it is done for or the time is up.</summary>
    static void Fight(Component boss, Func<bool> done, float seconds = 60)
    {
        // t grows by 0.5 a round, but a walk adds another 0.3 of waiting, so the game time spent
        // can exceed seconds.
        for (float t = 0; t < seconds && !done(); t += 0.5f)
        {
            float dx = boss.transform.position.x - Hero.transform.position.x;
            string toward = dx < 0 ? "BtnLeft" : "BtnRight";
            // Farther than 1.8 units, the hero walks 0.3 s toward the boss. Closer in, a tap of
            // the direction button is sent only when he faces away, to turn him.
            if (Math.Abs(dx) > 1.8f) Walk(toward, "0.3");
            else if (dx < 0 == Hero.PlayerMovement.PlayerLookRight) Run("press " + Ctl + toward, "release " + Ctl + toward);
            // A swing is sent every round, in reach or not.
            Run("press " + Ctl + "BtnAttack", "release " + Ctl + "BtnAttack", "wait 0.5");
        }
    }

    [Fact]
    public void NpcHoldsTheCameraUntilTappedOnceTheHeroHasCome()
    {
        Play(5);
        // Walking right for 2.4 s brings the hero to the NPC, which takes the camera.
        Walk("BtnRight", "2.4");
        Assert.False(Follow);
        // The test expects an empty reply from Run, meaning the tap landed on the spawned NPC.
        Assert.Equal("", Run("tap CreatDataMission/Npc(Clone)"));
        Assert.True(Follow);

        // It locks once per spawn: coming back to it leaves the camera free.
        Walk("BtnRight", "1");
        Walk("BtnLeft", "1");
        Assert.True(Follow);
    }

    [Fact]
    public void MiniBoss1WakesInItsArenaMovesHurtsDiesAndGivesTheCameraBack()
    {
        // x 27 puts the hero just before the first mini-boss, in level 5.
        Play(5, 27);
        // The waits below stand him in the boss's random hops, up to some 300 HP of them: a hero that outlasts them.
        Hero.MaxHp = Hero.HpValue = 1000;
        var boss = Spawned<EMiniBossController>();
        // The asserts below expect this child inactive while the camera is locked.
        var arena = boss.transform.Find("ObjPauseCamera").gameObject;
        Walk("BtnRight", "0.6");
        Assert.False(Follow);
        Assert.True(boss.Active);
        Assert.False(arena.activeSelf);

        var start = boss.transform.position;
        // Up to 25 s for the boss to move more than half a unit from where it stood.
        Assert.True(WaitFor(() => Vector3.Distance(boss.transform.position, start) > 0.5f, 25));
        // It leaps at the hero, who stands still, and lands on the ground beside him, not on his head, then goes on.
        Assert.True(WaitFor(() => boss.transform.position.y > 2, 60));
        // Within 2 s of rising above 2 it must come down below -0.9, the ground level the test
        // expects, not the hero's height.
        Assert.True(WaitFor(() => boss.transform.position.y < -0.9f, 2));
        var landed = boss.transform.position;
        Assert.True(WaitFor(() => Vector3.Distance(boss.transform.position, landed) > 0.5f, 60));
        // Read before the fight, so the check below can expect exactly one more kill.
        int kills = Kills;
        Fight(boss, () => !boss.gameObject.activeInHierarchy);
        Assert.False(boss.gameObject.activeInHierarchy);
        // The boss must have hurt the hero at some point in the fight.
        Assert.True(Hero.HpValue < Hero.MaxHp);
        Assert.Equal(kills + 1, Kills);
        Assert.True(Follow);
    }

    [Fact]
    public void MiniBoss1KilledInTheHangOfItsLeapHasItsGravityBackAfterARestart()
    {
        Play(5, 27);
        var boss = Spawned<EMiniBossController>();
        var body = boss.GetComponent<Rigidbody2D>();
        Walk("BtnRight", "0.6");
        // The finer step of 0.05 catches the moment its gravity scale is 0.
        Assert.True(WaitFor(() => body.gravityScale == 0, 60, 0.05f)); // it hangs over the hero
        // Passing its whole HP to XuLyHp kills it on the spot, while its gravity is still off.
        boss.XuLyHp(boss.HP);

        // The restart goes through the pause menu, as a player would do it.
        Run("tap Canvas/PanelMenuGame/ShowPause", "tap Canvas/PanelPause/BtnRestart", "wait 1");
        // Same object: the restart reuses the pooled boss rather than making a new one.
        Assert.Same(boss, Spawned<EMiniBossController>());
        Assert.Equal(1, body.gravityScale); // or its hops carry it off into the sky
    }

    [Fact]
    public void MiniBoss2WalksUpStrikesWithItsDamageBoxAndDies()
    {
        // x 50 is just before the second mini-boss.
        Play(5, 50);
        var boss = Spawned<EMiniBoss2Controll>();
        Walk("BtnRight", "0.6");
        Assert.False(Follow); // the camera lock before its arena

        float x = boss.transform.position.x;
        Run("wait 0.5");
        // Half a second after the lock, its x must have dropped, so it is walking left toward the
        // hero.
        Assert.True(boss.transform.position.x < x);
        // BoxDame turning active is its blow landing area coming out.
        Assert.True(WaitFor(() => boss.BoxDame.activeSelf, 5));

        int kills = Kills;
        Fight(boss, () => !boss.gameObject.activeInHierarchy);
        Assert.Equal(kills + 1, Kills);
        Assert.True(Follow);
    }

    [Fact]
    public void MiniBoss2KilledInTheMiddleOfABlowWalksAndStrikesAgainAfterARestart()
    {
        Play(5, 50);
        var boss = Spawned<EMiniBoss2Controll>();
        Walk("BtnRight", "0.6");
        Assert.True(WaitFor(() => boss.BoxDame.activeSelf, 5));
        boss.XuLyHp(boss.HP); // the killing blow lands while its own blow is out
        Assert.False(boss.gameObject.activeInHierarchy);

        Run("tap Canvas/PanelMenuGame/ShowPause", "tap Canvas/PanelPause/BtnRestart", "wait 1");
        Assert.Same(boss, Spawned<EMiniBoss2Controll>());
        // The hero is put back at x 50, just before the boss, as Play did.
        Hero.transform.position = new Vector3(50, 0, 0);
        Walk("BtnRight", "0.6");
        float x = boss.transform.position.x;
        Run("wait 0.5");
        Assert.True(boss.transform.position.x < x);
        Assert.True(WaitFor(() => boss.BoxDame.activeSelf, 5));
    }

    [Fact]
    public void MiniBoss3ShootsThornsAndIsCountedAfterItsDeathAnimation()
    {
        Play(5, 76);
        var boss = Spawned<EMiniBoss3Controller>();
        Walk("BtnRight", "0.6");
        Assert.False(Follow);
        Assert.False(boss.ObjPauseCamera.activeSelf);
        // At least one active thorn must appear within 4 s.
        Assert.True(WaitFor(() => Engine.All<E8ThornDanController>().Any(t => t.gameObject.activeInHierarchy), 4));

        int kills = Kills;
        // The fight stops at HP 0, not when the boss goes inactive, because it stays in the scene
        // through its death animation.
        Fight(boss, () => boss.HP <= 0);
        // Right after the killing blow the health bar still shows and the camera is already free,
        // but the kill is not counted yet.
        Assert.True(boss.HealthBarBg.gameObject.activeSelf);
        Assert.True(Follow);
        Assert.Equal(kills, Kills);
        // 2.1 s covers the death animation; after it, the boss and its bar are gone and the kill
        // is counted.
        Run("wait 2.1");
        Assert.False(boss.gameObject.activeInHierarchy);
        Assert.False(boss.HealthBarBg.gameObject.activeSelf);
        Assert.Equal(kills + 1, Kills);
    }

    [Fact]
    public void EvilTreeAnimatesOnlyWhileTheHeroIsNear()
    {
        Play(5, 100);
        var animator = Spawned<EBoss2EvilTree>().GetComponent<Animator>();
        Run("wait 0.5");
        // At x 100 the hero is still too far from the tree for its animator to run.
        Assert.False(animator.enabled);
        Walk("BtnRight", "1");
        Assert.True(animator.enabled);
        Walk("BtnLeft", "1.5");
        Assert.False(animator.enabled);
    }

    [Fact]
    public void MiniBossesKilledInOnePlayComeBackAliveOnARestart()
    {
        Play(5);
        var boss2 = Spawned<EMiniBoss2Controll>();
        var boss3 = Spawned<EMiniBoss3Controller>();
        // A hit of 1000 kills each boss at once, even from across the level.
        boss2.XuLyHp(1000);
        boss3.XuLyHp(1000);
        // The wait of 2.5 covers the third boss's 2.1 s death before the restart.
        Run("wait 2.5", "tap Canvas/PanelMenuGame/ShowPause", "tap Canvas/PanelPause/BtnRestart", "wait 1");
        boss2.XuLyHp(10);
        boss3.XuLyHp(10);
        // Worked: 110 left after a hit of 10 means both came back with 120 HP, not with what they
        // had when they died.
        Assert.Equal((110f, 110f), (boss2.HP, boss3.HP));
    }

    /// <summary>
    /// Empty while the round text is hidden, so it can be compared with strings directly.
    /// </summary>
    static string RoundText => Gd.TextRoundMis4.activeInHierarchy ? Gd.TextRoundMis4.GetComponent<TMP_Text>().text : "";

    [Fact]
    public void TreeDefenceRunsThreeCountedRoundsThenFreesTheCamera()
    {
        Play(4);
        var bounds = Gd.ProCamera2DNumericBoundaries;
        Walk("BtnRight", "2.2");
        // The hero's arrival at the tree narrows the camera bounds to 8..18.
        Assert.Equal((8f, 18f), (bounds.LeftBoundary, bounds.RightBoundary));
        Assert.Equal("round1 :3/3", RoundText);

        var texts = new HashSet<string>();
        // At most 150 swings of 0.4 s, about 60 s. The loop ends early once turn reaches 6, the
        // state after the third round.
        for (int i = 0; i < 150 && Gd.turn != 6; i++)
        {
            Run("press " + Ctl + "BtnAttack", "release " + Ctl + "BtnAttack", "wait 0.4");
            texts.Add(RoundText);
        }
        // Some round 1 text must differ from 3/3, so the count changed while the round was on.
        Assert.Contains(texts, t => t.StartsWith("round1 :") && t != "round1 :3/3");
        Assert.Contains("round2 :3/3", texts);
        Assert.Contains("round3 :4/4", texts);
        Assert.Equal(6, Gd.turn);
        // With the rounds over, the bounds return to 0..200 and the camera is free.
        Assert.Equal((0f, 200f), (bounds.LeftBoundary, bounds.RightBoundary));
    }

    [Fact]
    public void EnemiesReachingTheTreeHurtItUntilTheMissionIsLostAndContinueStartsTheRoundsAgain()
    {
        Play(4);
        var tree = Spawned<CayThanMiss4>();
        Walk("BtnRight", "2.2");
        Walk("BtnLeft", "1.6"); // the hero leaves the tree undefended

        Assert.True(WaitFor(() => Gd.turn == 2, 20));
        Assert.Equal(70, tree.HpValue); // three walkers of round 1, 10 each
        // The bar shows damage by shrinking the x scale of ImgHp below 1.
        Assert.True(tree.transform.Find("HealthEnemyBar").Find("ImgHp").localScale.x < 1);
        Assert.False(Gd.PanelLose2.gameObject.activeSelf);

        // Up to 40 more seconds for the tree to fall and the lose panel to show.
        Assert.True(WaitFor(() => Gd.PanelLose2.gameObject.activeSelf, 40));
        Assert.True(tree.HpValue <= 0);

        // The save is given 1000 coins before CoinContinue is tapped.
        CreatDataJson.SaveDataInfo.Coin = 1000;
        Run("tap Canvas/PanelLose2/CoinContinue", "wait 1");
        Walk("BtnRight", "2.2");
        // After the continue, coming back to the tree starts again from round 1.
        Assert.Equal("round1 :3/3", RoundText);
    }

    [Fact]
    public void HiveSendsMinionsAtTheTreeOnlyWhileCheckSwanpBeeIsSet()
    {
        Play(4);
        var hive = Spawned<E5Controller>();
        Gd.CheckSwanpBee = false;
        Run("wait 6");
        // With the flag off for 6 s, the hive sends no minion.
        Assert.DoesNotContain(Engine.All<E4Controller>(), e => e.gameObject.activeInHierarchy);

        Gd.CheckSwanpBee = true;
        Assert.True(WaitFor(() => Engine.All<E4Controller>().Any(e => e.gameObject.activeInHierarchy), 6));
        var bee = Spawned<E4Controller>();
        // Minions sent by the hive have Checkmode set, and the next asserts expect them to close
        // in on the tree.
        Assert.True(bee.Checkmode);
        float distance = Vector3.Distance(bee.transform.position, CayThanPosition.Position.position);
        Run("wait 1");
        // The distance to the tree must shrink within a second.
        Assert.True(Vector3.Distance(bee.transform.position, CayThanPosition.Position.position) < distance);

        // Hits count only while the flag is set.
        Gd.CheckSwanpBee = false;
        hive.XuLyHp(100);
        Assert.True(hive.gameObject.activeInHierarchy);
        Gd.CheckSwanpBee = true;
        // A hit of 100 with the flag set is enough to take the hive out.
        hive.XuLyHp(100);
        Assert.False(hive.gameObject.activeInHierarchy);
    }
}
