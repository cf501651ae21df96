/*
 * Pools prefab clones by name as Transforms. Init pre-creates num clones, and Release reparents a
 * clone under the shared initParent and deactivates it. Get moves the first clone under the
 * caller's parent and activates it. Get never creates clones, so the list for a name must be
 * non-empty before it is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponPool
{

    private static Dictionary<string, List<Transform>> pool = new Dictionary<string, List<Transform>>();
    private static Transform initParent;
    
    public static void Init(string name, GameObject gameObject, Transform parentTrans, int num)
    {
        // Shared by all names; the latest Init decides where every released clone is parented.
        initParent = parentTrans;
        for (int i = 0; i < num; i++)
        {
            CreateItem(name, gameObject);
        }
    }

    private static void CreateItem(string name, GameObject prefab)
    {
        Transform clone = GameObject.Instantiate(prefab).transform;
        // GetComponent<Transform>() returns the clone's own transform, the value already held in
        // clone.
        Release(name, clone.GetComponent<Transform>());
    }

    public static Transform Get(string name, Transform parent)
    {
        IfNullAddList(name);

        // An empty list, including one just created for an unknown name, makes this index throw
        // ArgumentOutOfRangeException.
        Transform item = pool[name][0];
        pool[name].RemoveAt(0);
        item.transform.SetParent(parent);
        item.gameObject.SetActive(true);
        return item;
    }

    public static void Release(string name, Transform item)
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
            pool.Add(name, new List<Transform>());
        }
    }

    public static void Destroy()
    {
        pool.Clear();
    }
}
