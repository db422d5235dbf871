/*
 * Builds each match's team stats and pushes them onto the two Team controllers. Init first loads
 * the shared team list, then fills both teams. For each team, a team template is copied, then aim,
 * force and time levels are computed. For the local team, a level is the upgrade level plus a
 * minimum plus a coach bonus; for the opponent, the levels come from the away data. Force and time
 * levels are turned into values through fixed tables, and the results are applied to the pucks.
 * The instance is found lazily in the scene.
 */
using System.Collections.Generic;

using Newtonsoft.Json;
using RTLTMPro;
using Sirenix.OdinInspector;
using UnityEngine;

public class TeamManager : MonoBehaviour
{
    /// <summary>
    /// Selected Team Name
    /// </summary>
    public string SelectedTeamName;
    /// <summary>
    /// list of teams data
    /// </summary>
    public List<TeamData> TeamsData;
    /// <summary>
    /// instance of teamManager
    /// </summary>
    static TeamManager instance;
    /// <summary>
    /// Home team controller
    /// </summary>
    public Team HomeTeam;
    /// <summary>
    /// Away team controller
    /// </summary>
    public Team AwayTeam;
    /// <summary>
    /// team scores panel
    /// </summary>
    public TeamsTable TeamDrawer;
    /// <summary>
    /// instance of teammanager class
    /// </summary>
    public static TeamManager Instance
    {
        // Searches the scene only while no instance is cached. If no TeamManager exists it returns
        // null, and the next access searches again.
        get
        {
            if (instance == null) instance = FindObjectOfType<TeamManager>();
            return instance;
        }
    }
    /// <summary>
    /// load data prepare controllers ,draw scores
    /// </summary>
    public void Init()
    {
        // The team list must be loaded before the match teams are filled.
        LoadData();
        SetMatchTeamsData();
    }
    /// <summary>
    /// draw team scores panel 
    /// </summary>
    public void Redraw()
    {


    }
    /// <summary>
    /// set scores of team players
    /// </summary>
    public void SetMatchTeamsData()
    {

        // In a non-random match the local player's stats go to whichever Team matches their side,
        // and the opponent's stats go to the other. In a random match both teams get the local
        // player's stats.
        if (PublicManager.Instance.matchType != MatchType.Random)
        {
            if (PublicManager.Instance.MySide == Side.MyTeam)
            {
                SetByHomeData(HomeTeam);
                SetByAwayData(AwayTeam);
            }
            else
            {
                SetByHomeData(AwayTeam);
                SetByAwayData(HomeTeam);

            }
        }
        else
        {
            SetByHomeData(HomeTeam);
            SetByHomeData(AwayTeam);
        }

    }

    static System.Predicate<CoachData> coachPredicate;
    /// <summary>
    /// set random jeam scores
    /// </summary>
    /// <param name="team">team</param>
    public void SetByHomeData(Team team)
    {

        // These stay zero when no coach matches the saved coach id, so the levels then carry no
        // coach bonus.
        int forceCoach = 0;
        int aimCoach = 0;
        int timeCoach = 0;


        // Serializing and then deserializing makes a separate copy. Changing this team's aim,
        // force or time therefore leaves the template held by TeamsList untouched.
        team.Data =
            JsonConvert.DeserializeObject<TeamData>(
                JsonConvert.SerializeObject(TeamsList.GetTeamData(PublicManager.Instance.Parameters2.SelectedTeam
                    .LocalValue)));

        PlayerTeamData td =
            PublicManager.Instance.GetPlayerTeamData(PublicManager.Instance.Parameters2.SelectedTeam.LocalValue);
        CoachData tmpCoach = PublicManager.Instance.CoachesData.Find(x =>
            x.id == PublicManager.Instance.Parameters2.CoachId.LocalValue);

        if (tmpCoach != null)
        {
            forceCoach = tmpCoach.PlayersForce;
            aimCoach = tmpCoach.PlayersAim;
            timeCoach = tmpCoach.PlayersTime;
        }


        // For example, upgrade level 2, minimum 1 and coach bonus 1 give force level 4, which the
        // table turns into 1.22.
        team.aimLevel = td.aimLevel + td.aimMin + aimCoach;
        team.forceLevel = td.forceLevel + td.forceMin + forceCoach;
        team.timeLevel = td.timeLevel + td.timeMin + timeCoach;

        // Aim is stored as the raw level, while force and time are looked up in the tables below.
        team.Data.aim = team.aimLevel;
        team.Data.force = getUpgradeValueOfForce(team.forceLevel);
        team.Data.time = getUpgradeValueOfTime(team.timeLevel);
        // Must run after Data is filled, because it copies Data.force into each puck's mass.
        team.SetTeamPucksData();

    }
    /// <summary>
    /// set online team scores
    /// </summary>
    /// <param name="team">parameter of team to set</param>
    public void SetByAwayData(Team team)
    {

        // Copies the opponent's team template. Its levels are taken as given, with no minimum or
        // coach bonus added.
        team.Data = JsonConvert.DeserializeObject<TeamData>(JsonConvert.SerializeObject(TeamsList.GetTeamData(PublicManager.Instance.AwayData.SelectedTeamId)));
        team.aimLevel = PublicManager.Instance.AwayData.AimLevel;
        team.forceLevel = PublicManager.Instance.AwayData.ForceLevel;
        team.timeLevel = PublicManager.Instance.AwayData.TimeLevel;

        team.Data.aim = PublicManager.Instance.AwayData.AimLevel;
        team.Data.force = getUpgradeValueOfForce(team.forceLevel);
        team.Data.time = getUpgradeValueOfTime(team.timeLevel);
        team.SetTeamPucksData();

    }

    /// <summary>
    /// value of team time by level
    /// </summary>
    /// <param name="timeLevel">the team time level</param>
    /// <returns>
    /// a float value based on users upgrade level
    /// </returns>
    public static float getUpgradeValueOfTime(int timeLevel)
    {
        // Levels outside 0 to 12 match no case and return 0.
        float time = 0;
        switch (timeLevel)
        {
            case 0:
                {
                    // The time grows by 0.88 per level up to 24.04 at level 8, then by 1 per level
                    // up to 28 at level 12.
                    time = 17;
                    break;
                }
            case 1:
                {
                    time = 17.88f;
                    break;

                }
            case 2:
                {
                    time = 18.76f;
                    break;
                }

            case 3:
                {
                    time = 19.64f;
                    break;
                }
            case 4:
                {
                    time = 20.52f;
                    break;
                }
            case 5:
                {
                    time = 21.4f;
                    break;
                }
            case 6:
                {
                    time = 22.28f;
                    break;
                }
            case 7:
                {
                    time = 23.16f;
                    break;
                }
            case 8:
                {
                    time = 24.04f;
                    break;
                }
            case 9:
                {
                    time = 25;
                    break;
                }
            case 10:
                {
                    time = 26;
                    break;
                }
            case 11:
                {
                    time = 27;
                    break;
                }
            case 12:
                {
                    time = 28;
                    break;
                }
        }
        return (time);
    }
    /// <summary>
    /// value of team force by level
    /// </summary>
    /// <param name="forceLevel">the team force level</param>
    /// <returns>a float value based on users upgrade level</returns>
    public static float getUpgradeValueOfForce(int forceLevel)
    {
        // Any level outside 0 to 12 returns 0.
        float force = 0;
        switch (forceLevel)
        {
            case 0:
                {
                    // The force grows by 0.055 per level up to 1.44 at level 8, then by roughly
                    // 0.06 per level up to 1.7 at level 12.
                    force = 1f;
                    break;
                }
            case 1:
                {
                    force = 1.055f;
                    break;
                }
            case 2:
                {
                    force = 1.11f;
                    break;
                }
            case 3:
                {
                    force = 1.165f;
                    break;
                }
            case 4:
                {
                    force = 1.22f;
                    break;
                }
            case 5:
                {
                    force = 1.275f;
                    break;
                }
            case 6:
                {
                    force = 1.33f;
                    break;
                }
            case 7:
                {
                    force = 1.385f;
                    break;
                }
            case 8:
                {
                    force = 1.44f;
                    break;
                }
            case 9:
                {
                    force = 1.5f;
                    break;
                }
            case 10:
                {
                    force = 1.57f;
                    break;
                }
            case 11:
                {
                    force = 1.63f;
                    break;
                }
            case 12:
                {
                    force = 1.7f;
                    break;
                }
        }
        return (force);
    }
    public static float getUpgradeValueOfAim(int aimLevel)
    {
        // Any level outside 0 to 12 returns 0.
        float aim = 0;
        switch (aimLevel)
        {
            case 0:
                {
                    // The aim grows by 0.087 per level up to 1.406 at level 8, then to 1.5 at
                    // level 9 and by 0.11 per level up to 1.83 at level 12.
                    aim = .71f;
                    break;
                }
            case 1:
                {
                    aim = .797f;
                    break;
                }
            case 2:
                {
                    aim = .884f;
                    break;
                }
            case 3:
                {
                    aim = .971f;
                    break;
                }
            case 4:
                {
                    aim = 1.058f;
                    break;
                }
            case 5:
                {
                    aim = 1.145f;
                    break;
                }
            case 6:
                {
                    aim = 1.232f;
                    break;
                }
            case 7:
                {
                    aim = 1.319f;
                    break;
                }
            case 8:
                {
                    aim = 1.406f;
                    break;
                }
            case 9:
                {
                    aim = 1.5f;
                    break;
                }
            case 10:
                {
                    aim = 1.61f;
                    break;
                }
            case 11:
                {
                    aim = 1.72f;
                    break;
                }
            case 12:
                {
                    aim = 1.83f;
                    break;
                }
        }
        return (aim);
    }
    /// <summary>
    /// reset all team scores
    /// </summary>
    [Button]
    public void ResetTeamData()
    {
        // Only clears this component's reference; LoadData restores it from TeamsList.
        TeamsData = null;
    }
    /// <summary>
    /// load users teams data
    /// </summary>
    [Button]
    public void LoadData()
    {
        // Initializes the shared list only once; later calls reuse whatever TeamsList already
        // holds.
        if (TeamsList.Teams == null)
        {
            TeamsList.Intialize();
        }
        // Both names now refer to the same list object, so edits made in the inspector change
        // TeamsList.Teams directly.
        TeamsData = TeamsList.Teams;

    }

    [Button]
    public void SaveData()
    {
        // Puts this component's list back into TeamsList before saving, so a list replaced or
        // cleared here is what gets saved.
        TeamsList.Teams = TeamsData;
        TeamsList.SaveTeamList();
        Debug.Log("save datat");
    }




}
