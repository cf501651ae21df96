using UnityEngine;

/// <summary>
/// 跟随战斗实体的世界空间界面（血条、伤害数字等）：
/// 每帧 LateUpdate 时置于 owner 位置上方 offsetY 处，并朝向镜头。
/// </summary>
public class WorldElement : BaseMediator
{
    public MoveComponent owner;

    /// <summary>
    /// 镜头（由对象池设置）
    /// </summary>
    public Transform worldCamera;

    /// <summary>
    /// 高出 owner 的距离
    /// </summary>
    public float offsetY;

    protected Vector3 offset
    {
        get
        {
            return new Vector3(0, offsetY, 0);
        }
    }

    protected virtual void LateUpdate()
    {
        UpdatePosition();
    }

    protected virtual void UpdatePosition()
    {
        if (owner != null)
        {
            transform.position = owner.pos + offset;
            if (worldCamera != null)
            {
                transform.rotation = worldCamera.rotation;
            }
        }
    }
}
