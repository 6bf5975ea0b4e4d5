// The hazards, interactables, chests and checkpoints of the Resources "obstacles" and "objects" folders. Each piece
// carries an ItemBase (GameData places it from the level data), a box centred on its pivot, and, when it animates,
// a Spine skeleton whose table is Resources/Spine/<name>.json (a missing table gives 1 s animations with no events).
// Pieces the player hits are on the Enemy layer with the "Enemy" tag; solid parts the player stands on are Ground.
using System;
using Spine.Unity;
using UnityEngine;
using static Kit;

public static partial class Prefabs
{
    static partial void ObstaclePrefabs()
    {
        ObstacleKit.Hazards();
        ObstacleKit.Puzzles();
        ObstacleKit.Objects();
    }

    static class ObstacleKit
    {
        public static void Hazards()
        {
            var obs01 = Piece<Obs01Controller>("obstacles/Obs01", 1, 1.5f, true);
            (obs01.idle, obs01.Die, obs01.HP, obs01.Dame) = ("idle", "die", 40, 10);
            OnEnemyLayer(obs01.gameObject, false);

            var obs05 = Piece<Obs05Controller>("obstacles/Obs05", 1, 0.5f, true);
            (obs05.OpenPrepare, obs05.ClosePrepare, obs05.Dame) = ("open", "close", 15);

            var obs07 = Piece<Obs07Controller>("obstacles/Obs07", 1.5f, 1, true);
            (obs07.Active, obs07.Idle, obs07.Dame) = ("active", "idle", 20);

            // The cannon flower shoots along its own up axis from AttackPosition while the player is in its CheckRegion,
            // a box reaching 12 units along that axis (level 3 turns it 90 degrees to shoot along the ground).
            var obs9 = Piece<Obs9Canonflower>("obstacles/Obs9", 1, 1, true, typeof(AttackFollowTime));
            (obs9.EventAtk, obs9.Atk, obs9.Idle, obs9.Dame) = ("atk", "atk", "idle", 10);
            obs9.AttackFollowTimeScript = obs9.GetComponent<AttackFollowTime>();
            obs9.AttackFollowTimeScript.AttackRate = 1.5f;
            obs9.AttackPosition = Obj("AttackPosition", obs9.transform).transform;
            obs9.AttackPosition.localPosition = new Vector3(0, 0.6f, 0);
            obs9.Check = Add<CheckRegion>(obs9.transform, "CheckRegion");
            obs9.Check._collider = Box(obs9.Check.gameObject, new Vector2(4, 12), new Vector2(1.5f, 6));
            obs9.Check.IsBox = true;
            var thorn = Asset("Obs9Thorn", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(ObsController), typeof(E8ThornDanController));
            thorn.GetComponent<Rigidbody2D>().isKinematic = true;
            Box(thorn, new Vector2(0.3f, 0.3f));
            thorn.GetComponent<ObsController>().Dame = 5;
            thorn.GetComponent<E8ThornDanController>().Speed = 5;
            obs9.ThornDan = thorn;
            Fill(obs9);

            Piece<Obs14HoaDoc>("obstacles/Obs14", 1, 1, false);

            var falling = Piece<ObsFalingPunkController>("obstacles/ObsFalingPunk", 1, 1, false, typeof(Rigidbody2D));
            falling.Dame = 20;
            falling.KhoangCach = 4.5f;

            var wooden = Piece<ObsWoodenSwitch>("obstacles/ObsWoodenSwitch", 1.2f, 1.2f, false);
            wooden.Dame = 10;
            wooden.SpriteTrans = Obj("Sprite", wooden.transform, typeof(SpriteRenderer)).transform;

            // The crumbling rock: the player stands on its render child (solid ground) and touches the root's trigger,
            // which reaches 0.1 above the rock, as he rests up to his ground check's reach (0.05) above it.
            var punk = Piece<ObsPunkController>("obstacles/ObsPunk", 2, 0.5f, false);
            Box(punk.gameObject, new Vector2(2, 0.6f), new Vector2(0, 0.05f));
            punk.RenderTransform = Obj("Render", punk.transform, typeof(SpriteRenderer)).transform;
            Solid(punk.RenderTransform.gameObject, 2, 0.5f);

            // Debris that hangs where it is placed and breaks on the ground, on the player or when hit.
            var debris = Piece<TriggerGround>("obstacles/TriggerGround", 0.6f, 0.6f, false, typeof(Rigidbody2D));
            debris.GetComponent<Rigidbody2D>().isKinematic = true;
            debris.Dame = 15;
            OnEnemyLayer(debris.gameObject, false);

            // Spikes: a still EnemyBasic whose TruMauPlayer child hurts by its Damage.
            var spikes = Prefab("obstacles/TruMau", typeof(SpriteRenderer), typeof(SkeletonAnimation), typeof(EnemyBasic));
            spikes.GetComponent<EnemyBasic>().Damage = 10;
            Box(Obj("TruMauPlayer", spikes.transform, typeof(TruMauPlayer)), new Vector2(1.5f, 0.5f));
        }

        public static void Puzzles()
        {
            // Gates: the root's trigger is wider than the solid door, child 0, so the player reaches it first.
            var gate = Piece<Obs02Controller>("obstacles/Obs02", 2.4f, 3, false);
            Solid(Obj("Door", gate.transform, typeof(SpriteRenderer)), 1, 3);
            var lever = Piece<Obs03Controller>("obstacles/Obs03", 1, 1.5f, false);
            Obj("Lever", lever.transform, typeof(SpriteRenderer));
            var woodenGate = Piece<Obs10Woodengate1>("obstacles/Obs10", 2.4f, 3, false);
            Solid(Obj("Door", woodenGate.transform, typeof(SpriteRenderer)), 1, 3);
            Piece<Obs11Woodenkey1>("obstacles/Obs11", 0.6f, 0.6f, false);

            // The bridge is solid ground that moves along its way points (Id seconds each way).
            var bridge = Piece<ObsRopeBridge>("obstacles/ObsRopeBridge", 3, 0.5f, false);
            Solid(bridge.gameObject, 3, 0.5f);
        }

        public static void Objects()
        {
            var vase = Piece<Ob1Controller>("objects/Ob1", 0.8f, 1, false);
            vase.Effects = Asset("Ob1Broken", typeof(SpriteRenderer), typeof(DespawnEffect));
            OnEnemyLayer(vase.gameObject, false);

            var well = Piece<Ob6Controller>("objects/Ob6", 1.5f, 1.5f, false);
            Obj("Effect", well.transform, typeof(SpriteRenderer));

            var flower = Piece<Ob16_Controller>("objects/Ob16", 1, 0.8f, false);
            (flower.idle, flower.StatusBat) = ("idle", "bounce");
            Fill(flower);

            var checkpoint = Piece<Ob20Controller>("objects/Ob20", 1, 2, true);
            (checkpoint.Prepare, checkpoint.Active, checkpoint.Idle) = ("prepare", "active", "idle");

            HiddenMapDoor();

            var secret = Piece<Ob27Controller>("objects/Ob27", 4, 3, false);
            Fill(secret);
            secret.transform.Find("ob27_BoxAn").gameObject.AddComponent<SpriteRenderer>();

            var chest = Piece<ObChestController>("objects/Chest", 1.2f, 1, true);
            (chest.Close, chest.Open, chest.LsEquipments) = ("close", "open", ObChestController.OPTIONS.Common);
            (chest.PhanTramCoin, chest.PhanTramGem, chest.X2Coin, chest.Bread, chest.Meats, chest.Stamina) = (30, 15, 5, 10, 10, 5);
            (chest.Healing, chest.Bag, chest.SuperBag, chest.Treasure, chest.Shard) = (10, 5, 3, 2, 5);
            (chest.SlgGem, chest.SlgX2Coin, chest.SlgBread, chest.SlgMeats, chest.SlgStamina) = (5, 1, 2, 2, 1);
            (chest.SlgHealing, chest.SlgBag, chest.SlgSuperBag, chest.SlgTreasure, chest.SlgShard) = (1, 1, 1, 1, 1);
        }

        // The door to a hidden room 30 units above it, and the way back. Its pivot is at the ground under the door;
        // the hidden room's camera bounds are world values, for the door placed at x = 150 (level 3), and the map
        // bounds are those of MapBounds.
        static void HiddenMapDoor()
        {
            var door = Prefab("objects/Ob22", typeof(ItemBase), typeof(GioiHanMap));
            var map = door.GetComponent<GioiHanMap>();
            (map.left, map.right, map.bot, map.top) = (0, 200, -6, 12);
            var back = Obj("Back", door.transform).transform;
            back.localPosition = new Vector3(1.5f, 1, 0);

            var room = Obj("HiddenMap", door.transform, typeof(GioiHanHiddenMap));
            room.transform.localPosition = new Vector3(0, 30, 0);
            var hidden = room.GetComponent<GioiHanHiddenMap>();
            (hidden.left, hidden.right, hidden.bot, hidden.top) = (145, 155, 32, 34);
            var floor = Obj("Floor", room.transform, typeof(SpriteRenderer));
            floor.transform.localPosition = new Vector3(0, -0.5f, 0);
            Solid(floor, 14, 1);
            var spawn = Obj("Spawn", room.transform).transform;
            spawn.localPosition = new Vector3(-4, 1, 0);

            Way(door.transform, "DoorIn", Vector3.zero, spawn, false, map, hidden);
            Way(room.transform, "DoorOut", new Vector3(4, 0, 0), back, true, map, hidden);
        }

        static void Way(Transform parent, string name, Vector3 at, Transform to, bool checkOut, GioiHanMap map, GioiHanHiddenMap hidden)
        {
            var way = Obj(name, parent, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Ob22Controller));
            way.transform.localPosition = at + new Vector3(0, 1, 0);
            Box(way, new Vector2(1.2f, 2));
            var button = Obj("BtnChuyen", way.transform, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(BtnOnMouseDown));
            button.transform.localPosition = new Vector3(0, 1.6f, 0);
            Box(button, new Vector2(0.8f, 0.8f));
            button.SetActive(false);
            var b = button.GetComponent<BtnOnMouseDown>();
            (b.Daura, b.CheckOut, b.GioiHanMap, b.GioiHanHideMap) = (to, checkOut, map, hidden);
            way.GetComponent<Ob22Controller>().BtnChuyen = button;
        }

        // A prefab with a sprite, a trigger box (w x h) and its controller, plus a Spine skeleton when it animates.
        static T Piece<T>(string path, float w, float h, bool spine, params Type[] more) where T : Component
        {
            var go = Prefab(path, typeof(SpriteRenderer), typeof(BoxCollider2D));
            foreach (var t in more) go.AddComponent(t);
            if (spine) go.AddComponent<SkeletonAnimation>().skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/" + go.name);
            Box(go, new Vector2(w, h));
            return go.AddComponent<T>();
        }

        static void Solid(GameObject go, float w, float h)
        {
            Box(go, new Vector2(w, h), default, false);
            go.tag = TagAndPrefaps.GroundTag;
            go.layer = Scene.GroundLayer;
        }
    }
}
