// The hero in the main scene: PlayerController, PlayerMovement, PlayerAnimator and EventAni with their objects.
using UnityEngine;
using static Kit;

public static partial class Scene
{
    /// <summary>
    /// The masks built from these constants are 1 &lt;&lt; 8 = 256 for ground and 1 &lt;&lt; 9 =
    /// 512 for enemies. Build uses PlayerFeetLayer and EnemyLayer in its IgnoreLayerCollision call.
    /// </summary>
    public const int GroundLayer = 8, EnemyLayer = 9, PlayerLayer = 10, PlayerFeetLayer = 11;
    /// <summary>
    /// The particle lists on the hero and in the menu hold SwordCount - 1 = 13 entries.
    /// </summary>
    public const int SwordCount = 14;

    static PlayerController BuildPlayer()
    {
        var go = Obj("Player", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(PlayerController), typeof(PlayerMovement), typeof(PlayerAnimator));
        go.tag = "Player";
        go.layer = PlayerLayer;
        var body = go.GetComponent<BoxCollider2D>();
        body.size = new Vector2(0.8f, 1.6f);
        // The body box is a trigger, so it only reports overlaps. The hero's solid contact comes
        // from the BoxDung child.
        body.isTrigger = true;
        var rb = go.GetComponent<Rigidbody2D>();
        rb.gravityScale = 3;
        rb.freezeRotation = true;

        var mesh = Obj("MeshAni", go.transform, typeof(Animator), typeof(EventAni));
        mesh.GetComponent<Animator>().controller = "Player";

        var pm = go.GetComponent<PlayerMovement>();
        pm.Rigidbody2D = rb;
        pm.SpeedRun = 5;
        pm.JumpForce = 12;
        pm.SpeedDash = new Vector2(15, 0);
        // -0.8 is the bottom edge of both boxes. The body is 1.6 high, so 1.6 / 2 = 0.8 below
        // centre. The feet box reaches -0.2 - 1.2 / 2 = -0.8.
        pm.Vec2PostCast = new Vector3(0, -0.8f, 0);
        pm.Vec2SizeBoxCast = new Vector3(0.5f, 0.1f, 0);
        pm.GroundMask = 1 << GroundLayer;
        pm.PlayerLookRight = true;
        var feet = Obj("BoxDung", go.transform, typeof(BoxCollider2D));
        // The solid box the hero stands on: the lower part of his body, so a drop through a thin platform clears it.
        feet.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 1.2f);
        // The feet box spans y -0.8 to 0.4 around the hero's centre, against -0.8 to 0.8 for the
        // body.
        feet.GetComponent<BoxCollider2D>().offset = new Vector2(0, -0.2f);
        feet.layer = PlayerFeetLayer;
        pm.BoxDung = feet;
        Fill(pm);

        var pa = go.GetComponent<PlayerAnimator>();
        pa.MeshAni = mesh;
        pa.playerMovement = pm;

        var pc = go.GetComponent<PlayerController>();
        pc.PlayerAnimator = pa;
        pc.PlayerMovement = pm;
        pc.Enemy = 1 << EnemyLayer;
        // _postBoxAttack is set through SetField by name, while the other fields here are assigned
        // directly.
        SetField(pc, "_postBoxAttack", new Vector3(0.8f, 0, 0));
        pc.Sword = Children(mesh.transform, "Sword", SwordCount);
        pc.ParticleSword = Children(mesh.transform, "ParticleSword", SwordCount - 1);
        pc.RankMesh = Children(mesh.transform, "RankMesh", 2);
        pc.OutlineObj = Art<Material>("OutlinePlayer");
        Prefabs.Spells(pc);
        Fill(pc);

        var ev = mesh.GetComponent<EventAni>();
        ev.PlayerMovement = pm;
        ev.PlayerController = pc;
        ev.PlayerAnimator = pa;
        Prefabs.AttackEffects(ev);
        return pc;
    }
}
