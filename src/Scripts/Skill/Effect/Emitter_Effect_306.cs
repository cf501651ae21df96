/*
 * Drops an area bullet at a random point around the skill's target point and holds it there for
 * config Time. Skill and buff triggers both do this without a ValidTarget check. Its attack is the
 * source's raw attackValue. After the effect buffs and ATTACK_BEFORE buffs are applied, a
 * ProjectileType with bit 2 set also registers the bullet as a warning. The warning is a sector
 * whose range and angle come from the search rule of the bullet's Attack buff.
 */
using UnityEngine;
namespace Skill.Effect
{
    public class Emitter_Effect_306 : BaseEffect
    {

        public override void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {
            ExecuteToTarget(source, target, skill, effect);

        }

        public override void ExecuteBuff(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {
            ExecuteToTarget(source, target, skill, effect);
        }

        private void ExecuteToTarget(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
        {
            AttributeComponent attributeComponent = source.GetComponent<AttributeComponent>();
            BulletComponent bulletComponent = source.GetComponent<BulletComponent>();
            MoveComponent moveComponent = source.GetComponent<MoveComponent>();
            BuffComponent buffComponent = source.GetComponent<BuffComponent>();
            HeroModelComponent heroModelComponent = source.GetComponent<HeroModelComponent>();
            BulletEntity bulletEntity = new BulletEntity(source, skill, effect);
            bulletEntity.lifeTime = bulletEntity.config.Time;
            AttributeComponent newAttributeComponent = bulletEntity.GetComponent<AttributeComponent>();
            newAttributeComponent.attack.roleValue = attributeComponent.attackValue;
            MoveComponent newMoveComponent = bulletEntity.GetComponent<MoveComponent>();
            //适合循环光环类技能
            newMoveComponent.forward = moveComponent.forward;

            //堕神，随机点
            WeaponComponent weaponComponent = source.GetComponent<WeaponComponent>();
            SearchConfig search = skill.GetSearchConfigById(skill.skillConfig.SearchRule);
            // The spawn point lies between 0 and a maximum distance from the target point. That
            // maximum is the search rule's range for this level, adjusted by GetSKillRange; for
            // example, a range of 6 adjusted to 7 allows up to 7 units.
            newMoveComponent.pos = Utils.GetRandomPointInRange(skill.targetPoint, 0, attributeComponent.GetSKillRange(weaponComponent.CurrentWeapon.itemInfo.config.WeaponType, search.GetRange(skill.level)));
            newMoveComponent.commit();
            bulletEntity.commit();

            bulletComponent.addBullet(bulletEntity);
            bulletComponent.commit();

            KeepPosAction moveAction = bulletEntity.GetAction<KeepPosAction>();
            moveAction.isComplete = false;
            moveAction.duration = bulletEntity.config.Time;
            bulletEntity.AddAction(moveAction);
            GetBuffByEffect(source, bulletEntity, skill, effect);
            for (int i = 0; i < buffComponent.buffs.Count; i++)
            {
                BuffInfo buff = buffComponent.buffs[i];
                if (buff.config.Occasion == ExecuteTime.ATTACK_BEFORE)
                {

                    SkillExecutor.ExecuteBuff(source, bulletEntity, buff);
                }
            }


            // This is a bit test: ProjectileType 2 or 3 shows the warning sector, while 1 does
            // not.
            if ((bulletEntity.config.ProjectileType & 2) > 0)
            {
                WarnComponent warnComponent = source.GetComponent<WarnComponent>();
                // This lookup expects an Attack buff for this skill to be on the bullet, because
                // its config supplies the search rule. It runs after GetBuffByEffect and the
                // ATTACK_BEFORE loop, so buffs those add can be found.
                BuffInfo buffInfo = bulletEntity.GetComponent<BuffComponent>().GetBuffBySkillAndType(skill, BuffEffectType.Attack);

                FrontSectorInfo indicateInfo = new FrontSectorInfo();
                var searchConfig = buffInfo.skill.GetSearchConfigById(buffInfo.config.SearchRule);
                // The sector is centred on the bullet's random position and faces along the
                // caster's direction.
                indicateInfo.SetData(newMoveComponent.pos, searchConfig.GetRange(skill.level), moveComponent.forward, searchConfig.GetAngle(skill.level));
                bulletEntity.indicateInfo = indicateInfo;
                warnComponent.addCastNoProperty(bulletEntity);
                warnComponent.commit();
            }

        }
    }
}
