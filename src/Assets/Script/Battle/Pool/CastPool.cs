/*
 * Pools CastItemMediator clones per name, each name getting its own container object under the
 * shared parent. Released items are parked at Constants.Canvas_Far with their collider turned off,
 * and stretch items also reset their position; Get turns the collider back on. Get and Release
 * index pool directly, so Init must have run for a name first.
 */
using System.Collections.Generic;
using UnityEngine;

public class CastPool {
    static Dictionary<string, List<CastItemMediator>> pool = new Dictionary<string, List<CastItemMediator>>();
    static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    static Dictionary<string, Transform> transforms = new Dictionary<string, Transform>();

    private static Transform initParent;

    public static void Init(string name, GameObject gameObject, Transform parentTrans,int num)
    {
        // A name keeps its first prefab; a later Init with a different prefab only adds more
        // clones of the original.
        if (!prefabs.ContainsKey(name))
        {
            prefabs.Add(name, gameObject);
        }
        initParent = parentTrans;
        for (int i = 0; i < num; i++)
        {
            CreateItem(name);
        }
    }

    private static void CreateItem(string name)
    {
        Transform clone = GameObject.Instantiate(prefabs[name]).transform;
        // The first clone for a name creates that name's list and a container object named after
        // the key under initParent.
        if (!pool.ContainsKey(name))
        {
            pool.Add(name, new List<CastItemMediator>());

            Transform container = new GameObject(name).transform;
            container.SetParent(initParent);
            transforms.Add(name, container);
        }

        CastItemMediator item = clone.GetComponent<CastItemMediator>();
        clone.transform.SetParent(transforms[name]);
        Release(name, item);
    }

    public static CastItemMediator Get(string name)
    {
        if (pool[name].Count <= 0)
        {
            CreateItem(name);
        }

        CastItemMediator item = pool[name][0];
        // The collider is looked up on the item's own object only; items without one skip the
        // toggle.
        Collider col = item.GetComponent<Collider>();
        if(col != null)
        {
            col.enabled = true;
        }
        pool[name].RemoveAt(0);

        return item;
    }

    public static void Release(string name, CastItemMediator item)
    {
        pool[name].Add(item);
        item.transform.position = Constants.Canvas_Far;
        Collider col = item.GetComponent<Collider>();
        if (col != null)
        {
            col.enabled = false;
        }
        if(item is StretchItemMediator)
        {
            (item as StretchItemMediator).initPosition();
        }
    }

    public static void Destroy()
    {
        // prefabs is kept, so a later Init for the same name builds a new list and container but
        // clones the stored prefab.
        pool.Clear();
        transforms.Clear();
    }
}
