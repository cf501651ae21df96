/*
 * Pools DamageItemMediator clones of one prefab. Each clone gets the main camera and goes under
 * parant when one is set. Release only deactivates and appends. Get does not reactivate, so
 * callers must call SetActive(true) themselves.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageTextPool
{
    static List<DamageItemMediator> pool = new List<DamageItemMediator>();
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
        DamageItemMediator item = clone.GetComponent<DamageItemMediator>();
        item.worldCamera = GameObject.Find("Main Camera").transform;
        if (parant != null)
        {
            clone.SetParent(parant);
        }

        // Passing new clones through Release makes them start inactive.
        Release(item);
    }

    public static DamageItemMediator Get()
    {
        if (pool.Count <= 0)
        {
            CreateItem();
            // A message is logged each time Get has to grow the pool beyond what Init created.
            AppLog.Log("DamageItemMediator 对象池不足");
        }
        var item = pool[0]; 
        pool.RemoveAt(0);
        return item;
    }

    public static void Release(DamageItemMediator item)
    {
        item.gameObject.SetActive(false);
        pool.Add(item);
    }

    public static void Destroy()
    {
        pool.Clear();
    }
}
