/// <summary>
/// Shared data whose StartUpdateTime flags start-update-time, which FlightBoxMediator reacts to
/// after a commit.
/// </summary>
public class FlightBoxData : IData
{
    public const string START_UPDATE_TIME = "start-update-time";

    public void StartUpdateTime()
    {
        changeProperty(START_UPDATE_TIME);
    }
}
