/*
 * Static free list of ItemInfo objects. Get takes the front item, creating one and logging when
 * the list is empty. Release cleans an item and appends it.
 */
using System.Collections.Generic;

public class ItemPool
{
    private static List<ItemInfo> pool = new List<ItemInfo>();

    public static void Init(int num)
    {
        // The loop starts at the current count, so Init tops the pool up to num; with 4 pooled,
        // Init(4) creates nothing.
        for (int i = pool.Count; i < num; i++) {
            CreateItem();
        }
    }

    static void CreateItem()
    {
        pool.Add(new ItemInfo());
    }

    public static ItemInfo Get()
    {
        if (pool.Count <= 0)
        {
            CreateItem();
            AppLog.Log("对象池不足");
        }

        ItemInfo item = pool[0];
        pool.RemoveAt(0);
        return item;
    }

    public static void Release(ItemInfo item)
    {
        item.Clean();
        pool.Add(item);
    }

    public static void Destroy()
    {
        pool.Clear();

    }

    public static int GetCount()
    {
        return pool.Count;
    }
}
