/*
 * Builds the behavior tree for AI warriors: a prioritized selector whose branches pair a
 * precondition with an action node. The branches run from game over and death through weapon
 * selection, waiting, healing, escape and box search, then three attack styles, and end with
 * patrol.
 */
using System.Collections.Generic;

public class AIEntityBehaviorTreeFactory {

    /// <summary>
    /// Per-career lookup table; GetBehaviorTree reads it and does not add to it, so each Warrior
    /// request builds a new tree.
    /// </summary>
    static private Dictionary<CareerType,BTAction> _bevTrees = new Dictionary<CareerType, BTAction>();    

    /// <summary>
    /// Returns the stored tree if one exists, a newly built warrior tree for Warrior, and null for
    /// any other career type with no entry.
    /// </summary>
    public static BTAction GetBehaviorTree(CareerType careerType){
        BTAction action;
        _bevTrees.TryGetValue(careerType, out action);
        if(action != null) return action;
        if (careerType == CareerType.Warrior) action = GetWarriorBehavior();
        return action;
    }

    private static BTAction GetWarriorBehavior()
    {
        // Children are added in priority order, and the final patrol branch is the only one with
        // no precondition set.
        BTPrioritizedSelector root = new BTPrioritizedSelector("根");

        root.AddChild(new BTActionSequence("游戏结束")
                .SetPrecondition(new CON_GameOver())
                .AddChild(new NOD_GameOver("游戏结束")));
        root.AddChild(new BTActionSequence("死亡")
                .SetPrecondition(new CON_Death())
                .AddChild(new NOD_Death("死亡动作")));
        root.AddChild(new BTActionSequence("升级选择武器")
                .SetPrecondition(new CON_HasSkillCount())
                .AddChild(new NOD_SelectWeapon("升级选择武器")));
        root.AddChild(new BTActionSequence("停留")
              .SetPrecondition(new CON_Wait())
              .AddChild(new NOD_Wait("停留")));
        // Heals only when a usable MediPack is held, hp is below max, skills can be cast, and the
        // bot is not attacking.
        root.AddChild(new BTActionSequence("治愈")
              .SetPrecondition(new  BTPreconditionAND()
                .AddChild(new CON_Weapon_Cure_CanUse())
                .AddChild(new BTPreconditionNOT()
                    .AddChild(new CON_IsAttacking())
                ))
              .AddChild(new NOD_Weapon_Cure("治愈动作")));
        // Escapes when battle is not forced, an enemy is near, and CON_HpEscape holds.
        root.AddChild(new BTActionSequence("逃跑")
              .SetPrecondition(new  BTPreconditionAND()
                .AddChild(new BTPreconditionNOT()
                    .AddChild(new CON_ForceBattle())
                )
                .AddChild(new CON_EnemyNearBy())
                .AddChild(new CON_HpEscape())
                )
              .AddChild(new NOD_Escape("逃跑")));

        // Box search either continues an attack that is a box chase, or starts when the bot has no
        // weapon, is not at escape health, and a box in the safe area is within the current
        // weapon's search range.
        root.AddChild(new BTActionSequence("寻找物资")
                .SetPrecondition(new BTPreconditionOR()
                    .AddChild(new BTPreconditionAND().AddChild(new CON_IsAttacking()).AddChild(new CON_IsChaseBox()))
                    .AddChild(new BTPreconditionAND()
                            .AddChild(new BTPreconditionNOT().AddChild(new CON_Has_Weapon()))
                            .AddChild(new BTPreconditionNOT().AddChild(new CON_HpEscape()))
                            .AddChild(new CON_BoxNearBy_CurrentWeapon())
                            )
                        )
                .AddChild(new NOD_CurrentWeapon_Chase_Box("寻找物资")));

        // Each attack branch has the same OR shape. It continues while isAttacking holds and
        // CurrentAttackWeapon matches the branch. It starts fresh when SearchCD allows, health
        // permits (not CON_HpEscape, or CON_ForceBattle), the weapon is usable, and an enemy is in
        // range. Only this bomb branch also requires not attacking when starting.
        root.AddChild(new BTActionSequence("炸弹")
                .SetPrecondition(new BTPreconditionOR()
                    .AddChild(new BTPreconditionAND().AddChild(new CON_IsAttacking()).AddChild(new CON_CurrentAttackWeapon_IsBomb()))
                    .AddChild(new BTPreconditionAND()
                            .AddChild(new BTPreconditionNOT().AddChild(new CON_IsAttacking()))
                            .AddChild(new CON_SearchCD())
                            .AddChild(new BTPreconditionOR()
                                .AddChild(new BTPreconditionNOT().AddChild(new CON_HpEscape()))
                                .AddChild(new CON_ForceBattle())
                            )
                            .AddChild(new CON_Bomb_CanUse())
                            .AddChild(new CON_EnemyNearBy_Bomb())
                            )
                        )
                .AddChild(new NOD_Bomb_Chase("炸弹追击")));

        // The fan gun branch comes before the current-weapon branch, so a usable fan gun with an
        // enemy in range is chosen over the equipped weapon.
        root.AddChild(new BTActionSequence("翻滚")
                .SetPrecondition(new BTPreconditionOR()
                    .AddChild(new BTPreconditionAND().AddChild(new CON_IsAttacking()).AddChild(new CON_CurrentAttackWeapon_IsFanGun()))
                    .AddChild(new BTPreconditionAND()
                            .AddChild(new CON_SearchCD())
                            .AddChild(new BTPreconditionOR()
                                .AddChild(new BTPreconditionNOT().AddChild(new CON_HpEscape()))
                                .AddChild(new CON_ForceBattle())
                            )
                            .AddChild(new CON_FanGun_CanUse())
                            .AddChild(new CON_EnemyNearBy_FanGun())
                            )
                        )
                .AddChild(new NOD_FanGun_Chase("翻滚追击")));

        // Last attack option, using whatever weapon is currently equipped and its own search
        // range.
        root.AddChild(new BTActionSequence("当前武器追击")
                .SetPrecondition(new BTPreconditionOR()
                    .AddChild(new BTPreconditionAND().AddChild(new CON_IsAttacking()).AddChild(new CON_CurrentAttackWeapon_IsCurrentWeapon()))
                    .AddChild(new BTPreconditionAND()
                            .AddChild(new CON_SearchCD())
                            .AddChild(new BTPreconditionOR()
                                .AddChild(new BTPreconditionNOT().AddChild(new CON_HpEscape()))
                                .AddChild(new CON_ForceBattle())
                            )
                            .AddChild(new CON_CurrentWeapon_CanUse())
                            .AddChild(new CON_EnemyNearBy_CurrentWeapon())
                            )
                        )
                .AddChild(new NOD_CurrentWeapon_Chase("当前武器追击")));

        root.AddChild(new BTActionSequence("巡逻")
                .AddChild(new NOD_Patrol("巡逻动作")));

        
        return root;
    }
}
