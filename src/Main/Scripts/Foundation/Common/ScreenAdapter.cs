/*
 * Moves one vertical edge of a RectTransform by changing its height and shifting its anchored
 * position by half as much.
 */
using UnityEngine;

/// <summary>
/// 屏幕适配：调整铺满父节点的界面上/下边缘（刘海、横幅广告）。
/// value 为边缘向外移动的距离，传入负数即向内收缩。
/// </summary>
public static class ScreenAdapter
{
    public static void TopAddAdapter(RectTransform rect, float value)
    {
        MoveEdge(rect, value, 1);
    }

    public static void BottomAdapter(RectTransform rect, float value)
    {
        MoveEdge(rect, value, -1);
    }

    //高度加 value, 中心向那条边(上 1, 下 -1)移动 value/2, 另一条边不动
    private static void MoveEdge(RectTransform rect, float value, int side)
    {
        if (rect == null || value == 0)
        {
            return;
        }
        Vector2 size = rect.sizeDelta;
        size.y += value;
        rect.sizeDelta = size;
        Vector2 pos = rect.anchoredPosition;
        // Example with a centered pivot: a value of 40 on the top edge adds 40 to the height and
        // raises the center by 20, so the bottom edge stays put.
        pos.y += side * value / 2;
        rect.anchoredPosition = pos;
    }
}
