/*
 * Holds the tag and equipment-type string constants. Through a static Ins set in Awake, it also
 * holds five serialized holder objects whose GameObject fields point at prefabs. Two context-menu
 * commands maintain them: CreateClass writes a holder class whose fields are named after the
 * prefabs in one Resources folder, and AddRefereneAll fills each holder field by loading the
 * prefab of the same name from the folder named after its class. A reference is set only when the
 * prefab, field and folder names match.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class TagAndPrefaps : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so that other components can reach the prefab holders from Start onward; with
    /// several instances, the last one to wake wins.
    /// </summary>
    public static TagAndPrefaps Ins;
    public const string PlayerTag = "Player";
    public const string GroundTag = "Ground";
    public const string kiemTag = "kiemTag";
    public const string Enemy = "Enemy";
    public const string boxdie = "boxdie";

    /// <summary>
    /// Equipment-type keys that are compared with GameData.TypeSlotEquip when an inventory tab is
    /// chosen.
    /// </summary>
    public const string eam = "Armor";
    public const string eat = "Artifact";
    public const string es = "Weapon";
    public const string spell = "spell";

    public items _items;
    public enemy _enemy;
    public obstacles _obstacles;
    public effects _effects;
    public equipment _equipment;
    public string FolderName;

    private void Awake()
    {
        Ins = this;
    }
    private void Start()
    {
        GameData.Instance.effects.Spawn(_effects.Hit, Vector3.down*10, Quaternion.identity);
    }

    [ContextMenu("CreateClass")]
    public void CreateClass()
    {
        string data = string.Empty;
        List<GameObject> prefabs = Resources.LoadAll<GameObject>(FolderName).ToList();
        foreach (var item in prefabs)
        {
            data += "public GameObject " + item.name + ";";
        }
        // The generated source is a single line. For example, prefabs Hit and Dust in folder
        // effects give a class effects with public GameObject fields Hit and Dust.
        string classSource = "using System;using UnityEngine;[Serializable]public class " + FolderName + "{" + data + "}";
        print("Data: " + classSource);

        string path = Application.dataPath + "/" + FolderName + ".cs";

        // Both branches replace the file's content; the second also creates the file and ends with
        // a line break.
        if (File.Exists(path))
        {
            File.WriteAllText(path, classSource);
        }
        else
        {
            StreamWriter writer = File.CreateText(path);
            writer.WriteLine(classSource);
            writer.Close();
        }
    }

    [ContextMenu("AddRefereneAll")]
    public void AddRefereneAll()
    {
        { 
        FieldInfo[] fields = typeof(items).GetFields();
            foreach (var item in fields)
            {
                // Resources.Load returns null when no prefab has the field's name, so the field is
                // cleared rather than left as it was.
                GameObject go = Resources.Load<GameObject>("items/" + item.Name);
                _items.GetType().GetField(item.Name).SetValue(_items, go);
            }
        }
        { 
            FieldInfo[] fields = typeof(enemy).GetFields();
            foreach (var item in fields)
            {
                GameObject go = Resources.Load<GameObject>("enemy/" + item.Name);
                _enemy.GetType().GetField(item.Name).SetValue(_enemy, go);
            }
        }
        { 
            FieldInfo[] fields = typeof(obstacles).GetFields();
            foreach (var item in fields)
            {
                GameObject go = Resources.Load<GameObject>("obstacles/" + item.Name);
                _obstacles.GetType().GetField(item.Name).SetValue(_obstacles, go);
            }
        }
        { 
            FieldInfo[] fields = typeof(effects).GetFields();
            foreach (var item in fields)
            {
                GameObject go = Resources.Load<GameObject>("effects/" + item.Name);
                _effects.GetType().GetField(item.Name).SetValue(_effects, go);
            }
        }

         { 
            FieldInfo[] fields = typeof(equipment).GetFields();
            foreach (var item in fields)
            {
                GameObject go = Resources.Load<GameObject>("equipment/" + item.Name);
                _equipment.GetType().GetField(item.Name).SetValue(_equipment, go);
            }
        }


    }
}
