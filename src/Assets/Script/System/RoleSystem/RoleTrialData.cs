/// <summary>
/// Pairs a trial config with a battle type, and copies the config's ItemType into type when
/// constructed.
/// </summary>
public class RoleTrialData:IData
{
    public TrialConfig trialconfig;
    public int type;
    public BattleType battleType;
    public RoleTrialData(TrialConfig config,BattleType battleType)
    {
        this.trialconfig = config;
        this.type = trialconfig.ItemType;
        this.battleType = battleType;
    }
}
