/*
 * Builds teammate behavior trees. For Warrior this is a prioritized selector of game over, death
 * handled by NOD_Mate_Death with a timed revive, wait, and a patrol branch guarded by
 * BTPreconditionNone.
 */
using System.Collections.Generic;

public class MateEntityBehaviorTreeFactory {

    static private Dictionary<CareerType, BTAction> _bevTrees = new Dictionary<CareerType, BTAction>();    

    public static BTAction GetBehaviorTree(CareerType careerType) {
        BTAction action;
        _bevTrees.TryGetValue(careerType, out action);
        if (action != null) return action;
        // Only Warrior produces a tree; any other career type returns null unless the table
        // already holds one, and this method never adds to it.
        if (careerType == CareerType.Warrior) action = GetWarriorBehavior();      
        return action;
    }

    private static BTAction GetWarriorBehavior()
    {
        BTPrioritizedSelector root = new BTPrioritizedSelector("根");

        root.AddChild(new BTActionSequence("游戏结束")
                .SetPrecondition(new CON_GameOver())
                .AddChild(new NOD_GameOver("游戏结束")));
        root.AddChild(new BTActionSequence("死亡")
                .SetPrecondition(new CON_Death())
                .AddChild(new NOD_Mate_Death("死亡动作")));
        root.AddChild(new BTActionSequence("停留")
              .SetPrecondition(new CON_Wait())
              .AddChild(new NOD_Wait("停留")));
        root.AddChild(new BTActionSequence("巡逻")
                .SetPrecondition(new BTPreconditionNone())
                .AddChild(new NOD_Patrol("巡逻动作动作")));
        return root;
    }
}
