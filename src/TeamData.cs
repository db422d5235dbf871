using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class LeagueData
{
    /// <summary>
    /// league type
    /// </summary>
    public LeagueType type;
    /// <summary>
    /// list of teams in that leage
    /// </summary>
    public List<TeamData> teams;
    /// <summary>
    /// is this league show in uiscreen
    /// </summary>
    public bool isActive = false;
}
public class TeamClass
{
    public float aim;
    public float time;
    public float force;
    public float dominance;
}

/// <summary>
/// alll of team caracteristics 
/// </summary>
[Serializable]
public class TeamData : GoodEconomy
{
    /// <summary>
    /// team Name 
    /// </summary>
    public string TeamName;
    /// <summary>
    /// team force
    /// </summary>
    public float force;
    /// <summary>
    /// team aim
    /// </summary>
    public float aim;
    /// <summary>
    /// team time
    /// </summary>
    public float time;
    /// <summary>
    /// team dominance
    /// </summary>
    public float dominance;
    /// <summary>
    /// team low color 
    /// </summary>
    public string lcolor;
    /// <summary>
    /// team high color
    /// </summary>
    public string hcolor;
    /// <summary>
    /// all of leage  team can play in  
    /// </summary>
    public List<LeagueType> category;
    /// <summary>
    /// team id in playerData
    /// </summary>
    public int id;

    /// <summary>
    /// is team opened by user
    /// </summary>
    [JsonIgnore]
    public bool IsOpen
    {
        // Recomputed on each read by searching the saved team list. JsonIgnore keeps it out of the
        // JSON copies made in TeamManager.
        get { return PublicManager.Instance.Parameters2.TeamsData.LocalValue.Find(x => x.Id == id) != null; }
    }

    [JsonIgnore]
    public bool selected
    {
        // Checks only the local selection. Use SelectdForSide for the away team's choice.
        get { return id == PublicManager.Instance.Parameters2.SelectedTeam.LocalValue; }
    }
    public bool SelectdForSide(Side playerSide)
    {
        return (playerSide == Side.MyTeam) ? (id == PublicManager.Instance.Parameters2.SelectedTeam.LocalValue) : (id == PublicManager.Instance.AwayData.SelectedTeamId);
    }
    /// <summary>
    /// check if team able to play in spesific leage
    /// </summary>
    /// <param name="leagueType">speccific leage</param>
    /// <returns>bool</returns>
    public bool IsInLeague(LeagueType leagueType)
    {
        // True if leagueType appears at least once, so duplicates do no harm. A null category
        // throws.
        return category.FindIndex(x => x == leagueType) != -1;
    }
}
