/*
 * Static free list of AttributeComponent objects. Get takes the front item and creates one when
 * the list is empty. Release cleans an item and appends it, and Destroy empties the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AttributeComponentPool
{
    private static List<AttributeComponent> pool = new List<AttributeComponent>();

    public static void Init(int num)
    {
        // The loop starts at the current count, so Init tops the pool up to num rather than adding
        // num; with 3 pooled, Init(5) creates 2.
        for (int i = pool.Count ;i < num; i++) {
            CreateItem();
        }
    }

    static void CreateItem()
    {
        pool.Add(new AttributeComponent());
    }

    public static AttributeComponent Get()
    {
        if (pool.Count <= 0)
        {
            CreateItem();
        }

        AttributeComponent item = pool[0];
        pool.RemoveAt(0);
        return item;
    }

    public static void Release(AttributeComponent item)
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
