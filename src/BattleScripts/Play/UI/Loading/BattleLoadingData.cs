/// <summary>
/// Holds the battle-loading state. Setting progress raises PROGRESS_CHANGE only when the value
/// actually differs, so repeated equal writes notify nobody.
/// </summary>
public class BattleLoadingData:IData
{
	public const string PROGRESS_CHANGE = "progress-change";
	private float _progress = 0;
	public string txt;
    public float time=0;
	public BattleType battleType;
    public int trialEquipSkin;
    public int trialHeroSkin;
    public int trialHeroID;
    public int trialWeaponId;

    public float progress
	{
		get {
			return _progress;
		}
		set{
			if (_progress != value)
			{
				_progress = value;
                changeProperty(PROGRESS_CHANGE);
			}
		}
	}

}
