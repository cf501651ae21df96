/*
 * Pools Animator-bearing clones per name. Init pre-creates num clones. Release reparents a clone
 * under the shared initParent and deactivates it. Get moves the first clone under the caller's
 * parent and activates it. Get never creates clones, so the list for a name must be non-empty
 * before it is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroPool
{
    private static Dictionary<string, List<Animator>> pool = new Dictionary<string, List<Animator>>();
    private static Transform initParent;

    public static void Init(string name, GameObject gameObject, Transform parentTrans, int num)
    {
        // Shared by all names; the latest Init decides the parent of every released clone.
        initParent = parentTrans;
        for (int i = 0; i < num; i++)
        {
            CreateItem(name, gameObject);
        }
    }

    private static void CreateItem(string name, GameObject prefab)
    {
        Transform clone = GameObject.Instantiate(prefab).transform;
        // The prefab root must have an Animator, since that component is what gets pooled and
        // returned.
        Release(name, clone.GetComponent<Animator>());
    }

    public static Animator Get(string name, Transform parent)
    {
        IfNullAddList(name);

        // With an empty list, including a name never passed to Init, this index throws
        // ArgumentOutOfRangeException.
        var item = pool[name][0];
        pool[name].RemoveAt(0);
        item.transform.SetParent(parent);
        item.gameObject.SetActive(true);
        return item;
    }

    public static void Release(string name, Animator item)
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
            pool.Add(name, new List<Animator>());
        }
    }

    public static void Destroy()
    {
        pool.Clear();
    }
}
