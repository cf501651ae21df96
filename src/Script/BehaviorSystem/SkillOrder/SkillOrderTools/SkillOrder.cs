/// <summary>
/// Base for the skill phase orders. The constructor caches the owning entity's components once, and
/// subclasses use them together with the public skill and weaponInfo, which must be set before the
/// order runs. Interrupt re-enables weapon cooldown updates when a weapon is set and restores
/// skillRate to 1. It also clears casting state and attack motion, then notifies the entity.
/// </summary>
public class SkillOrder : InterruptDurationAction
{
	protected BattleData battleData;

	protected BattleEntity source;

	protected HeroModelComponent modelComponent;

	protected MotionComponent motionComponent;

	protected MoveComponent moveComponent;

	protected RoleStatusComponent statusComponent;

	protected AttributeComponent attributeComponent;

	protected WeaponComponent weaponComponent;

	public WeaponInfo weaponInfo;

	public SkillInfo skill;

	public SkillOrder(BattleData battleData, BattleEntity entity)
	{
		this.battleData = battleData;
		this.source = entity;
		this.modelComponent = this.source.GetComponent<HeroModelComponent>();
		this.moveComponent = this.source.GetComponent<MoveComponent>();
		this.motionComponent = this.source.GetComponent<MotionComponent>();
		this.statusComponent = this.source.GetComponent<RoleStatusComponent>();
		this.attributeComponent = this.source.GetComponent<AttributeComponent>();
		this.weaponComponent = this.source.GetComponent<WeaponComponent>();
	}

	public override void Interrupt()
	{
		base.Interrupt();
		if (this.weaponInfo != null)
		{
			this.weaponInfo.isUpdateCd = true;
		}
		this.moveComponent.skillRate = 1f;
		// Spasticity is set to 0 rather than decremented, so counts added by overlapping orders
		// are cleared too.
		this.statusComponent.spasticity = 0;
		this.statusComponent.isCasting = false;
		this.statusComponent.attackMotion = MotionState.None;
		this.source.InterruptSkill(this.skill);
	}
}
