/*
 * Holds the free-reward slots that GetFreeItemsCmd loads or creates.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class ShopFreeData : IData
{
    public List<ShopFreeInfo> list;
}
