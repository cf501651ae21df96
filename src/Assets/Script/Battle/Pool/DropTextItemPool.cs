/*
 * Keeps inactive DropTextItemMediator clones in one list per name, each clone wired to the main
 * camera. Init records the prefab for a name and pre-creates num clones. Get reuses the first
 * clone, creating one when the list is empty, and activates it. Release reparents a clone under
 * the shared parent and deactivates it.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropTextItemPool
{
    static Dictionary<string, List<DropTextItemMediator>> pool = new Dictionary<string, List<DropTextItemMediator>>();
    /// <summary>
    /// The camera transform is cached across all names, so the scene is searched once; Destroy
    /// resets it so the next creation searches again.
    /// </summary>
    static Transform mainCamera = null;
    private static Transform initParent;
    private static GameObject prefab;
    static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    public static void Init(string name, GameObject gameObject, Transform parentTrans, int num)
    {
        prefab = gameObject;
        // A repeated Init for a name replaces its prefab, so later growth clones the newer one.
        prefabs[name] = gameObject;
        // Shared by every name; the last Init decides where released items are parented.
        initParent = parentTrans;
        for (int i = 0; i < num; i++)
        {
            CreateItem(name, gameObject);
        }
    }

    private static void CreateItem(string name, GameObject gameObject)
    {
        Transform clone = GameObject.Instantiate(gameObject).transform;
        DropTextItemMediator item = clone.GetComponent<DropTextItemMediator>();
        if (mainCamera == null)
        {
            mainCamera = GameObject.Find("Main Camera").transform;
        }
        item.worldCamera = mainCamera;
        // This GetComponent returns the same component already held in item.
        Release(name, clone.GetComponent<DropTextItemMediator>());
    }

    public static DropTextItemMediator Get(string name)
    {
        IfNullAddList(name);

        if (pool[name].Count <= 0)
        {
            // Falls back to the latest Init prefab when name has no prefab of its own.
            CreateItem(name, prefabs.ContainsKey(name) ? prefabs[name] : prefab);
        }

        DropTextItemMediator item = pool[name][0];
        pool[name].RemoveAt(0);
        item.gameObject.SetActive(true);
        return item;
    }

    public static void Release(string name, DropTextItemMediator item)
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
            pool.Add(name, new List<DropTextItemMediator>());
        }
    }

    public static void Destroy()
    {
        // The camera is cleared along with the lists; prefabs and initParent survive.
        mainCamera = null;
        pool.Clear();
    }
}
