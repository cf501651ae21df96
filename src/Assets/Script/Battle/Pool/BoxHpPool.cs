/*
 * Pools BoxHpItemMediator clones of the prefab set in Init. Each clone gets the main camera
 * transform and goes under parant when one is set. Released items stay active: they are shifted
 * away and their offsetY is reset to 1. Get hands them back without moving or activating them.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoxHpPool
{
    static List<BoxHpItemMediator> pool = new List<BoxHpItemMediator>();
    private static GameObject prefab;
    private static Transform parant;

    public static void Init(GameObject gameObject, Transform parantTrans, int num)
    {
        parant = parantTrans;
        prefab = gameObject;
        for (int i = 0; i < num; i++)
        {
            CreateItem();
        }
    }

    private static void CreateItem()
    {
        Transform clone = GameObject.Instantiate(prefab).transform;
        BoxHpItemMediator item = clone.GetComponent<BoxHpItemMediator>();
        // The scene is searched by name on every creation, so an object named Main Camera must
        // exist whenever the pool grows.
        item.worldCamera = GameObject.Find("Main Camera").transform;
        if (parant != null)
        {
            clone.SetParent(parant);
        }

        // New clones go through Release, so they start in the same shifted state as returned
        // items.
        Release(item);
    }

    public static BoxHpItemMediator Get()
    {
        if (pool.Count <= 0)
        {
            CreateItem();
        }
        var item = pool[0]; 
        pool.RemoveAt(0);
        return item;
    }

    public static void Release(BoxHpItemMediator item)
    {
        pool.Add(item);
        // Translate moves relative to the current position in local space, so this shifts the item
        // by that offset rather than placing it at a fixed point.
        item.transform.Translate(-1000, 1000, 1000);
        item.offsetY = 1;
    }

    public static void Destroy()
    {
        pool.Clear();
    }
}
