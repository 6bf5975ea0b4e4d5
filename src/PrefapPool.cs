/*
 * Builds one persistent object holding a child SpawnPool for each name constant and keeps a single
 * copy across scene loads. The first Awake records Instance, creates the nine pools and marks
 * itself persistent; any later copy destroys its own game object. The constants are the keys other
 * code looks pools up by, as in Pools[PrefapPool.effects].
 */
using PathologicalGames;
using UnityEngine;

public class PrefapPool : MonoBehaviour
{

    public static PrefapPool Instance;
    /// <summary>
    /// Static, so it outlives destroyed duplicates and tells each new copy that the pools already
    /// exist.
    /// </summary>
    private static bool _isLoaded = false;

    public const string enemy = "enemy", items = "items",
     background = "background", objects = "objects",
     obstacles = "obstacles", effects = "effects", duongchay = "duongchay", deco = "deco", equipment = "equipment";



    private void Awake()
    {
        if (!_isLoaded)
        {
            Instance = this;
            _isLoaded = true;
            //Monster
            AddPool(enemy);
            AddPool(items);
            AddPool(background);
            AddPool(objects);
            AddPool(obstacles);
            AddPool(effects);
            AddPool(duongchay);
            AddPool(deco);
            AddPool(equipment);
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void AddPool(string strName)
    {
        // Each pool lives on a child object named after it, parented under this persistent object.
        GameObject go = new GameObject(strName);
        DontDestroyOnLoad(go);
        go.transform.parent = transform;
        go.AddComponent<SpawnPool>();
    }

}
