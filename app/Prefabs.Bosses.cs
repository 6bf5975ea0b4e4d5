// The mini-bosses (enemy folder: MiniBoss1..3, Boss2) with their health bars and arena triggers, and the set
// pieces of the objects folder: the NPC and the camera lock of the arenas, the tree of the tree-defence mission
// with its health bar, and that mission's wave arena. A boss's Animator table is Resources/Animator/<name>.json.
using System;
using UnityEngine;
using static Kit;

public static partial class Prefabs
{
    static partial void BossPrefabs()
    {
        // MiniBoss1: idles, hops toward the player or leaps over him and slams down; its arena trigger wakes it.
        var b1 = Boss("MiniBoss1", 120, 20, 3, typeof(EMiniBossController));
        var c1 = b1.GetComponent<EMiniBossController>();
        c1.Ground = GroundMask;
        c1.HealthBarBg = HealthBar(b1.transform);
        c1.MeshBoss = Obj("MeshBoss", b1.transform).transform;
        c1._EffectSkillBoss = Fx(b1.transform, "FxBossSlam", new Vector3(0, 0.2f, 0));
        c1._EffectJumpBoss = Fx(b1.transform, "FxBossJump", Vector3.zero);
        ArenaTrigger(b1.transform, -6).GetComponent<PauseCameraControll>().EMiniBossController = c1;

        // MiniBoss2: walks up to the player and plays one of four attacks, each switching on its damage box.
        var b2 = Boss("MiniBoss2", 120, 20, 2.5f, typeof(EMiniBoss2Controll));
        var c2 = b2.GetComponent<EMiniBoss2Controll>();
        c2.MeshAni = Obj("MeshAni", b2.transform).transform;
        c2.HealthBarBg = HealthBar(b2.transform);
        c2.BoxDame = HitBox(b2.transform, "BoxDame", new Vector2(2.4f, 1.6f), new Vector2(0, 0.8f));
        c2.BoxDame.AddComponent<TruMauPlayer>();
        c2._EffectAttack1 = Fx(b2.transform, "FxBoss2Attack1", new Vector3(-1, 0.8f, 0));
        c2._EffectAttack2 = Fx(b2.transform, "FxBoss2Attack2", new Vector3(-1, 0.8f, 0));
        c2._EffectSkill1 = Fx(b2.transform, "FxBoss2Skill1", new Vector3(0, 0.2f, 0));
        c2._EffectSkill2 = Fx(b2.transform, "FxBoss2Skill2", new Vector3(0, 0.2f, 0));

        // MiniBoss3: a thorn plant rooted in place that shoots thorns to its left, and a burst of five now and then.
        var b3 = Boss("MiniBoss3", 120, 10, 0, typeof(EMiniBoss3Controller));
        Stationary(b3);
        var c3 = b3.GetComponent<EMiniBoss3Controller>();
        c3.TimeSpeedAtk = 2;
        c3.ThornDan = Projectile("BossThorn", 5, 15, true);
        c3.AttackPosition = Obj("AttackPosition", b3.transform).transform;
        c3.AttackPosition.localPosition = new Vector3(-1, 0.6f, 0);
        c3.HealthBarBg = HealthBar(b3.transform);
        c3.ObjPauseCamera = ArenaTrigger(b3.transform, -7);

        // Boss2, the evil tree: its Animator, off in the prefab, runs while the player is near.
        var tree2 = Boss("Boss2", 300, 20, 0, typeof(EBoss2EvilTree));
        Stationary(tree2);
        tree2.GetComponent<Animator>().enabled = false;

        // The NPC that holds the camera until it is tapped, and a stand-alone camera lock before an arena.
        var npc = Prefab("objects/Npc", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(NpcController));
        Box(npc, new Vector2(2, 3), new Vector2(0, 1.5f));
        Box(Prefab("objects/PauseCamera", typeof(BoxCollider2D), typeof(PauseCameraControll), typeof(ItemBase)), new Vector2(1, 8), new Vector2(0, 4));

        // The tree to defend: enemies that reach it hurt it; its bar follows its HP.
        var tree = Prefab("objects/CayThan", typeof(Spine.Unity.SkeletonAnimation), typeof(BoxCollider2D), typeof(CayThanMiss4), typeof(CayThanPosition));
        Box(tree, new Vector2(1.5f, 3), new Vector2(0, 1.5f));
        var cay = tree.GetComponent<CayThanMiss4>();
        (cay.Idle, cay.BeingAtk, cay.Die) = ("idle", "hit", "die");
        var bar = Add<HealthEnemyBar>(tree.transform, "HealthEnemyBar");
        bar.transform.localPosition = new Vector3(0, 3.5f, 0);
        SetField(bar, "ImgHp", Obj("ImgHp", bar.transform, typeof(SpriteRenderer)).transform);
        SetField(bar, "ImgFollowHp", Obj("ImgFollowHp", bar.transform, typeof(SpriteRenderer)).transform);
        SetField(bar, "Speed", 10f);
        SetField(bar, "SpeedFollow", 2f);
        SetField(bar, "cayThanMiss4", cay);

        // The wave arena: the zone that starts the rounds, under the camera bounds that it gives back at the end.
        var arena = Prefab("objects/WaveArena", typeof(GioiHanMap), typeof(ItemBase));
        var bounds = arena.GetComponent<GioiHanMap>();
        bounds.left = 0; bounds.right = 200; bounds.bot = -6; bounds.top = 12;
        var zone = Obj("SpawnZone", arena.transform, typeof(BoxCollider2D), typeof(ObjSpwanEnemy));
        Box(zone, new Vector2(1, 8), new Vector2(0, 4));
        var waves = zone.GetComponent<ObjSpwanEnemy>();
        (waves.Sluongturn1, waves.Sluongturn2, waves.Sluongturn3) = (3, 3, 4);
    }

    static GameObject Boss(string name, float hp, float damage, float speed, Type controller)
    {
        var go = Prefab("enemy/" + name, typeof(Animator), typeof(Rigidbody2D), typeof(BoxCollider2D), controller);
        OnEnemyLayer(go, false);
        go.GetComponent<Animator>().controller = name;
        go.GetComponent<Rigidbody2D>().freezeRotation = true;
        Box(go, new Vector2(1.6f, 2), new Vector2(0, 1), false);
        var boss = go.GetComponent<EnemyBasic>();
        boss.HP = boss.MaxHP = hp;
        boss.Damage = damage;
        boss.SpeedMove = speed;
        return go;
    }

    static HealthBarBg HealthBar(Transform boss)
    {
        var bar = Add<HealthBarBg>(boss, "HealthBarBg");
        bar.transform.localPosition = new Vector3(0, 2.6f, 0);
        bar.Bar = Obj("Bar", bar.transform, typeof(SpriteRenderer)).transform;
        bar.Follow = Obj("Follow", bar.transform, typeof(SpriteRenderer)).transform;
        bar.Speed = 10;
        bar.SpeedFollow = 2;
        bar.gameObject.SetActive(false);
        return bar;
    }

    // A trigger child with its own kinematic body, so that what touches it is told only to it, not to the boss.
    static GameObject HitBox(Transform boss, string name, Vector2 size, Vector2 offset)
    {
        var go = Obj(name, boss, typeof(Rigidbody2D), typeof(BoxCollider2D));
        go.GetComponent<Rigidbody2D>().isKinematic = true;
        Box(go, size, offset);
        return go;
    }

    // The camera lock of a boss's arena, a tall trigger at some distance left of the boss.
    static GameObject ArenaTrigger(Transform boss, float x)
    {
        var go = HitBox(boss, "ObjPauseCamera", new Vector2(1, 8), new Vector2(0, 4));
        go.transform.localPosition = new Vector3(x, 0, 0);
        go.AddComponent<PauseCameraControll>();
        return go;
    }

    static EventAni.VectorEffect Fx(Transform boss, string name, Vector3 at)
    {
        var pos = Obj("Pos" + name, boss).transform;
        pos.localPosition = at;
        return new EventAni.VectorEffect { Prefaps = Effect(name, 0.5f), PosPrefaps = pos };
    }
}
