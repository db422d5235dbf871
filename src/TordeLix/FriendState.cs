namespace TordeLix
{
    /// <summary>
    /// A friendship's state as the server numbers it; GetFriendList asks for friends with the literal
    /// 1 (Accepted).
    /// </summary>
    public enum FriendState
    {
        Pending = 0,
        Accepted = 1,
        Rejected = 2,
        Blocked = 3
    }
}
