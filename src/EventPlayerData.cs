/// <summary>
/// The player's own values in one event, read from the server's event parameters.
/// </summary>
public class EventPlayerData
{
    public Parameter<int> Rank = new Parameter<int>(ParameterNameEnum.EV_RNK, false);
    public Parameter<int> WinCycle = new Parameter<int>(ParameterNameEnum.EV_WC, false);
    /// <summary>
    /// Matches played in the event, compared with the event's TodayMatchQuota.
    /// </summary>
    public Parameter<int> MatchCount = new Parameter<int>(ParameterNameEnum.EV_MC, false);
}
