/*
 * Leaderboard descriptor plus row shapes for users, clubs and a merged view; the merged row also
 * carries its leaderboard id and project.
 */
namespace TordeLix
{
    [System.Serializable]
    public class LeaderBoardModel
    {
        public int Id;
        public string Description;
        public string Title;
    }

    [System.Serializable]
    public class LeaderBoardUserRank
    {
        public int RN;
        public string UserId;
        public int Point;
        public string Nickname;
        public string Avatar;
    }
    /// <summary>
    /// Unlike the user row it has no [Serializable], so Unity's serializer skips it while
    /// Newtonsoft can still read it.
    /// </summary>
    public class LeaderBoardClubRank
    {
        public int RN;
        public int ClubId;
        public int Point;
        public string Title;
        public string ThumbImage;
    }
    public class MergedLeaderBoardRank
    {
        public int Rank;
        public string UserId;
        public int Point;
        public string Nickname;
        public string Avatar;
        public int LeaderBoardId;
        public string Project;
    }
}
