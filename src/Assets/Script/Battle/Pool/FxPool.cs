/*
 * Pools FxItemMediator clones per name, each name getting a container object under the shared
 * parent. Items are never deactivated: both creation and Release park them at
 * Constants.Canvas_Far, and Get returns them in place. Get and Release index pool directly, so
 * Init must have run for a name first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FxPool {
    static Dictionary<string, List<FxItemMediator>> pool = new Dictionary<string, List<FxItemMediator>>();
    static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    static Dictionary<string, Transform> transforms = new Dictionary<string, Transform>();

    private static Transform initParent;

    public static void Init(string name, GameObject gameObject, Transform parentTrans,int num)
    {
        // A name keeps its first prefab; later Init calls with another prefab only add more clones
        // of the original.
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
        // The first clone for a name creates its list and a container object named after the key
        // under initParent.
        if (!pool.ContainsKey(name))
        {
            pool.Add(name, new List<FxItemMediator>());

            Transform container = new GameObject(name).transform;
            container.SetParent(initParent);
            transforms.Add(name, container);
        }

        FxItemMediator item = clone.GetComponent<FxItemMediator>();
        // Added to the list directly rather than through Release, with the same parking done just
        // below.
        pool[name].Add(item);

        clone.transform.position = Constants.Canvas_Far;
        clone.transform.SetParent(transforms[name]);
    }

    public static FxItemMediator Get(string name)
    {
        // For a name never passed to Init this lookup throws KeyNotFoundException.
        if (pool[name].Count <= 0)
        {
            CreateItem(name);
        }

        FxItemMediator item = pool[name][0];
        pool[name].RemoveAt(0);

        return item;
    }

    public static void Release(string name, FxItemMediator item)
    {
        pool[name].Add(item);
        item.transform.position = Constants.Canvas_Far;
    }

    public static void Destroy()
    {
        // prefabs survives, so a later Init for the same name makes a new container but clones the
        // stored prefab.
        pool.Clear();
        transforms.Clear();
    }
}
