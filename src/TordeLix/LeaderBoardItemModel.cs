/*
 * Leaderboard pages for users, clubs and a merged view, each with the caller's rank and points
 * plus rows. The merged page has no [Serializable], which Unity's serializer needs.
 */
using System.Collections.Generic;

namespace TordeLix
{
    [System.Serializable]
    public class LeaderBoardItemUserModel
    {
        public int MyRank;
        public int MyPoint;
        public List<LeaderBoardUserRank> LeaderBoard;
    }
    [System.Serializable]
    public class LeaderBoardItemClubModel
    {
        public int MyRank;
        public int MyPoint;
        public List<LeaderBoardClubRank> LeaderBoard;
    }
    public class MergedLeaderBoardItemModel
    {
        public int MyRank;
        public int MyPoint;
        public List<MergedLeaderBoardRank> LeaderBoardPoints;
    }
}
