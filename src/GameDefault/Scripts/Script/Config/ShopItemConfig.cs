/*
 * Serializable shop slot: item and count, Currency enum, Price, Discount float, and plain integer
 * Weight and Pos fields.
 */
using System;

[Serializable]
public class ShopItemConfig
{
    public int ID;
    public int ItemID;
    public int Num;
    public string Des;
    public CurrencyType Currency;
    public int Price;
    public float Discount;
    public int Weight;
    public int Pos;
}
