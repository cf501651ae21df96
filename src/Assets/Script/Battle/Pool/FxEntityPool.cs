/*
 * Static free list of FxEntity objects, created plain with no prefab. Get takes the front item,
 * creating one and logging when the list is empty. Release appends an item and clears its actions
 * and its source, target, skill and config references.
 */
using System.Collections.Generic;

public class FxEntityPool
{
    private static List<FxEntity> pool = new List<FxEntity>();

    public static void Init(int num)
    {
        // Each call adds num new items, unlike a top-up to a target size.
        for (int i = 0; i < num; i++)
        {
            CreateItem();
        }
    }

    static void CreateItem()
    {
        pool.Add(new FxEntity());
    }

    public static FxEntity Get()
    {
        if (pool.Count <= 0)
        {
            CreateItem();
            AppLog.Log("对象池不足");
        }

        FxEntity item = pool[0];
        pool.RemoveAt(0);
        return item;
    }

    /// <summary>
    /// The item is appended before its fields are cleared; both happen before Release returns.
    /// </summary>
    public static void Release(FxEntity item)
    {
        pool.Add(item);
        item.CleanAction();
        item.source = null;
        item.target = null;
        item.skill = null;
        item.config = null;
    }

    public static void Destroy()
    {
        pool.Clear();
    }
}
