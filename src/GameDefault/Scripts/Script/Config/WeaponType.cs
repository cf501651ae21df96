/// <summary>
/// 武器种类。1-17 的顺序与 AI 的 weaponConfig_1..17 对应:
/// 2-13 是枪械(WeaponComponent.isGun), 14-15 是投掷物(isBomb)。
/// 名字同时是语言表的 key, 会被 Enum.GetValues 遍历, 所以每个值只有一个名字。
/// </summary>
public enum WeaponType
{
    Knife = 1,        //近战
    Pistol = 2,       //手枪
    RailGun = 3,      //电磁炮
    Uzi = 4,          //冲锋枪
    ViralGun = 5,     //病毒炮
    ShotGun = 6,      //霰弹枪
    SawGun = 7,       //轰鸣枪
    AssaultGun = 8,   //机枪
    RayGun = 9,       //离子炮
    MiniGun = 10,     //十字炮
    ShockGun = 11,    //震荡枪
    PowerGun = 12,    //动能枪
    Bazooka = 13,     //火箭筒
    Grenade = 14,     //破片雷
    FlashBomb = 15,   //闪光弹
    MediPack = 16,    //恢复枪
    Roll = 17,        //翻滚
    PassiveSkill_1 = 18,  //被动技能
    PassiveSkill_2 = 19,
    PassiveSkill_3 = 20,
    Ladder = 21,      //辅助道具(GetSelectWeaponsCmd.isAuxiliary 的范围 Ladder..Cover)
    Cover = 22,
}
