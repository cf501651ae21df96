/*
 * Pools HpItemMediator clones of one prefab. Each clone gets the main camera and goes under parant
 * when one is set. Pooled items are inactive: Release shifts and deactivates them and resets
 * offsetY to 1, and Get reactivates them first.
 */
using System.Collections.Generic;
using UnityEngine;

public class HpPool
{
    static List<HpItemMediator> pool = new List<HpItemMediator>();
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
        HpItemMediator item = clone.GetComponent<HpItemMediator>();
        // The scene search for Main Camera runs on every creation.
        item.worldCamera = GameObject.Find("Main Camera").transform;
        if (parant != null)
        {
            clone.SetParent(parant);
        }

        // New clones go through Release, so they start hidden like returned bars.
        Release(item);
    }

    public static HpItemMediator Get()
    {
        if (pool.Count <= 0)
        {
            CreateItem();
        }

        HpItemMediator item = pool[0];
        item.gameObject.SetActive(true);
        pool.RemoveAt(0);

        return item;
    }

    public static void Release(HpItemMediator item)
    {
        pool.Add(item);
        // Translate is relative in local space, so each release adds this offset to the current
        // position.
        item.transform.Translate(-1000, 1000, 1000);
        item.gameObject.SetActive(false);
        item.offsetY = 1;
    }

    public static void Destroy()
    {
        pool.Clear();

    }
}
