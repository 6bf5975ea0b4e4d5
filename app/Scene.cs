// The main scene, built in code: the objects, components and field values the Unity scene holds, the Buttons'
// OnClick bindings, and the script execution order. Art is blank.
using System;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using PathologicalGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scene
{
    public static Transform Canvas;

    public static void Build()
    {
        // Script Execution Order: singletons first, UI last.
        Type[] order = { typeof(PrefapPool), typeof(SpawnPool), typeof(CreatDataJson), typeof(SoundController), typeof(EventDispatcher),
            typeof(UnityIap), typeof(ProCamera2D), typeof(PlayerController), typeof(GameData), typeof(TagAndPrefaps) };
        for (int i = 0; i < order.Length; i++) Engine.SetExecutionOrder(order[i], -100 + i);
        // Layer Collision Matrix: the hero's solid feet and the enemies' bodies pass through each other; they hurt
        // each other through their trigger boxes.
        Physics2D.IgnoreLayerCollision(PlayerFeetLayer, EnemyLayer);

        BuildCamera();
        Obj("PrefapPool", null, typeof(PrefapPool));
        Obj("prefaps", null, typeof(SpawnPool));
        BuildData();
        BuildServices();
        var player = BuildPlayer();
        Canvas = Obj("Canvas", null, typeof(RectTransform)).transform;
        var game = BuildGameData();
        BuildPanels(game);
        MenusScene(game);
        GameScene(game);
        HeroScene(game);
        ShopsScene(game);
        MetaScene(game);
        DebugScene(game);
        var tags = Obj("TagAndPrefaps", null, typeof(TagAndPrefaps)).GetComponent<TagAndPrefaps>();
        tags.AddRefereneAll();
    }

    // Each area of the game completes its objects and panels in its own file (Scene.<Area>.cs).
    static partial void MenusScene(GameData gd);
    static partial void GameScene(GameData gd);
    static partial void HeroScene(GameData gd);
    static partial void ShopsScene(GameData gd);
    static partial void MetaScene(GameData gd);
    static partial void DebugScene(GameData gd);

    static void BuildCamera()
    {
        var cam = Obj("Main Camera", null, typeof(Camera), typeof(ProCamera2D), typeof(ProCamera2DNumericBoundaries), typeof(ProCamera2DTransitionsFX));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
    }

    static void BuildData()
    {
        var data = Obj("CreatDataJson", null, typeof(CreatDataJson)).GetComponent<CreatDataJson>();
        data.UpdatePlayerData();
        data.UpdateDescriptMission();
    }
}

public static partial class Scene
{
    static void BuildServices()
    {
        var sound = Fill(Obj("SoundController", null, typeof(SoundController)).GetComponent<SoundController>());
        foreach (var f in typeof(Sound).GetFields())
            f.SetValue(sound.Sound, Art<AudioClip>(f.Name));
        Obj("EventDispatcher", null, typeof(EventDispatcher));
        Obj("UnityIap", null, typeof(UnityIap));
    }
}
