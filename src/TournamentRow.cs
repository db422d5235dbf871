/*
 * Binds one bracket row's data to its NGUI labels and avatar textures. The row's own state field
 * says which stage the row belongs to.
 */
using UnityEngine;

public class TournamentRow : MonoBehaviour
{
    public tournamentController controller;
    public UILabel MatchStatus;
    public UILabel Player1Level;
    public UITexture Player1Avatar;
    public UILabel Player1Status;
    public UILabel Player2Level;
    public UITexture Player2Avatar;
    public UILabel Player2Status;
    public Tournamentstate state;

    void Start()
    {
     
    }

    /// <summary>
    /// Rows for a stage the current tournament has not reached yet return early and keep whatever
    /// their labels already show. Quarter-final rows are always filled.
    /// </summary>
    public void SetData(TournamentRowData data)
    {
        switch (state)
        {
            case Tournamentstate.QuarterFinal:

                break;
            case Tournamentstate.SemiFinal:
                // This relies on the enum's numeric order. Any tournament state below SemiFinal is
                // treated as not yet reached.
                if (PublicManager.Instance.CurrentTournament.state < Tournamentstate.SemiFinal)
                {
                    return;
                }
                break;
            case Tournamentstate.Final:
                if (PublicManager.Instance.CurrentTournament.state < Tournamentstate.Final)
                {
                    return;
                }
                break;
            default:
                break;
        }

        MatchStatus.text = data.MatchStatus;
        Player1Status.text = data.Player1Status;
        Player1Level.text = data.Player1Level;
        Player1Avatar.mainTexture = data.Player1Avatar;
        Player2Status.text = data.Player2Status;
        Player2Level.text = data.Player2Level;
        Player2Avatar.mainTexture = data.Player2Avatar;
    }
}
