/*
 * Plain data holders for a tournament bracket: one row per match, with both players' avatar, level
 * and status and the winning side, grouped into quarter-final, semi-final and final rows with the
 * current stage and fee.
 */
using UnityEngine;

public class TournamentRowData
{
    public string MatchStatus;
    public Texture2D Player1Avatar;
    public string Player1Level;
    public string Player1Status;
    public Texture2D Player2Avatar;
    public string Player2Level;
    public string Player2Status;
    public Side winnerSide;
}




public class TournamentData
{
    public Tournamentstate state;
    public TournamentRowData[] quarter;
    public TournamentRowData[] semi;
    public TournamentRowData Final;
    public int fee;
}
