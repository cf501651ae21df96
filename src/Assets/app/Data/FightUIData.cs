/// <summary>
/// Holds the event names used by the battle result UI and wraps each one in a method that passes it
/// to changeProperty, so handlers registered under the same name through regist are reached. For
/// example, BossRusultMediator registers for START_RESULT_ACTION, which BattleResultPlunderMediator
/// raises through StartResultAction just before commit.
/// </summary>
public class FightUIData : IData
{
    public const string CHANGE_STAR = "change-star";
    public const string START_RESULT_ACTION = "start-result-action";
    public const string CHANGE_BOX_EXP = "change-box-exp";
    public const string SHOW_BTN = "show-btn";

    public const string ADD_STAR = "add-star";
    public const string REMOVE_STAR = "remove-star";

    public const string ADD_DAN = "add-dan";
    public const string REMOVE_DAN = "remove-dan";
    public const string SHOW_UP_DAN_PANLE = "show-Up-Dan";
    
    public void StartResultAction()
    {
        changeProperty(START_RESULT_ACTION);
    }
    public void changeStar()
    {
        changeProperty(CHANGE_STAR);
    }
    public void changeBoxExp()
    {
        changeProperty(CHANGE_BOX_EXP);
    }
    public void addStar()
    {
        changeProperty(ADD_STAR);
    }
    public void removeStar()
    {
        changeProperty(REMOVE_STAR);
    }
    
    public void addDan()
    {
        changeProperty(ADD_DAN);
    }
    public void removeDan()
    {
        changeProperty(REMOVE_DAN);
    }
    public void ShowUpDanPanle()
    {
        changeProperty(SHOW_UP_DAN_PANLE);
    }
}
