// The hero's spell prefabs and attack effects.
using UnityEngine;
using static Kit;

public static partial class Prefabs
{
    /// <summary>The spell prefabs the hero casts (PlayerController's fields).</summary>
    public static void Spells(PlayerController pc)
    {
        foreach (var f in new[] { "Fire_ball", "Ice_Shard", "S3_Healing", "S6_ManaShield", "S7_Lighting", "S8_SlowPoision", "S9_Hex", "S10_lightningBolt", "S11_DragonBreath" })
            typeof(PlayerController).GetField(f).SetValue(pc, Asset(f));
    }

    /// <summary>The attack effects that EventAni spawns.</summary>
    public static void AttackEffects(EventAni ev)
    {
    }
}
