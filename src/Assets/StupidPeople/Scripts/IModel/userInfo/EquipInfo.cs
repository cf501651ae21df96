
/// <summary>
/// Holds one equipment slot's position and its item. Every assignment to itemInfo calls
/// changeProperty with EQUIP_CHANGE, even when the same item is assigned again. GetTypeByPos maps
/// positions 0–5 to Clothes, Legs, Shoes, Helm, Belt and Jewelry, and any other position falls back
/// to Clothes.
/// </summary>
public class EquipInfo: IData {
    public const string EQUIP_CHANGE = "EQUIP_CHANGE";
    public string unique;
    private int _pos;
    private ItemInfo _itemInfo;

    public EquipInfo(int pos) {
        _pos = pos;
    }

    public int pos {
        get {
            return _pos;
        }
    }

    public ItemInfo itemInfo {
        get {
            return _itemInfo;
        }
        set {
            _itemInfo = value;
            changeProperty(EQUIP_CHANGE);
        }
    }

    public static EquipType GetTypeByPos(int pos)
    {
        switch (pos)
        {
            case 0:
                return EquipType.Clothes;
            case 1:
                return EquipType.Legs;
            case 2:
                return EquipType.Shoes;
            case 3:
                return EquipType.Helm;
            case 4:
                return EquipType.Belt;
            case 5:
                return EquipType.Jewelry;
        }

        return EquipType.Clothes;
    }
}
