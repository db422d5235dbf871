namespace TordeLix
{
    /// <summary>
    /// Older names of the event club settings, kept so both spellings read the same value.
    /// </summary>
    public static class EventClub
    {
        /// <summary>
        /// Club leaderboard layouts under their old name; they are TeamLeaderboardPage values, the
        /// type of EventExtra.teamLeaderboardsTpe.
        /// </summary>
        public static class TeamLeaderBoardType
        {
            /// <summary>
            /// Bars scaled to the highest score within the short (side by side) layout.
            /// </summary>
            public const TeamLeaderboardPage MaxRatio = TeamLeaderboardPage.HOR;
        }
    }
}
