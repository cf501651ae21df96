/*
 * Base for preconditions that need distance checks. It supplies entity-type filters and maps a
 * weapon's type to its search range in the AI config. Subclasses compare that range, squared, with
 * the squared distance to the nearest target.
 */
using UnityEngine;

public  abstract class CON_Base : BTPrecondition {

    /// <summary>
    /// The filter signature carries source and baseRange, but only the entity's type decides the
    /// result.
    /// </summary>
    protected static bool IsBattleEntity(BaseEntity source,BaseEntity entity,float baseRange) {
        return entity is BattleEntity;
    }

    protected static bool IsBoxEntity(BaseEntity source, BaseEntity entity, float baseRange) {
        return entity is BoxEntity;
    }

    /// <summary>
    /// Each WeaponType reads SearchRange from its own numbered weaponConfig slot, from Knife in
    /// slot 1 through Roll in slot 17.
    /// </summary>
    protected float GetAIWeaponSearchRange(AIConfig aIConfig, WeaponInfo weaponInfo) {
        switch (weaponInfo.itemInfo.config.WeaponType) {
            //近战
            case WeaponType.Knife: return aIConfig.weaponConfig_1.SearchRange;
            //手枪
            case WeaponType.Pistol: return aIConfig.weaponConfig_2.SearchRange;
            //电磁炮
            case WeaponType.RailGun: return aIConfig.weaponConfig_3.SearchRange;
            //冲锋枪
            case WeaponType.Uzi: return aIConfig.weaponConfig_4.SearchRange;
            //病毒炮
            case WeaponType.ViralGun: return aIConfig.weaponConfig_5.SearchRange;
            //霰弹枪
            case WeaponType.ShotGun: return aIConfig.weaponConfig_6.SearchRange;
            //轰鸣枪
            case WeaponType.SawGun: return aIConfig.weaponConfig_7.SearchRange;
            //机枪
            case WeaponType.AssaultGun: return aIConfig.weaponConfig_8.SearchRange;
            //离子炮
            case WeaponType.RayGun: return aIConfig.weaponConfig_9.SearchRange;
            //十字炮
            case WeaponType.MiniGun: return aIConfig.weaponConfig_10.SearchRange;
            //震荡枪
            case WeaponType.ShockGun: return aIConfig.weaponConfig_11.SearchRange;
            //动能枪
            case WeaponType.PowerGun: return aIConfig.weaponConfig_12.SearchRange;
            //火箭筒
            case WeaponType.Bazooka: return aIConfig.weaponConfig_13.SearchRange;
            //破片雷
            case WeaponType.Grenade: return aIConfig.weaponConfig_14.SearchRange;
            //闪光弹
            case WeaponType.FlashBomb: return aIConfig.weaponConfig_15.SearchRange;
            //恢复枪
            case WeaponType.MediPack: return aIConfig.weaponConfig_16.SearchRange;
            //翻滚
            case WeaponType.Roll: return aIConfig.weaponConfig_17.SearchRange;
        }
        // A type not listed yields 0, so a range check with it passes only when the two positions
        // coincide exactly.
        return 0f;
    }
}
