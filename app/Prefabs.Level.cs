// The pieces levels are made of: track, deco and background (ObjectBase), the map bounds, the fall zone and the finish.
using UnityEngine;
using static Kit;

public static partial class Prefabs
{
    public const int LevelCount = 5;

    static void LevelPieces()
    {
        // A track piece is a 1x1 solid box on the Ground layer; the level data scales it to its width and height.
        var ground = Prefab("duongchay/Ground", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(ObjectBase));
        ground.tag = "Ground";
        ground.layer = Scene.GroundLayer;
        var fall = Prefab("duongchay/FallZone", typeof(BoxCollider2D), typeof(ObjectBase));
        fall.tag = "boxdie";
        fall.GetComponent<BoxCollider2D>().isTrigger = true;
        Prefab("deco/Bush", typeof(SpriteRenderer), typeof(ObjectBase));
        Prefab("deco/Tree", typeof(SpriteRenderer), typeof(ObjectBase));
        Prefab("background/Sky", typeof(SpriteRenderer), typeof(ObjectBase));
        var hills = Prefab("background/Hills", typeof(SpriteRenderer), typeof(ScollingBackground), typeof(ObjectBase));
        hills.GetComponent<ScollingBackground>().scrollSpeed = 0.05f;
        // Each level's camera bounds: a GioiHanMap on a background piece.
        for (int i = 1; i <= LevelCount; i++)
        {
            var bounds = Prefab("background/MapBounds" + i, typeof(GioiHanMap), typeof(ObjectBase)).GetComponent<GioiHanMap>();
            bounds.left = 0; bounds.right = 200; bounds.bot = -6; bounds.top = 12;
        }
        var finish = Prefab("objects/Finish", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(FinishMission));
        Box(finish, new Vector2(1, 3));
    }
}
