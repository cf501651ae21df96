/*
 * A row of a virtual list. Init must run first: it caches the row height that SetIndex uses.
 * BindData stores the bound item and shows its index.
 */
using UnityEngine;
using UnityEngine.UI;

public class VirtualListItem : MonoBehaviour
{
    [SerializeField] private RectTransform curRectTransform;

    public Text IndexText;

    private VirtualListV0 _list;

    public float SizeY { get; private set; }

    //绑定的数据，需有 ID
    public dynamic Data;

    public void Init(VirtualListV0 list)
    {
        _list = list;
        SizeY = curRectTransform.rect.height;
    }

    //将物品重新定位至特定行列位置，top 为首行的纵坐标
    public void SetIndex(int rowIndex, int colIndex, int top)
    {
        // Rows stack downward from top; for example top 100 and SizeY 50 put row 2 at y 0.
        curRectTransform.localPosition = new Vector2(0f, top - rowIndex * SizeY);
    }

    //将数据绑定到VirtualListItem中展示，type 为 1 的列表 ID 从 10000 起
    public void BindData(object data, int type)
    {
        Data = data;
        // Data is dynamic, so ID is looked up at run time; for example, type 1 with ID 10003 shows
        // 3.
        int index = type == 1 ? Data.ID - 10000 : Data.ID;
        IndexText.text = index.ToString();
    }
}
