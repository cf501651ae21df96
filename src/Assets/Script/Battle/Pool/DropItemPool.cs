/*
 * Keeps inactive DropItemMediator clones in one list per name. Init records the prefab for a name
 * and pre-creates num clones. Get reuses the first clone, creating one when the list is empty, and
 * activates it. Release reparents a clone under the shared parent and deactivates it.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropItemPool
{
    private static Dictionary<string, List<DropItemMediator>> pool = new Dictionary<string, List<DropItemMediator>>();
    private static Transform initParent;
    /// <summary>
    /// Holds the prefab from the latest Init; Get uses it for a name that has no prefab of its own.
    /// </summary>
    private static GameObject prefab;
    private static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    public static void Init(string name, GameObject gameObject, Transform parentTrans, int num)
    {
        prefab = gameObject;
        prefabs[name] = gameObject;
        // Shared across names, so the most recent Init sets the parent for every released item.
        initParent = parentTrans;
        for (int i = 0; i < num; i++)
        {
            CreateItem(name, gameObject);
        }
    }

    private static void CreateItem(string name, GameObject gameObject)
    {
        Transform clone = GameObject.Instantiate(gameObject).transform;
        // The prefab root must carry a DropItemMediator, because Release reads its transform and
        // gameObject.
        Release(name, clone.GetComponent<DropItemMediator>());
    }

    public static DropItemMediator Get(string name)
    {
        // Unknown names get an empty list here, so Get then creates a clone from the fallback
        // prefab.
        IfNullAddList(name);

        if (pool[name].Count <= 0)
        {
            CreateItem(name, prefabs.ContainsKey(name) ? prefabs[name] : prefab);
        }

        DropItemMediator item = pool[name][0];
        pool[name].RemoveAt(0);
        item.gameObject.SetActive(true);
        return item;
    }

    public static void Release(string name, DropItemMediator item)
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
            pool.Add(name, new List<DropItemMediator>());
        }
    }

    public static void Destroy()
    {
        // Only the lists are cleared; prefab data and the parent survive, so Get keeps working
        // afterwards.
        pool.Clear();
    }
}
