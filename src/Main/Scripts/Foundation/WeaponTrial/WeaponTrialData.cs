/// <summary>
/// Carries the battle type that the weapon trial passes on to battle loading.
/// </summary>
public class WeaponTrialData : IData
{
    public BattleType battleType;
    public WeaponTrialData(BattleType battleType)
    {
        this.battleType = battleType;
    }
}
