/// <summary>
/// 带权重的配置，供 Utils.GetItemByWeight 按权重随机
/// </summary>
public interface IWeight
{
    int Weight { get; set; }
}
