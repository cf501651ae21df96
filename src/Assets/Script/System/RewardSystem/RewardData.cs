/*
 * Carries what the reward popup needs: the reward list, the animation switch and box name,
 * rewardParam, and a callback run when the popup stops.
 */
using System.Collections.Generic;
using System.Numerics;

public class RewardData : IData
{
	public delegate void RewardHander();

	public int animType;	//0无动画 1有动画
	public List<RewardInfo> rewardList;
	public int rewardParam;

	public string boxType;	//宝箱类型

	public RewardHander hander;
}

public class RewardInfo
{
	public int ItemId;

	public int Level;

	public int Quality;

    public BigInteger Count;
}
