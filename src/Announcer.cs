/// <summary>
/// The moment an announcer line is for; a random line with the tag is picked.
/// </summary>
public enum Announcer
{
    Normal,
    ScoringGoal,
    LosingGoal,
    LeaveGame,
    MissGoal,
    LosingTurn,
    Foul,
    StartGame,
    MatchWin,
    TimeWasting,
    MatchLose
}
