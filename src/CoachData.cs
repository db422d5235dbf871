/// <summary>
/// A coach the player can hire; while hired he adds his bonuses to the players' force, aim and
/// time levels.
/// </summary>
public class CoachData : GoodEconomy
{
    public int id;
    /// <summary>
    /// Localization key of the coach's name.
    /// </summary>
    public string Name;
    public int PlayersForce;
    public int PlayersAim;
    public int PlayersTime;
}
