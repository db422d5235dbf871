/// <summary>
/// A leaderboard of an event parameter; Id is the board asked for on the server.
/// </summary>
public class EventLeaderboardClass
{
    public int Id;
}
