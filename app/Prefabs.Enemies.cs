// The regular enemies of the Resources "enemy" folder (E1..E10) and the projectiles they throw. Each enemy is on
// the Enemy layer with the "Enemy" tag, has a Spine skeleton whose table (Resources/Spine/<name>.json) carries the
// animations and events named in its controller's fields, a body and a box whose bottom is the enemy's pivot.
using System;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using static Kit;

public static partial class Prefabs
{
    const int GroundMask = 1 << Scene.GroundLayer;

    static partial void EnemyPrefabs()
    {
        // E1 slime; E2 and E3 are driven by E1Controller too (ObjSpwanEnemy's waves set its Checkmode), beside
        // their own scripts.
        var e1 = Enemy("E1", "move", 40, 10, 1, typeof(E1Controller));
        Slime(e1.GetComponent<E1Controller>());
        var e2 = Enemy("E2", "move", 60, 12, 1.2f, typeof(E1Controller), typeof(E2Controller));
        Slime(e2.GetComponent<E1Controller>());
        var e3 = Enemy("E3", "move", 80, 15, 0.8f, typeof(E1Controller), typeof(E3Controller));
        Slime(e3.GetComponent<E1Controller>());
        var c3 = e3.GetComponent<E3Controller>();
        (c3.idle, c3.bengingAtk, c3.move, c3.die) = ("idle", "hit", "move", "die");

        // E4 melee: kinematic while alive; its blow is the TruMauPlayer box in front of it.
        var e4 = Enemy("E4", "idle", 60, 15, 1.5f, typeof(E4Controller));
        var c4 = e4.GetComponent<E4Controller>();
        (c4.Idle, c4.Attack, c4.Die, c4.Beingatk, c4.Endevent) = ("idle", "attack", "die", "hit", "end");
        e4.GetComponent<Rigidbody2D>().isKinematic = true;
        Blow(e4, new Vector2(-0.5f, 0.5f));

        // E5 hive (tree defence): a sprite that spawns E4 minions.
        var e5 = Prefab("enemy/E5", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(E5Controller));
        OnEnemyLayer(e5, true);
        e5.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);

        // E6 mole: throws a rock from _trans on its attack animation's "attack" event.
        var e6 = Enemy("E6", "idle", 50, 10, 1, typeof(E6Controller));
        var c6 = e6.GetComponent<E6Controller>();
        (c6.Idle, c6.Die, c6.Attack, c6.Beingatk, c6.Down, c6.Up, c6.Prepare) = ("idle", "die", "attack", "hit", "down", "up", "prepare");
        (c6.Endevent, c6.Atkevent) = ("end", "attack");
        Stationary(e6);
        var hand = Obj("RockPosition", e6.transform).transform;
        hand.localPosition = new Vector3(0, 1.2f, 0);
        SetField(c6, "_trans", hand);
        c6.rockE6 = Projectile("rockE6", 0, 10, false);

        // E7 flyer: dives at the player and hurts on touch.
        var e7 = Enemy("E7", "move", 30, 10, 1.5f, typeof(E7Controller));
        var c7 = e7.GetComponent<E7Controller>();
        (c7.Idle, c7.Attack1, c7.Attack2, c7.BeingAtk, c7.Die, c7.Move) = ("idle", "attack1", "attack2", "hit", "die", "move");
        Stationary(e7);

        // E8 thorn plant: shoots while the player is in its CheckRegion.
        var e8 = Enemy("E8", "idle", 50, 10, 0, typeof(E8ThornController), typeof(AttackFollowTime));
        var c8 = e8.GetComponent<E8ThornController>();
        (c8.Atk, c8.Idle, c8.BeingAtk, c8.Die, c8.EventAtk, c8.EventEnd) = ("atk", "idle", "hit", "die", "atk", "end");
        Stationary(e8);
        c8.AttackPosition = Obj("AttackPosition", e8.transform).transform;
        c8.AttackPosition.localPosition = new Vector3(0.6f, 0.6f, 0);
        c8.AttackFollowTimeScript = e8.GetComponent<AttackFollowTime>();
        c8.AttackFollowTimeScript.AttackRate = 2;
        c8.Check = Add<CheckRegion>(e8.transform, "CheckRegion");
        var region = c8.Check.gameObject.AddComponent<BoxCollider2D>();
        region.isTrigger = true;
        region.size = new Vector2(14, 4);
        region.offset = new Vector2(0, 1);
        c8.Check._collider = region;
        c8.Check.IsBox = true;
        c8.ThornDan = Projectile("ThornDan", 4, 10, true);

        // E9 hedgehog: patrols, and once hit fires four spikes on its attack's "atk" event.
        var e9 = Enemy("E9", "move", 50, 10, 1, typeof(E9Hedgehogontroller));
        var c9 = e9.GetComponent<E9Hedgehogontroller>();
        (c9.Attack, c9.Idle, c9.Move, c9.BeingAtk, c9.Die, c9.EventAtk, c9.EventEnd) = ("attack", "idle", "move", "hit", "die", "atk", "end");
        c9.Ground = GroundMask;
        c9.E9DanHedge = Projectile("E9DanHedge", 4, 10, true);

        // E10 bandit: Id picks its skin and behaviour; a thrown weapon on "atk", a blow within reach.
        var e10 = Enemy("E10", "idle", 60, 12, 1.2f, typeof(E10Bandit));
        var c10 = e10.GetComponent<E10Bandit>();
        (c10.Idle, c10.Attack1, c10.Attack2, c10.BeingAtk, c10.Die, c10.Idle2, c10.Move) = ("idle", "attack1", "attack2", "hit", "die", "idle2", "move");
        (c10.Skin1, c10.Skin2, c10.EvtAtk, c10.EvtEndAtk, c10.EvtEndBeing) = ("skin1", "skin2", "atk", "endatk", "endbeing");
        c10.Ground = GroundMask;
        c10.E10Weapon = Projectile("E10Weapon", 5, 12, true);
        Blow(e10, new Vector2(-0.5f, 0.5f));
    }

    static GameObject Enemy(string name, string startAnimation, float hp, float damage, float speed, params Type[] controllers)
    {
        var go = Prefab("enemy/" + name, typeof(Renderer), typeof(SkeletonAnimation), typeof(Rigidbody2D), typeof(BoxCollider2D));
        foreach (var c in controllers) go.AddComponent(c);
        OnEnemyLayer(go, false);
        Box(go, new Vector2(0.8f, 1.2f), new Vector2(0, 0.6f), false);
        var rb = go.GetComponent<Rigidbody2D>();
        rb.freezeRotation = true;
        rb.drag = 3;
        var skeleton = go.GetComponent<SkeletonAnimation>();
        skeleton.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/" + name);
        skeleton.loop = true;
        skeleton.AnimationName = startAnimation;
        foreach (var e in controllers.Select(go.GetComponent).OfType<EnemyBasic>())
        {
            e.HP = e.MaxHP = hp;
            e.Damage = damage;
            e.SpeedMove = speed;
        }
        return go;
    }

    // Where the hero's attacks (Enemy mask) and spells ("Enemy" tag) find it.
    static void OnEnemyLayer(GameObject go, bool stationary)
    {
        go.tag = "Enemy";
        go.layer = Scene.EnemyLayer;
        if (stationary) Stationary(go);
    }

    // Moved by its controller only (no gravity), and touched through a trigger.
    static void Stationary(GameObject go)
    {
        go.GetComponent<Rigidbody2D>().isKinematic = true;
        go.GetComponent<BoxCollider2D>().isTrigger = true;
    }

    static void Slime(E1Controller c)
    {
        (c.Idle, c.Move, c.Die, c.Beingatk) = ("idle", "move", "die", "hit");
        c.Ground = GroundMask;
    }

    // A blow: a trigger box in front of the enemy (its sprite faces left) that hurts the player on entry.
    static void Blow(GameObject enemy, Vector2 offset)
    {
        Box(Obj("TruMau", enemy.transform, typeof(BoxCollider2D), typeof(TruMauPlayer)), new Vector2(0.6f, 0.8f), offset);
    }

    // A projectile from the effects pool: it hurts the player on touch (ObsController) and flies and despawns
    // on the player, the ground or after its life (E8ThornDanController); a rock falls under gravity instead.
    static GameObject Projectile(string name, float speed, float damage, bool flies)
    {
        var go = Asset(name, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(ObsController), typeof(E8ThornDanController));
        var rb = go.GetComponent<Rigidbody2D>();
        rb.isKinematic = flies;
        rb.gravityScale = 0.8f;
        Box(go, new Vector2(0.3f, 0.3f));
        go.GetComponent<ObsController>().Dame = damage;
        go.GetComponent<E8ThornDanController>().Speed = speed;
        return go;
    }
}
