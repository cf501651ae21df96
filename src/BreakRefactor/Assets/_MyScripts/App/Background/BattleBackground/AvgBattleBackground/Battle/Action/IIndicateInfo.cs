using UnityEngine;

/// <summary>
/// 范围指示: 判断目标(位置+半径)是否在范围内, 并画出范围
/// </summary>
public interface IIndicateInfo
{
    bool IsInRange(Vector3 pos, float r);

    bool IsNotInRange(Vector3 pos, float r);

    void Draw();
}
