/// <summary>
/// Runs a whole skill in one frameUpdate, execute then complete. Only a Self-indicated skill does
/// anything: it is executed on the caster itself at hit index 0.
/// </summary>
public class InstantOrder : SkillOrder
{
	public InstantOrder(BattleData battleData, BattleEntity entity) : base(battleData, entity)
	{
	}

	public override void frameUpdate(float delta)
	{
		this.execute();
		this.complete();
	}

	public override void execute()
	{
		this.hit(0);
	}

	protected void hit(int hitIndex)
	{
		IndicateType indicate = this.skill.skillConfig.Indicate;
		if (indicate == IndicateType.Self)
		{
			SkillExecutor.ExecuteSkill(this.source, this.source, this.skill, hitIndex);
		}
	}

	public override void complete()
	{
		this.isComplete = true;
	}
}
