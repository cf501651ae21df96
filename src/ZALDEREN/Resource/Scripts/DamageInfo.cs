/// <summary>
/// Bundles one damage event: the amount, damage type, source, target and skill.
/// </summary>
public class DamageInfo
{
	public float value;

	public DamageType damageType;

	public BaseEntity source;

	public BaseEntity target;

	public SkillInfo skill;
}
