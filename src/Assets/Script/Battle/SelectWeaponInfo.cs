/*
 * Weighted weapon choice; the Weight setter discards writes, so the weight stays as constructed.
 */
using UnityEngine;

public class SelectWeaponInfo : IWeight
{
    public ItemConfig weapenConfig;
    private int _Weight;
    public SelectWeaponInfo(ItemConfig weapenConfig, int Weight)
    {
        this.weapenConfig = weapenConfig;
        this._Weight = Weight;
    }
    public int Weight { get => _Weight; set {
        
        } }
}
