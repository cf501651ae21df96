/// <summary>
/// True when the AI has no weapon count left and is not on a knife, or when its WeaponComponent
/// reports a medipack.
/// </summary>
public class CON_NeedChangeWeapon : BTPrecondition
{
	public override bool IsTrue(BTWorkData wData)
	{
		AIEntityWorkingData thisData = wData.As<AIEntityWorkingData>();
		bool result = false;
		if (CON_NeedChangeWeapon.IsWeaponNoCount(thisData))
		{
			result = true;
		}
		else if (this.IsMediPack(thisData))
		{
			result = true;
		}
		return result;
	}

	private static bool IsWeaponNoCount(AIEntityWorkingData thisData)
	{
		// An empty weapon count forces a change only while IsKnife is false.
		return thisData.player.GetComponent<WeaponComponent>().GetWeaponCount() <= 0 && !thisData.player.GetComponent<WeaponComponent>().IsKnife();
	}

	private bool IsMediPack(AIEntityWorkingData thisData)
	{
		return thisData.player.GetComponent<WeaponComponent>().IsMediPack();
	}
}
