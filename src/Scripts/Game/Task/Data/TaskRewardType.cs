/// <summary>
/// 奖励的领取方式, 转成 RewardData.rewardParam: 1(看视频)得到的英雄直接可用
/// </summary>
public enum TaskRewardType
{
    Normal = 0,
    Vedio = 1,
}
