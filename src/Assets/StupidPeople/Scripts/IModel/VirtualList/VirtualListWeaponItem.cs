/*
 * A single row view that places itself by row number and passes its bound data to a
 * WeaponShopItemMediator on the same object. Init must run before SetIndex, because SetIndex uses
 * the row height that Init reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class VirtualListWeaponItem : MonoBehaviour
{
    public VirtualListV0 CurList;
    [SerializeField] private RectTransform curRectTransform;

    public float SizeY { get; private set; }
    public float SizeX { get; private set; }
    public int RowIndex { get; private set; }
    public int ColIndex { get; private set; }
    /// <summary>
    /// Data is dynamic, so this only works if the bound object supports an indexer with a
    /// "Reward_id" key at run time.
    /// </summary>
    public int TotalIndex => Data["Reward_id"];


    public Text IndexText;

    public dynamic Data;

    public void Init(VirtualListV0 list)
    {

        CurList = list;
        SizeY = curRectTransform.rect.height;
        SizeX = curRectTransform.rect.width;
    }

    //将物品重新定位至特定行列位置
    public void SetIndex(int rowIndex, int colIndex)
    {
        RowIndex = rowIndex;
        ColIndex = colIndex;
        // For example, row 3 with a SizeY of 100 is placed at y = -500.
        curRectTransform.localPosition = new Vector2(0f, -200f - rowIndex * SizeY);
    }

    public void SetContent(string content)
    {
        IndexText.text = content;
    }

    //将数据绑定到VirtualListWeaponItem中展示
    public void BindData(object data)
    {
        Data = data;
        gameObject.GetComponent<WeaponShopItemMediator>().setData(Data);
    }
}
