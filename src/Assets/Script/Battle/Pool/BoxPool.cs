/*
 * Keeps inactive GameObject clones in one list per name. Init records the prefab for a name and
 * pre-creates num clones. Get reuses the first clone, creating one when the list is empty, and
 * activates it. Release reparents a clone under the shared parent and deactivates it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoxPool
{
    private static Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();
    private static Transform initParent;
    /// <summary>
    /// Holds the prefab from the latest Init call; Get falls back to it for a name that was never
    /// initialised.
    /// </summary>
    private static GameObject prefab;
    private static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    public static void Init(string name, GameObject gameObject, Transform parentTrans, int num)
    {
        prefab = gameObject;
        prefabs[name] = gameObject;
        // Shared by every name, so the last Init call decides where all released clones are
        // parented.
        initParent = parentTrans;
        for (int i = 0; i < num; i++)
        {
            CreateItem(name, gameObject);
        }
    }

    private static void CreateItem(string name, GameObject gameObject)
    {
        GameObject clone = GameObject.Instantiate(gameObject);
        Release(name, clone);
    }

    public static GameObject Get(string name)
    {
        // Creates an empty list for an unknown name, so the count check below cannot hit a missing
        // key.
        IfNullAddList(name);
        if (pool[name].Count <= 0)
        {
            CreateItem(name, prefabs.ContainsKey(name) ? prefabs[name] : prefab);
        }
        
        GameObject item = pool[name][0];
        pool[name].RemoveAt(0);
        // The returned clone is still parented under initParent; callers reparent it if needed.
        item.gameObject.SetActive(true);
        return item;
    }

    public static void Release(string name, GameObject item)
    {
        IfNullAddList(name);
        pool[name].Add(item);
        item.transform.SetParent(initParent);
        item.gameObject.SetActive(false);
    }

    static void IfNullAddList(string name)
    {
        if (!pool.ContainsKey(name))
        {
            pool.Add(name, new List<GameObject>());
        }
    }

    public static void Destroy()
    {
        // Only the lists are cleared; prefabs, prefab and initParent survive, so Get can still
        // create clones afterwards.
        pool.Clear();
    }
}
