/// <summary>
/// Reasons the room plugin gives when it kicks a player out of a match (NetworkManager.OnKickOffOrder).
/// </summary>
public enum KickOffCode
{
    UnknownBuild,
    PlayerIdIsWrong,
    TrySyncPlayerFirst,
    ServerError,
    UserMatchRankTableFieldIdNotFound,
    AvatarIdIsWrong,
    SelectedTeamIdIsWrong,
    YourWrongBuild,
    UpgradeBuild,
    AnotherDeviceIsLogedIn,
    MaximumDailyLimitOver,
    EventFinished,
    EventNotStarted
}
