using System;
using System.Collections.Generic;

/// <summary>
/// Settings of an event beyond its dates and price: clubs, prizes, leaderboards, the daily match
/// quota and the layout of its club bar and fan table.
/// </summary>
public class EventExtra
{
    /// <summary>
    /// Players join through a club they pick; otherwise joining buys the first club.
    /// </summary>
    public bool haveClub;
    public List<LeaderBoardTable> awardsTable = new List<LeaderBoardTable>();
    public MergedLeaderboardIds mergedUserLeaderboardId = new MergedLeaderboardIds();
    public TeamLeaderboardPage teamLeaderboardsTpe;
    /// <summary>
    /// Matches allowed up to today, recomputed from MaximumDailyMatch and the dates.
    /// </summary>
    public int TodayMatchQuota;
    /// <summary>
    /// Matches added to the quota each day; 0 means no limit.
    /// </summary>
    public int MaximumDailyMatch;
    public List<UserRankCombo> UserRankCombo;
    /// <summary>
    /// Bonus by consecutive wins, indexed by the win cycle and clamped to the last entry.
    /// </summary>
    public List<float> WinStreakCombo;
    public BarSettings BarData = new BarSettings();
    public FanTableSettings FanData = new FanTableSettings();
    /// <summary>
    /// First and last day of the event; the quota counts whole days from StartDate.
    /// </summary>
    public DateTime StartDate;
    public DateTime EndDate;

    /// <summary>
    /// Ids of the user leaderboards each market merges into the event ranking.
    /// </summary>
    public class MergedLeaderboardIds
    {
        public int jammBartarId;
        public int leagueBartarId;
        public int leagueBartarMTNId;
        public int soccerChampionId;
    }

    /// <summary>
    /// Layout of the full club bar.
    /// </summary>
    public class BarSettings
    {
        public ArrangementType arrangementType;
        public bool showOther;
        /// <summary>
        /// Share of the bar kept for each club's marker, e.g. 0.05.
        /// </summary>
        public float teamIndoicatorSpace;
    }

    /// <summary>
    /// Layout of the fan club table.
    /// </summary>
    public class FanTableSettings
    {
        public int numColumn;
        public float xPadding;
        public float yPadding;
    }
}
