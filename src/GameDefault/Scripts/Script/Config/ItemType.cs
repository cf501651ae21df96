/// <summary>
/// 道具类型。等级奖励只处理 1,2,3,6 这几类(LevelRewardItemMediator.BtnReceiveClick)。
/// 存档里以数字保存(PropItemInfo.propType)。
/// </summary>
public enum ItemType
{
    Coin = 1,           //金币
    Diamond = 2,        //钻石
    Chest = 3,          //宝箱
    Equip = 4,          //装备(武器、防具)
    Exp = 5,            //经验(战斗掉落)
    Fragment = 6,       //英雄碎片
    Character = 7,      //英雄
    Merge_Lock = 8,     //合成格子锁
    Weapon_Box = 9,     //武器箱
    Solid_Box = 10,     //视频箱
    Lottery_Card = 11,  //抽奖券
    Skill_All_Card = 12,//全技能卡
    Active = 13,        //活跃度
}
