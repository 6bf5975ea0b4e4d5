/*
 * Plays levels 1 and 2 through keyboard and control-button commands. It checks the hero's combo,
 * skill and spells, and a regular enemy's life, against the animator state, the sound history,
 * enemy HP and live pooled effects. Live counts active clones by name, Slime finds the single
 * active E1, WalkToSlime holds the right arrow until it is close, and Fight alternates stepping
 * and swinging. Some tests set HP, rank or the equipped spell directly to reach a case quickly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Combat: the hero's combo, skill and spells, and a regular enemy's life (level 2 holds E1..E10).</summary>
public class CombatTests : GameTest
{
    const string Controls = "Canvas/Controls/";
    static PlayerController Hero => PlayerController.Ins;
    /// <summary>
    /// History of the clips played; some tests clear it first so they can compare the sounds of a
    /// single swing exactly.
    /// </summary>
    static List<string> Sounds => SoundController.Instance.SoundSource.history;
    /// <summary>
    /// Counts only instantiated copies named after the prefab plus "(Clone)", and only those active
    /// in the hierarchy.
    /// </summary>
    static int Live(string name) => Engine.GameObjects().Count(g => g.name == name + "(Clone)" && g.activeInHierarchy);

    /// <summary>Boots and plays a level from the main menu (the level the map's level button would set).</summary>
    static void Play(int level, float wait = 0.5f)
    {
        Host.Boot();
        // The wait of 4 lets the loading bar fill before its play button is tapped.
        Run("wait 4", "tap Canvas/PanelLoading/BtnPlay", "wait 1");
        GameData.Instance.Level = level;
        Run("tap Canvas/PanelMainMenu/BtnPlay", "wait " + wait);
    }

    /// <summary>
    /// Single fails the test unless exactly one E1 clone is active.
    /// </summary>
    static E1Controller Slime => Engine.All<E1Controller>().Single(e => e.name == "E1(Clone)" && e.gameObject.activeInHierarchy);

    /// <summary>Walks right until the slime is this close (within the hero's reach by default).</summary>
    static E1Controller WalkToSlime(float distance = 1.4f)
    {
        var slime = Slime;
        Run("key RightArrow down");
        // At most 100 steps of 0.05, so 5 s of walking; it stops as soon as the slime is within
        // distance.
        for (int i = 0; i < 100 && slime.transform.position.x - Hero.transform.position.x > distance; i++) Run("wait 0.05");
        Run("key RightArrow up");
        return slime;
    }

    /// <summary>Swings at the slime, walking back into reach when it is knocked away, until its HP is at most hp.</summary>
    static void Fight(E1Controller slime, float hp)
    {
        // At most 40 rounds of about 0.4 s each; the loop ends once the slime's HP is at or below
        // hp.
        for (int i = 0; i < 40 && slime.HP > hp; i++)
        {
            bool far = slime.transform.position.x - Hero.transform.position.x > 1.4f;
            // Out of reach, a step right is sent; in reach, a Z press, the attack key.
            Run(far ? "key RightArrow down" : "key Z down", "wait 0.1", far ? "key RightArrow up" : "key Z up", "wait 0.3");
        }
    }

    /// <summary>
    /// The test expects the fill to rise right after a use and to drain back to 0 when the button
    /// is ready again.
    /// </summary>
    static float CoolDown(string button) => Kit.Find(Controls + button + "/ImgCoolDown").GetComponent<UnityEngine.UI.Image>().fillAmount;

    [Fact]
    public void AttackChainsTheComboHitsInReachAndDashesAndJumpsIntoAttacks()
    {
        Play(2);
        var slime = WalkToSlime();
        var states = new List<int>();
        // Key Z and the attack button are used in turns, so both inputs must carry the combo; the
        // loop ends once state 8 is seen.
        for (int i = 0; i < 30 && !states.Contains(8); i++)
        {
            Run(i % 2 == 0 ? "key Z down" : "press " + Controls + "BtnAttack", "wait 0.15", i % 2 == 0 ? "key Z up" : "release " + Controls + "BtnAttack");
            // Only changes of state are recorded, so a full chain reads as consecutive digits such
            // as 5678.
            if (states.LastOrDefault() != Hero.PlayerAnimator.ani) states.Add(Hero.PlayerAnimator.ani);
        }
        Assert.Contains("5678", string.Concat(states)); // a touch of the slime (9) may break a chain, which starts over
        Assert.True(slime.HP < 40, "the slime was hit");
        Assert.Contains("Char1_attack_voice", Sounds);
        Assert.Contains("char1_attackhit_sfx", Sounds);

        // Facing left, away from every enemy, the swing misses.
        Run("wait 1", "key LeftArrow down", "key LeftArrow up", "wait 0.5");
        Sounds.Clear();
        Run("key Z down", "key Z up", "wait 0.6");
        Assert.Equal(new[] { "Char1_attack_voice", "char1_attackmiss_sfx" }, Sounds);

        // A double tap dashes; attacking during the dash is the dash attack, in the air the jump attack.
        Run("key LeftArrow down", "key LeftArrow up", "key LeftArrow down", "key LeftArrow up", "key Z down", "key Z up", "wait 0.1");
        // Attacking right after a double tap gives state 14, the dash attack, with one dash effect
        // live.
        Assert.Equal(14, Hero.PlayerAnimator.ani);
        Assert.Equal(1, Live("FxEffectDash_Atk"));
        // X jumps, and attacking 0.2 s later in the air gives state 15 with one jump-attack
        // effect.
        Run("wait 1", "key X down", "key X up", "wait 0.2", "key Z down", "key Z up", "wait 0.1");
        Assert.Equal(15, Hero.PlayerAnimator.ani);
        Assert.Equal(1, Live("FxEffectJump_Atk"));
        Run("wait 1.5");
        // After 1.5 s the hero is back at state 0 with the attack flag cleared.
        Assert.Equal((0, false), (Hero.PlayerAnimator.ani, Hero.PlayerMovement.Btn_Attack_bool));
    }

    [Fact]
    public void SkillHitsAtTwoAndAHalfTimesAndItsButtonCoolsDown()
    {
        Play(2);
        var slime = WalkToSlime();
        // HP 1000 keeps the skill from killing the slime, so the damage can be read as 1000 - HP.
        slime.HP = 1000;
        Run("press " + Controls + "BtnSkill", "release " + Controls + "BtnSkill", "wait 0.6");
        Assert.Equal(12, Hero.PlayerAnimator.ani);
        Assert.Contains(1000 - slime.HP, new[] { 50f, 75f }); // 20 x 2.5, or a crit
        Assert.Contains("char1_skill1_sfx", Sounds);
        // Worked: about 0.6 s after the use, 1 - 0.6 x 0.2 = 0.88, inside 0.85..0.9.
        Assert.InRange(CoolDown("BtnSkill"), 0.85f, 0.9f); // drains at Delay 0.2 a second

        // While cooling down, the button is not a raycast target, so the press does not land.
        Assert.Equal("no raycast target at " + Controls + "BtnSkill", Run("press " + Controls + "BtnSkill"));
        // A further 4.5 s makes 5.1 s in all, past the 5 s a full drain takes at 0.2 a second.
        Run("wait 4.5");
        Assert.Equal(0, CoolDown("BtnSkill"));
        Assert.Equal("", Run("press " + Controls + "BtnSkill", "release " + Controls + "BtnSkill"));
        Assert.True(Hero.PlayerMovement.Btn_Skill_bool);
    }

    [Fact]
    public void SpellButtonsCastTheEquippedSpellAfterAMomentAndAnEmptySlotCastsNothing()
    {
        Play(2);
        // Slot 1 holds Esp1; slot 2 shows Esp0, which the later part treats as the empty slot.
        Assert.StartsWith("BtnSPell1 [Esp1]", Host.Show(Controls + "BtnSPell1"));
        Assert.StartsWith("BtnSPell2 [Esp0]", Host.Show(Controls + "BtnSPell2"));
        // Stops at 3 units, farther than melee reach, so only the spell can hit.
        var slime = WalkToSlime(3);

        Run("press " + Controls + "BtnSPell1", "release " + Controls + "BtnSPell1", "wait 0.1");
        // No fireball yet after 0.1 s; one is live after 0.25 s, so the cast comes after a delay.
        Assert.Equal(0, Live("Fire_ball"));
        Run("wait 0.15");
        Assert.Equal(1, Live("Fire_ball"));
        Assert.Contains("spell_fireball_sfx", Sounds);
        Run("wait 0.5");
        Assert.Equal(30, slime.HP); // the fireball touched it: 40 - MagicPower 10
        // Worked: about 0.75 s after the cast, 1 - 0.75 x 0.07 is about 0.95, inside 0.9..0.97.
        Assert.InRange(CoolDown("BtnSPell1"), 0.9f, 0.97f); // drains at CoolDownSp1 0.07 a second

        // Slot 2 is empty: its button is not active and the key casts nothing.
        Run("wait 1", "press " + Controls + "BtnSPell2", "key B down", "key B up", "wait 0.5");
        // Neither the press nor key B set the spell flag, and slot 2's fill stays at 0.
        Assert.False(Hero.PlayerMovement.Btn_SPell_bool);
        Assert.Equal(0, CoolDown("BtnSPell2"));
    }

    [Fact]
    public void AnEnemyWakesHurtsOnTouchDiesCountsTheKillAndComesBackWhole()
    {
        // No wait after the start, so the check runs while the slime is still asleep.
        Play(2, 0);
        var slime = Slime;
        Assert.False(slime.active || slime.SkeletonAnimation.enabled); // asleep beyond 10 units
        Run("key RightArrow down");
        // The hero walks until he is first hurt; 200 is his full HP here.
        for (int i = 0; i < 100 && Hero.HpValue == 200; i++) Run("wait 0.05");
        Run("key RightArrow up");
        Assert.True(slime.active && slime.SkeletonAnimation.enabled);
        Assert.Equal(190, Hero.HpValue); // its Damage on touch

        Fight(slime, 0);
        // Right at HP 0 the slime plays "die" and its death sound.
        Assert.Equal("die", slime.SkeletonAnimation.AnimationName);
        Assert.Contains("E_die_sfx", Sounds);
        // 0.6 s later the slime is inactive and one Enemy_Die effect is live.
        Run("wait 0.6");
        Assert.False(slime.gameObject.activeSelf);
        Assert.Equal(1, Live("Enemy_Die"));
        Assert.Equal(1, CreatDataJson.SaveAchievement.KillEnemy);
        // The kill is also written to PlayerPrefs as JSON under SaveAchievement.
        Assert.Contains("\"KillEnemy\": 1", PlayerPrefs.GetString("SaveAchievement"));

        // Restarting the level takes the same slime from the pool, whole.
        Run("tap Canvas/PanelMenuGame/ShowPause", "tap Canvas/PanelPause/BtnRestart", "wait 0.6");
        Assert.Same(slime, Slime);
        // It comes back with its full 40 HP, moving, not dead.
        Assert.Equal((40f, "move"), (slime.HP, slime.SkeletonAnimation.AnimationName));
        Fight(slime, 39);
        Assert.True(slime.HP < 40, "it takes hits again");
    }

    [Fact]
    public void AMeleeEnemyHitWhileDyingDiesOnce()
    {
        Play(2);
        var e4 = Engine.All<E4Controller>().Single(e => e.gameObject.activeInHierarchy);
        // The first call kills it; the two later hits land while it is dying.
        e4.XuLyHp(e4.HP);
        e4.XuLyHp(10);
        Run("wait 0.5");
        e4.XuLyHp(10);
        Run("wait 1");
        Assert.False(e4.gameObject.activeSelf);
        // One death sound means one death, so the kill is counted once.
        Assert.Single(Sounds, s => s == "E_die_sfx"); // one death, one loot roll
        Assert.Equal(1, CreatDataJson.SaveAchievement.KillEnemy);
    }

    [Fact]
    public void AChasingSlimeStopsAtALedgeOnEitherSide()
    {
        Play(1); // its ground breaks off between x 60 and 63
        E1Controller Chase(float x, float heroX)
        {
            // Spawned through the enemy pool at the given x with y -1, on the ground.
            var slime = GameData.Instance.enemy.Spawn(Resources.Load<GameObject>("enemy/E1"), new Vector3(x, -1, 0), Quaternion.identity).GetComponent<E1Controller>();
            Hero.transform.position = new Vector3(heroX, 0, 0);
            Run("wait 0.2");
            slime.XuLyHp(1); // a hit: it chases the hero across the gap
            Run("wait 6");
            return slime;
        }
        // The slime starts left of the gap and the hero right of it. It must stay at ground height
        // and stop short of x 60.2, the edge.
        var right = Chase(57, 64.5f);
        Assert.InRange(right.transform.position.y, -1.1f, -0.9f);
        Assert.True(right.transform.position.x < 60.2f);
        // The mirror case: a fresh pooled slime must stop right of x 62.8.
        var left = Chase(66, 58);
        Assert.NotSame(right, left);
        Assert.InRange(left.transform.position.y, -1.1f, -0.9f);
        Assert.True(left.transform.position.x > 62.8f);
    }

    /// <summary>The hero put this far left of the bandit that throws (level 2's Id 1); true once a weapon flies.</summary>
    static bool BanditThrows(float distance)
    {
        var bandit = Engine.All<E10Bandit>().Single(b => b.Id == 1 && b.gameObject.activeInHierarchy);
        // The hero is put distance units to its left and 0.8 higher.
        Hero.transform.position = bandit.transform.position + new Vector3(-distance, 0.8f, 0);
        // Up to 3 s for a thrown weapon to appear.
        for (int i = 0; i < 30 && Live("E10Weapon") == 0; i++) Run("wait 0.1");
        return Live("E10Weapon") > 0;
    }

    [Fact]
    public void ABanditThrowsItsWeaponAgainWhenItComesBackFromThePool()
    {
        Play(2);
        var bandits = Engine.All<E10Bandit>().Where(b => b.gameObject.activeInHierarchy).ToList();
        Assert.True(BanditThrows(5.5f));
        var bandit = bandits.Single(b => b.Id == 1);
        bandit.XuLyHp(bandit.HP);
        Run("wait 1");
        Assert.False(bandit.gameObject.activeSelf);

        // A restart takes the bandits from the pool again.
        Run("tap Canvas/PanelMenuGame/ShowPause", "tap Canvas/PanelPause/BtnRestart", "wait 1");
        Assert.Equal(0, Live("E10Weapon"));
        // Every active bandit after the restart is one of those seen before, so the pool reused
        // them.
        Assert.Subset(bandits.ToHashSet(), Engine.All<E10Bandit>().Where(b => b.gameObject.activeInHierarchy).ToHashSet());
        Assert.True(BanditThrows(5.5f));
    }

    [Fact]
    public void DropsAreCoinsOrAPotionAtTheEnemy()
    {
        Play(2);
        var slime = Slime;
        // 30 rolls so that at least one coin drops.
        for (int i = 0; i < 30; i++) slime.DropItem();
        var drops = Engine.All<ItemControll>().Where(d => d.gameObject.activeInHierarchy).ToList();
        Assert.Contains(drops, d => d is ItemCoin);
        Assert.All(drops, d => Assert.True(d is ItemCoin || d is ItemHealthy));
        // Every drop lies one unit right of the slime, to one decimal place.
        Assert.All(drops, d => Assert.Equal(slime.transform.position.x + 1, d.transform.position.x, 1));
    }

    [Fact]
    public void HitsCritAtOneAndAHalfDoubleAtRankTwoWhenLowAndStealLifeFromRankThree()
    {
        Play(2);
        var slime = Slime;
        var rank = CreatDataJson.ListDataPlayer[0];
        // Sets the rank and, for 40 attacks of base 20, resets the hero's HP and puts a 1000 HP
        // slime in reach. It returns the distinct damages dealt.
        HashSet<float> Damages(int ranked, float hp)
        {
            rank.Rank = ranked;
            var seen = new HashSet<float>();
            for (int i = 0; i < 40; i++)
            {
                Hero.HpValue = hp;
                slime.HP = 1000;
                slime.transform.position = Hero.transform.position + new Vector3(1, -0.8f, 0);
                Hero.Attack_1(20);
                seen.Add(1000 - slime.HP);
            }
            return seen;
        }
        // Rank 1 even at low HP, and rank 2 at full HP, give only 20 or a crit of 30, which is 1.5
        // x 20.
        Assert.Subset(new HashSet<float> { 20, 30 }, Damages(1, 70));
        Assert.Subset(new HashSet<float> { 20, 30 }, Damages(2, 100));
        // Rank 2 at 70 of 200 HP doubles the hit to 40, or 60 with a crit.
        Assert.Subset(new HashSet<float> { 40, 60 }, Damages(2, 70)); // at 35% HP
        Assert.Equal(0, Live("Life_Steal"));

        rank.Rank = 3;
        Hero.HpValue = 100;
        slime.HP = 1000;
        Hero.Attack_1(20);
        // Worked: a plain hit of 20 heals 0.3 x 20 = 6, so HP goes from 100 to 106.
        Assert.Equal(100 + (1000 - slime.HP) * 0.3f, Hero.HpValue, 3);
        Assert.Equal(1, Live("Life_Steal"));
    }

    [Fact]
    public void EachSpellHasItsEffect()
    {
        Play(1);
        // Spell id mapped to its effect's name and the number of copies live after a cast; id 9
        // leaves nothing to count.
        var expected = new Dictionary<int, (string effect, int count)>
        {
            [1] = ("Fire_ball", 1), [2] = ("Ice_Shard", 1), [3] = ("S3_Healing", 1), [4] = ("Fire_ball", 3), [5] = ("Ice_Shard", 3),
            [6] = ("S6_ManaShield", 1), [7] = ("S7_Lighting", 1), [8] = ("S8_SlowPoision", 1), [9] = ("", 0),
            [10] = ("S10_lightningBolt", 1), [11] = ("S11_DragonBreath", 1),
        };
        foreach (var (id, (effect, count)) in expected)
        {
            Run("wait 3.5");
            // The spell is set straight into slot 1 and cast with key V after the wait.
            CreatDataJson.ChangeSpell1 = new Equipments { Id = id, Type = "spell" };
            Hero.HpValue = 60;
            Run("key V down", "key V up", "wait 0.5");
            // The id sits in the tuple so a failure names the spell.
            Assert.Equal((id, count), (id, count == 0 ? 0 : Live(effect)));
            // HP is 60 before every cast; only spell 3 changes it, by 100 to 160.
            Assert.Equal(id == 3 ? 160 : 60, Hero.HpValue); // healing: half of MaxHp 200
            if (id != 6) continue;
            Run("wait 0.2");
            Hero.XuLyMauPlayer(-10);
            // Worked: a hit of 10 loses 3 to the shield, so 60 - 7 = 53.
            Assert.Equal(53, Hero.HpValue); // the mana shield takes 30% of a hit
            Assert.Equal(Hero.transform, Engine.GameObjects().Single(g => g.name == "S6_ManaShield(Clone)").transform.parent);
        }
    }
}
