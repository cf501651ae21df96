/*
 * Pools ChargeBarItemMediator clones of one prefab. Each clone is wired to the main camera and
 * placed under root when root is set. Pooled items are inactive: Release shifts and deactivates
 * them and resets offsetY to 1, and Get reactivates them before returning.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChargeBarPool
{
    static List<ChargeBarItemMediator> pool = new List<ChargeBarItemMediator>();
    private static GameObject prefab;
    private static Transform root;

    public static void Init(GameObject gameObject, Transform rootTransform, int num)
    {
        root = rootTransform;
        prefab = gameObject;
        for (int i = 0; i < num; i++)
        {
            CreateItem();
        }
    }

    private static void CreateItem()
    {
        Transform clone = GameObject.Instantiate(prefab).transform;
        ChargeBarItemMediator item = clone.GetComponent<ChargeBarItemMediator>();
        // Every creation repeats the scene search for an object named Main Camera.
        item.worldCamera = GameObject.Find("Main Camera").transform;
        if (root != null)
        {
            clone.SetParent(root);
        }

        // Routing new clones through Release makes them start inactive like returned bars.
        Release(item);
    }

    public static ChargeBarItemMediator Get()
    {
        if (pool.Count <= 0)
        {
            CreateItem();
        }
        var item = pool[0];
        item.gameObject.SetActive(true);
        pool.RemoveAt(0);
        return item;
    }

    public static void Release(ChargeBarItemMediator item)
    {
        pool.Add(item);
        // This is a relative Translate in local space, applied on top of wherever the bar was.
        item.transform.Translate(-1000, 1000, 1000);
        item.gameObject.SetActive(false);
        item.offsetY = 1;
    }

    public static void Destroy()
    {
        pool.Clear();
    }
}
