/*
 * Depot system data holding defaultShowType, which starts at 1.
 */
using UnityEngine;

public class DepotData : IData
{
    public int defaultShowType = 1;
	
}
