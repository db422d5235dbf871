/*
 * On enable, hides the bracket behind a loader, fills seven rows from
 * PublicManager.Instance.CurrentTournament, and reveals the bracket and state label three seconds
 * later. If the tournament has not ended, it starts the next match three seconds after that.
 */
using UnityEngine;

public class tournamentController : MonoBehaviour
{
    public GameObject ChildsActivator;
    public GameObject Loader;
    public TournamentRow Quarter1;
    public TournamentRow Quarter2;
    public TournamentRow Quarter3;
    public TournamentRow Quarter4;
    public TournamentRow Semi1;
    public TournamentRow Semi2;
    public TournamentRow Final;
    public UILabel TornamentStat;
    void OnEnable()
    {
        ChildsActivator.SetActive(false);
        Loader.SetActive(true);
        SetData();
        // ActivePanel and startMatch are invoked by string name, so the match starts six seconds
        // after enable.
        Invoke("ActivePanel", 3);       
    }

    void ActivePanel()
    {
        Loader.SetActive(false);
        ChildsActivator.SetActive(true);
        // QuarterFinal, SemiFinal and Final (0 to 2) pass this check, while EndedWithSecond,
        // EndedWithFirst and EndLosing (3 to 5) show the bracket without starting a match.
        if (PublicManager.Instance.CurrentTournament.state <= Tournamentstate.Final)
            Invoke("startMatch", 3);
        TornamentStat.text = PublicManager.Instance.CurrentTournament.state.ToString();        
    }

    void startMatch()
    {
       PublicManager.Instance.StartMatch();
    }

    /// <summary>
    /// Assumes quarter holds at least four entries and semi at least two, because smaller arrays
    /// throw on indexing.
    /// </summary>
    public void SetData()
    {
        Quarter1.SetData(PublicManager.Instance.CurrentTournament.quarter[0]);
        Quarter2.SetData(PublicManager.Instance.CurrentTournament.quarter[1]);
        Quarter3.SetData(PublicManager.Instance.CurrentTournament.quarter[2]);
        Quarter4.SetData(PublicManager.Instance.CurrentTournament.quarter[3]);
        Semi1.SetData(PublicManager.Instance.CurrentTournament.semi[0]);
        Semi2.SetData(PublicManager.Instance.CurrentTournament.semi[1]);
        Final.SetData(PublicManager.Instance.CurrentTournament.Final);
    }
}
