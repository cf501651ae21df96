/*
 * Turns a skill's configured action list into actions on the caster. Actions and ActionValues are
 * read in pairs by index. Each recognised type builds one action from its first value; the action
 * lasts the skill's CastTime and is added to the source. Unrecognised types are skipped.
 */
using System.Collections.Generic;

public class SkillAction
{
	public static void CreateActions(SkillInfo skill, BattleEntity source)
	{
		int count = skill.skillConfig.Actions.Count;
		for (int i = 0; i < count; i++)
		{
			ActionType action = skill.skillConfig.Actions[i];
			// ActionValues needs an entry for each action, and each recognised action needs at
			// least one value, or the indexing throws.
			List<float> parms = skill.skillConfig.ActionValues[i];
			switch (action)
			{
			case ActionType.HeroModolRotationAction:
			{
				HeroModelRotationAction heroModelRotationAction = new HeroModelRotationAction(source, parms[0], ModolRotaType.y);
				heroModelRotationAction.duration = skill.skillConfig.CastTime;
				source.AddAction(heroModelRotationAction);
				continue;
			}
			case ActionType.HeroJumpAction:
			{
				HeroJumpAction heroJumpAction = new HeroJumpAction(source, parms[0]);
				heroJumpAction.duration = skill.skillConfig.CastTime;
				source.AddAction(heroJumpAction);
				continue;
			}
			case ActionType.HeroCompelMoveAction:
			{
				MoveComponent component = source.GetComponent<MoveComponent>();
				// Pushes along the caster's current facing. This variant can be interrupted, while
				// HeroCompelMoveActionNotInterrupt builds the same action with canInterrupt false.
				HitBackMoveAction hitBackMoveAction = new HitBackMoveAction(source, skill, component.forward.normalized, parms[0]);
				hitBackMoveAction.canInterrupt = true;
				hitBackMoveAction.duration = skill.skillConfig.CastTime;
				source.AddAction(hitBackMoveAction);
				continue;
			}
			case ActionType.HeroModolRollAction:
			{
				// Builds the same rotation action as HeroModolRotationAction, but about the x axis
				// instead of y.
				HeroModelRotationAction heroModelRotationAction2 = new HeroModelRotationAction(source, parms[0], ModolRotaType.x);
				heroModelRotationAction2.duration = skill.skillConfig.CastTime;
				source.AddAction(heroModelRotationAction2);
				continue;
			}
			case ActionType.HeroCompelMoveActionNotInterrupt:
			{
				MoveComponent component2 = source.GetComponent<MoveComponent>();
				HitBackMoveAction hitBackMoveAction2 = new HitBackMoveAction(source, skill, component2.forward.normalized, parms[0]);
				hitBackMoveAction2.canInterrupt = false;
				hitBackMoveAction2.duration = skill.skillConfig.CastTime;
				source.AddAction(hitBackMoveAction2);
				continue;
			}
			default:
				continue;
			}
		}
	}
}
