/*
 * Builds the team screen. For each active league in TeamsList, Start creates a team grid from
 * TeamGridPrefab and a LeagueRow tab wired to it, then selects the first tab and may start the
 * team upgrade tutorial. Each tab's UIToggledObjects switches on that league's grid when the tab
 * is toggled. TeamRow calls OnItemBuyed to move a bought team between leagues and ShowUpgradePanel
 * to open the upgrade panel, and LeagueRow calls OnLeagueChanged when its tab is clicked.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TeamsTable : MonoBehaviour
{
    public UIGrid LeagueGrid;
    public LeagueRow leagueRowPrefab;
    public GameObject TeamUpgradePanel;
    public List<LeagueRow> leagues;
    public UILabel TeamWarn;
    public TeamRow TeamRowPrefab;

    public GameObject TeamGridPrefab;

    /// <summary>
    /// Holds the LeagueType of the shown tab as an int, not an index into leagues.
    /// </summary>
    public int activeLeague;
    void Start()
    {
        activeLeague = 0;
        foreach (var league in TeamsList.leagues)
        {
            if (league.isActive)
            {
                var teamGrid = Instantiate(TeamGridPrefab, transform);
                // Named from the league type, e.g. "OwnedTeams".
                teamGrid.name = league.type.ToString() + "Teams";
                LeagueRow row = NGUITools.AddChild(LeagueGrid.gameObject, leagueRowPrefab.gameObject).GetComponent<LeagueRow>();
                // TeamsGrid and clubController are set before SetData because SetData adds team
                // rows into this grid and reads clubController's prefab and leagues; the true
                // argument also finds an inactive grid.
                row.TeamsGrid = teamGrid.GetComponentInChildren<UIGrid>(true);
                row.clubController = this;
                row.SetData(league);

                UIToggledObjects toggle = row.gameObject.AddComponent<UIToggledObjects>();
                toggle.activate = new List<GameObject>();
                toggle.deactivate = new List<GameObject>();
                toggle.activate.Add(teamGrid);
                row.gameObject.SetActive(true);
                row.name = league.type.ToString();

                // Added after SetData, so the first row's SetData sees an empty list.
                leagues.Add(row);
                
            }
        }

        LeagueGrid.Reposition();
        // Needs at least one active league; leagues[0] is the first active league in TeamsList
        // order.
        OnLeagueChanged(leagues[0]);

        // The upgrade tutorial starts only when it is neither completed nor shown, no hourly gift,
        // fund or medal tutorial is current, and the saved update-tutorial flag is still false.
        if (!TextOnlyTutorial.instance.textesList.Find(x => x.name == "UpgradeTeamButtonTextTutorial").isCompleted && 
            TextOnlyTutorial.CurrenTextesTutorial.name != "HourlyGiftTextTutorial")
        {
            if (!TextOnlyTutorial.instance.textesList.Find(x => x.name == "UpgradeTeamButtonTextTutorial").showed && 
                TextOnlyTutorial.CurrenTextesTutorial.name != "HourlyGiftTextTutorial" && 
                TextOnlyTutorial.CurrenTextesTutorial.name != "FundTutorialText" && 
                TextOnlyTutorial.CurrenTextesTutorial.name != "MedalTutorialText" &&
                PublicManager.Instance.Parameters2.isUpdateTutorialDone.LocalValue== false)
            {
                // Depth 500 puts the tutorial panel above the team screen.
                TextOnlyTutorial.instance.backgroundPanel.parent.GetComponent<UIPanel>().depth = 500;
                StartCoroutine(TextOnlyTutorial.instance.startTextesTutorial("UpgradeTeamButtonTextTutorial", 0));
            }
        }
    }

    public void OnItemBuyed(TeamData teamData)
    {
        // The bought team is added to the first tab, then removed from each active tab whose type
        // is one of the team's categories.
        leagues[0].AddTeam(teamData);
        foreach (var league in teamData.category)
        {
            var row = leagues.Find(x => x.leagueData.isActive && x.leagueData.type == league);
            if(row!=null)
                row.RemoveTeam(teamData);
        }
    }

    public void OnLeagueChanged(LeagueRow league)
    {
        activeLeague = (int)league.leagueData.type;
        TeamWarn.gameObject.SetActive(false);
        // The warning shows only when the chosen league has no teams.
        if (league.teams.Count == 0)
            TeamWarn.gameObject.SetActive(true);
        league.ReDraw();
    }

    public void ShowUpgradePanel(TeamData teamData, TeamRow teamRow)
    {
        // The aim-upgrade tutorial starts 0.6 seconds later when the team upgrade tutorial is
        // completed, the update flag is false and the hourly gift tutorial is not current, or when
        // the hourly gift tutorial is current and completed; the flag is then set with no
        // callbacks.
        if ((TextOnlyTutorial.instance.textesList.Find(x => x.name == "UpgradeTeamButtonTextTutorial").isCompleted &&
             PublicManager.Instance.Parameters2.isUpdateTutorialDone.LocalValue == false &&
            TextOnlyTutorial.CurrenTextesTutorial.name != "HourlyGiftTextTutorial")
            || (TextOnlyTutorial.CurrenTextesTutorial.name == "HourlyGiftTextTutorial" &&
            TextOnlyTutorial.instance.textesList.Find(x => x.name == "HourlyGiftTextTutorial").isCompleted))
        {
            DOVirtual.DelayedCall(0.6f, () =>
            {
                TextOnlyTutorial.instance.backgroundPanel.parent.GetComponent<UIPanel>().depth = 500;
                StartCoroutine(TextOnlyTutorial.instance.startTextesTutorial("UpgradeAimButtonTextTutorial", 0));
                PublicManager.Instance.UpdateParameter(
                    PublicManager.Instance.Parameters2.isUpdateTutorialDone.SetUpdateValue(true,
                        ParameterOperationEnum.Replace), null, null);
            });
        }

        TeamUpgradePanel.gameObject.SetActive(true);
        TeamUpgradeController.Instance.showRowUpgradeOfSelectedTeam(teamData,teamRow);

        // Uses the same flag rule as TeamRow: plain for national teams, "_Home" for the rest.
        if (teamData.IsInLeague(LeagueType.National))
            TeamUpgradeController.Instance.teamFlagSprite.sprite2D = Resources.Load<Sprite>("Flags/" + teamData.TeamName);
        else
        {
            TeamUpgradeController.Instance.teamFlagSprite.sprite2D = Resources.Load<Sprite>("Flags/" + teamData.TeamName + "_Home");
        }
        TeamUpgradeController.Instance.teamName.text = Localization.Get(teamData.TeamName);
        // Fades and slides the panel in after its contents are filled.
        TeamUpgradePanel.GetComponent<TweenAlpha>().PlayForward();
        TeamUpgradePanel.GetComponent<TweenPosition>().PlayForward();
    }
}
