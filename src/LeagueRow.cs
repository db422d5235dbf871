/*
 * Builds one league's tab and the list of team rows under it. SetData chooses which teams to list,
 * AddTeam spawns a TeamRow from the owning TeamsTable's prefab into TeamsGrid and records it in
 * teams, and RemoveTeam reverses that. TeamsTable sets clubController and TeamsGrid before calling
 * SetData, because SetData uses both at once. ReDraw refreshes every row and lays out the grid,
 * and clicking the tab passes this row to clubController.OnLeagueChanged.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LeagueRow : MonoBehaviour
{
    public TeamsTable clubController;
    public UILabel label;

    public UISprite activeBack;
    public UISprite deActiveBack;

    public UIToggle toggle;

    public LeagueData leagueData;

    public UIGrid TeamsGrid;

    /// <summary>
    /// Rows currently listed in this league, kept in step with TeamsGrid's children by AddTeam and
    /// RemoveTeam.
    /// </summary>
    public List<TeamRow> teams;

    public void AddTeam(TeamData team)
    {
        TeamRow teamrow = NGUITools.AddChild(TeamsGrid.gameObject, clubController.TeamRowPrefab.gameObject)
            .GetComponent<TeamRow>();
        teamrow.SetData(team);
        // LeagueController is assigned after the row's SetData, so SetData cannot reach back to
        // this league.
        teamrow.LeagueController = this;
        teamrow.gameObject.SetActive(true);
        teams.Add(teamrow);
    }

    public void RemoveTeam(TeamData team)
    {
        // Matches by team id rather than by reference, so the TeamData passed in need not be the
        // object the row holds.
        TeamRow row=teams.Find(x => x.teamData.id == team.id);
        teams.Remove(row);
        TeamsGrid.RemoveChild(row.transform);
        NGUITools.Destroy(row.gameObject);
        ReDraw();
    }

    public void SetData(LeagueData league)
    {

        leagueData = league;

        // The owned league lists every team in the player's TeamsData, looked up by id; other
        // leagues skip teams the player owns, so an owned team is not listed twice.
        if (league.type == LeagueType.Owned)
        {
            toggle.startsActive = true;
            foreach (var team in PublicManager.Instance.Parameters2.TeamsData.LocalValue)
                AddTeam(TeamsList.GetTeamData(team.Value.id));

        }
        else
        {
            toggle.startsActive = false;
            foreach (var team in league.teams)
            {
                if (PublicManager.Instance.Parameters2.TeamsData.LocalValue.Find(x => x.Id == team.id) == null)
                    AddTeam(team);
            }
        }
        TeamsGrid.Reposition();
        // The key is the league type name plus "Teams", e.g. type Owned gives "OwnedTeams".
        label.text = Localization.Get("" + league.type.ToString() + "Teams");
        // TeamsTable adds this row to leagues only after SetData, so the first league sees an
        // empty list and keeps the prefab styling, while each later one swaps its label tween
        // colours and uses the other bar sprites.
        if (clubController.leagues.Count > 0)
        {
            TweenColor col = label.GetComponent<TweenColor>();
            Color temp = col.from;
            col.from = col.to;
            col.to = temp;
            activeBack.spriteName = "Teams_CategoryBar_Enable_Middle";
            deActiveBack.spriteName = "Teams_CategoryBar_Disable_side";
            deActiveBack.width = 200;
        }
    }


    public void OnClick()
    {
        clubController.OnLeagueChanged(this);
    }


    public void ReDraw()
    {
        foreach (var team in teams)
            team.Redraw();

        TeamsGrid.Reposition();

        // The grid is repositioned now, and the coroutine re-enables it once the frame has ended.
        StartCoroutine(RepositionGrid());
    }

    public IEnumerator RepositionGrid()
    {
        yield return new WaitForEndOfFrame();
        TeamsGrid.enabled = true;
    }
}
