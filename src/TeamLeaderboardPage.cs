/// <summary>
/// Layout of an event's club leaderboard: HOR puts the club bars side by side (shorter bars),
/// VER stacks them (longer bars).
/// </summary>
public enum TeamLeaderboardPage
{
    HOR,
    VER
}
