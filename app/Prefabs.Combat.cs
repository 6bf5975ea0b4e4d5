// The hero's spell prefabs and attack effects.
using UnityEngine;
using static Kit;

public static partial class Prefabs
{
    /// <summary>The spell prefabs the hero casts (PlayerController's fields).</summary>
    public static void Spells(PlayerController pc)
    {
        // Spells 1, 2, 4, 5: a flying shard (E8ThornDanController) whose hitbox is a child, so that the
        // shard, spawned on the hero, is not despawned by touching him; the hitbox hurts what it passes.
        pc.Fire_ball = Shard("Fire_ball", 8);
        pc.Ice_Shard = Shard("Ice_Shard", 9);
        pc.S3_Healing = Effect("S3_Healing", 1);
        pc.S6_ManaShield = Effect("S6_ManaShield", 20);
        pc.S7_Lighting = SpellArea("S7_Lighting", new Vector2(3, 1), new Vector2(1.5f, 0), 0.5f);
        pc.S8_SlowPoision = SpellArea("S8_SlowPoision", new Vector2(2, 2), Vector2.zero, 3, typeof(SpellS8Player));
        pc.S9_Hex = Effect("S9_Hex", 1);
        pc.S10_lightningBolt = SpellArea("S10_lightningBolt", new Vector2(1.5f, 4), new Vector2(0, 1), 0.6f);
        pc.S11_DragonBreath = SpellArea("S11_DragonBreath", new Vector2(4, 1), new Vector2(2, 0), 1);
    }

    static GameObject Effect(string name, float time)
    {
        var go = Asset(name, typeof(SpriteRenderer), typeof(DespawnEffect));
        go.GetComponent<DespawnEffect>().Time = time;
        return go;
    }

    static GameObject Shard(string name, float speed)
    {
        var go = Asset(name, typeof(SpriteRenderer), typeof(E8ThornDanController));
        go.GetComponent<E8ThornDanController>().Speed = speed;
        var hit = Obj("Hitbox", go.transform, typeof(BoxCollider2D), typeof(SpellPlayerController));
        Box(hit, new Vector2(0.6f, 0.6f));
        return go;
    }

    static GameObject SpellArea(string name, Vector2 size, Vector2 offset, float time, System.Type spell = null)
    {
        var go = Effect(name, time);
        Box(go, size, offset);
        go.AddComponent(spell ?? typeof(SpellPlayerController));
        return go;
    }

    /// <summary>The attack effects that EventAni spawns, at a point in front of the hero's mesh.</summary>
    public static void AttackEffects(EventAni ev)
    {
        var front = Obj("PosEffect", ev.transform).transform;
        front.localPosition = new Vector3(0.8f, 0.2f, 0);
        foreach (var f in new[] { "EffectAtk_1", "EffectAtk_2", "EffectAtk_3", "EffectAtk_4", "EffectDash_Atk", "Effect_Dash",
                     "EffectJump_Dash", "EffectJump_Atk", "Effect_Skill", "Effect_Stuns" })
            typeof(EventAni).GetField(f).SetValue(ev, new EventAni.VectorEffect { Prefaps = Effect("Fx" + f, 0.3f), PosPrefaps = front });
    }
}
