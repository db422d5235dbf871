/*
 * Holds a fixed catalogue of teams as process-wide static state and answers lookups and random
 * picks over it. The catalogue is parsed from JSON embedded in the code into Teams, and a
 * per-league view is then derived from it: for every LeagueType value there is one LeagueData
 * holding the teams whose category names that league, with Coin teams ahead of the rest and each
 * group ordered by price, plus an active flag. The team lookups, the random league opponent and
 * the save routine all read Teams, so the initialisation routine must run first; calling it again
 * rebuilds both lists from the same JSON. The random bot club is different: it never touches Teams
 * and draws instead from the current event held by PublicManager, returning 0 when no event is
 * selected.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;



/// <summary>
/// Static, so Teams and leagues are shared by every caller in the process. Whatever reads one of
/// them sees the lists made by the latest call to Intialize. A list obtained before a later
/// Intialize call keeps pointing at the old data, because that call assigns new lists and does not
/// refill the existing ones.
/// </summary>
public static class TeamsList
{


    /// <summary>
    /// Every team parsed from the embedded JSON, kept in the order the array gives them, which is
    /// not id order: the list starts with id 11, and ids 0 and 37 sit near the end. It is null
    /// until Intialize runs, and the methods below dereference it without a check, so calling them
    /// earlier throws a NullReferenceException.
    /// </summary>
    public static List<TeamData> Teams;
    /// <summary>
    /// One entry per LeagueType member, filled by Intialize. Each entry's teams list is built with
    /// FindAll over Teams when Intialize runs. It is not refreshed afterwards, so a team added to
    /// or removed from Teams later does not appear in or leave any league's list until Intialize
    /// runs again.
    /// </summary>
    public static List<LeagueData> leagues;


    /// <summary>
    /// Answers membership by finding the team by id and then asking that team, so the league rule
    /// lives in TeamData.IsInLeague and not here. The id must belong to a team in Teams.
    /// </summary>
    public static bool IsInLeague(LeagueType league, int teamId)
    {
        // For an unknown id, List.Find yields default(TeamData). If TeamData is a class, that is
        // null, and the IsInLeague call on it throws a NullReferenceException. Callers that cannot
        // be sure the id exists can first check GetTeamData's result for null.
        return Teams.Find(x => x.id == teamId).IsInLeague(league);
    }
    /// <summary>
    /// Returns the Id of a random opponent club for a match in the currently selected event. There
    /// are three outcomes: 0 when no event is selected, the event's MyClubId when no candidate club
    /// is left after filtering, and otherwise the Id of a club picked uniformly from the
    /// candidates. The useC2 argument decides whether the match's own extra.UseC2 flag is
    /// consulted. When it is not, the player's club is always excluded.
    /// </summary>
    public static int GetBotClubId(int matchId, bool useC2)
    {

        // A value of -1 marks that no event is selected. The whole event block is then skipped and
        // the method returns 0. Any other value is used as a position in the events list.
        if (PublicManager.Instance.VersionDataEventIndex != -1)
        {
            // The index goes straight into the events list with no bounds check, so it must be a
            // valid position there. An index past the end throws ArgumentOutOfRangeException.
            EventResponseBase soccerEvent = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex];
            // When no match has this id, Find yields the default value. match is read only inside
            // the useC2 filter, so with useC2 false the matchId has no effect on the result.
            EventMatchClass match = soccerEvent.fullInfo.Matchs.Find(x => x.Id == matchId);
            // Assigned by exactly one of the two branches below. FindAll always returns a list,
            // possibly an empty one.
            List<EventClubClass> clubs = null;
            // With useC2 set, the match has the final say. If its extra.UseC2 is true, the
            // player's club is excluded just as in the else branch. If it is false, every
            // non-sponsor club stays eligible, the player's own included.
            if (useC2)
            {
                // Sponsor clubs are dropped in every case. Example: clubs 5 (Sponsor), 7
                // (MyClubId), 9 and 11. With match.extra.UseC2 true, the candidates are {9, 11}.
                // With it false, they are {7, 9, 11}, so the player's own club can come back as
                // the opponent. Because && short-circuits, match.extra is read only for clubs that
                // are not sponsors.
                clubs = soccerEvent.fullInfo.Clubs.FindAll(x => x.ClubTypeId != (int)ClubType.Sponsor && ((match.extra.UseC2 && x.Id!= soccerEvent.MyClubId) || !match.extra.UseC2));
            }
            else
            {
                // Without useC2 the match is not consulted at all: every club except sponsors and
                // the player's own is a candidate. For the same example clubs 5 (Sponsor), 7
                // (MyClubId), 9 and 11, the candidates are {9, 11}.
                clubs = soccerEvent.fullInfo.Clubs.FindAll(x => x.ClubTypeId != (int)ClubType.Sponsor && x.Id != soccerEvent.MyClubId);
            }
            // FindAll returns an empty list rather than null when nothing matches, so this guard
            // fires on Count < 1. It must come before Next: on an empty list, Next(0, 0) would
            // give 0, and clubs[0] would then throw.
            if(clubs == null || clubs.Count<1)
            {
                // Fallback when filtering leaves nothing, for example an event whose only clubs
                // are sponsors plus the player's own club. The result is still a club of this
                // event, the player's own, and not the 0 used when no event is selected.
                return soccerEvent.MyClubId;
            }
            // A new generator is created on each call, and no random state is kept between calls.
            System.Random r = new System.Random();
            // The upper bound of Next is exclusive, so the index lies in [0, Count-1]. With 3
            // candidates it is 0, 1 or 2, each equally likely.
            int index = r.Next(0, clubs.Count);
            // The Id comes from the event's club data, not from Teams, so it need not match any
            // TeamData id.
            return clubs[index].Id;
        }
        // Reached only when VersionDataEventIndex is -1.
        return 0;
    }
    /// <summary>
    /// Returns the id of a random team that shares the given league, never teamId itself. teamId is
    /// used only for exclusion, so it does not have to exist in Teams. Teams must already be filled
    /// by Intialize.
    /// </summary>
    public static int RandomLeagueTeam(LeagueType league, int teamId)
    {
        // Filters on category membership and skips the requesting team. The result keeps Teams
        // order, not the Coin-then-price order used in leagues. Example: if a league's members are
        // ids 23, 24 and 32 and teamId is 24, teams becomes [23, 32].
        List<TeamData> teams = Teams.FindAll(x => x.id != teamId && x.category.Contains(league));
        // A new generator on each call, as in GetBotClubId.
        System.Random r = new System.Random();
        // The index lies in [0, Count-1]. At least one other team must be in the league. Unlike
        // GetBotClubId, there is no fallback for an empty list here: Next(0, 0) returns 0 and
        // teams[0] then throws ArgumentOutOfRangeException.
        int index = r.Next(0, teams.Count);
        // Continuing the example [23, 32]: index 0 returns 23 and index 1 returns 32.
        return teams[index].id;

    }
    /// <summary>
    /// Builds all of this class's static state in a fixed order: it parses the embedded JSON into
    /// Teams first and then derives leagues from Teams, so leagues always matches the Teams made by
    /// the same call. Every method here except GetBotClubId reads Teams, so this must run before
    /// them. A second call discards both lists and rebuilds them from the same string.
    /// </summary>
    public static void Intialize()
    {
        // A C# verbatim string, so each doubled quote stands for one quote in the JSON. Each
        // object carries an id, TeamName, the numbers force, aim, time and dominance, the colour
        // strings lcolor and hcolor, an economy block with sourceType, price and goodKey, and a
        // category array. Keys appear in different orders across objects. JSON.NET matches
        // properties by name, so the order has no effect. Category numbers are read as LeagueType
        // values, and a team with two of them, such as [3, 4], appears in both leagues' lists.
        string json = @"
[
  {
    ""id"": 11,
    ""economy"": {
      ""sourceType"": 3,
      ""price"": 450,
      ""goodKey"": ""puck0011v00""
    },
    ""TeamName"": ""Korea"",
    ""force"": 1.11,
    ""aim"": 0.884,
    ""time"": 19.64,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""lcolor"": ""#8A8A8AFF"",
    ""hcolor"": ""#727272FF""
  },
  {
    ""id"": 12,
    ""economy"": {
      ""sourceType"": 3,
      ""price"": 500,
      ""goodKey"": ""puck0012v00""
    },
    ""TeamName"": ""Japan"",
    ""force"": 1.165,
    ""aim"": 0.971,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""lcolor"": ""#AA0D78FF"",
    ""hcolor"": ""#6F074DFF""
  },
  {
    ""id"": 13,
    ""economy"": {
      ""sourceType"": 3,
      ""price"": 650,
      ""goodKey"": ""puck0013v00""
    },
    ""TeamName"": ""Iran"",
    ""force"": 1.275,
    ""aim"": 0.971,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""lcolor"": ""#26BB48FF"",
    ""hcolor"": ""#209C3CFF""
  },
  {
    ""id"": 14,
    ""economy"": {
      ""sourceType"": 3,
      ""price"": 750,
      ""goodKey"": ""puck0014v00""
    },
    ""TeamName"": ""England"",
    ""force"": 1.275,
    ""aim"": 1.058,
    ""time"": 19.64,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""lcolor"": ""#FFFFFFFF"",
    ""hcolor"": ""#B5B5B5FF""
  },
  {
    ""id"": 15,
    ""economy"": {
      ""sourceType"": 3,
      ""price"": 750,
      ""goodKey"": ""puck0015v00""
    },
    ""TeamName"": ""Italy"",
    ""force"": 1.22,
    ""aim"": 0.971,
    ""time"": 21.4,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""lcolor"": ""#C01C2CFF"",
    ""hcolor"": ""#AA1C2CFF""
  },
  {
    ""id"": 16,
    ""economy"": {
      ""sourceType"": 3,
      ""price"": 750,
      ""goodKey"": ""puck0016v00""
    },
    ""TeamName"": ""Spain"",
    ""force"": 1.33,
    ""aim"": 0.971,
    ""time"": 19.64,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""lcolor"": ""#CE9500FF"",
    ""hcolor"": ""#A57700FF""
  },
  {
    ""id"": 17,
    ""economy"": {
      ""sourceType"": 3,
      ""price"": 800,
      ""goodKey"": ""puck0017v00""
    },
    ""TeamName"": ""Portugal"",
    ""force"": 1.275,
    ""aim"": 0.971,
    ""time"": 20.52,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""lcolor"": ""#008200FF"",
    ""hcolor"": ""#006600FF""
  },
  {
    ""id"": 18,
    ""economy"": {
      ""sourceType"": 3,
      ""price"": 750,
      ""goodKey"": ""puck0018v00""
    },
    ""TeamName"": ""France"",
    ""force"": 1.22,
    ""aim"": 1.058,
    ""time"": 20.52,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""lcolor"": ""#2D4596FF"",
    ""hcolor"": ""#002296FF""
  },
  {
    ""TeamName"": ""Brazil"",
    ""force"": 1.275,
    ""aim"": 1.058,
    ""time"": 20.52,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 19,
    ""lcolor"": ""#F1D50DFF"",
    ""hcolor"": ""#B39E0AFF"",
    ""economy"": {
      ""goodKey"": ""puck0019v00"",
      ""sourceType"": 3,
      ""price"": 850
    }
  },
  {
    ""TeamName"": ""Netherlands"",
    ""force"": 1.22,
    ""aim"": 1.058,
    ""time"": 21.4,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 20,
    ""lcolor"": ""#FF5928FF"",
    ""hcolor"": ""#D64B21FF"",
    ""economy"": {
      ""goodKey"": ""puck0020v00"",
      ""sourceType"": 3,
      ""price"": 600
    }
  },
  {
    ""TeamName"": ""Argentina"",
    ""force"": 1.22,
    ""aim"": 1.145,
    ""time"": 20.52,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 21,
    ""lcolor"": ""#16ABF5FF"",
    ""hcolor"": ""#1E7CABFF"",
    ""economy"": {
      ""goodKey"": ""puck0021v00"",
      ""sourceType"": 3,
      ""price"": 800
    }
  },
  {
    ""TeamName"": ""Germany"",
    ""force"": 1.275,
    ""aim"": 1.145,
    ""time"": 20.52,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 22,
    ""lcolor"": ""#323232FF"",
    ""hcolor"": ""#000000FF"",
    ""economy"": {
      ""goodKey"": ""puck0022v00"",
      ""sourceType"": 3,
      ""price"": 900
    }
  },
  {
    ""TeamName"": ""Australia"",
    ""force"": 1.165,
    ""aim"": 0.884,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 59,
    ""lcolor"": ""#FFF800FF"",
    ""hcolor"": ""#B48200FF"",
    ""economy"": {
      ""goodKey"": ""puck0059v00"",
      ""sourceType"": 2,
      ""price"": 100000
    }
  },
  {
    ""TeamName"": ""Belgium"",
    ""force"": 1.22,
    ""aim"": 0.971,
    ""time"": 19.64,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 60,
    ""lcolor"": ""#FF2000FF"",
    ""hcolor"": ""#510000FF"",
    ""economy"": {
      ""goodKey"": ""puck0060v00"",
      ""sourceType"": 3,
      ""price"": 550
    }
  },
  {
    ""TeamName"": ""Colombia"",
    ""force"": 1.22,
    ""aim"": 0.884,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 61,
    ""lcolor"": ""#FBFF00FF"",
    ""hcolor"": ""#968E27FF"",
    ""economy"": {
      ""goodKey"": ""puck0061v00"",
      ""sourceType"": 2,
      ""price"": 70000
    }
  },
  {
    ""TeamName"": ""CostaRica"",
    ""force"": 1.11,
    ""aim"": 0.797,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 62,
    ""lcolor"": ""#FF3A00FF"",
    ""hcolor"": ""#8D2000FF"",
    ""economy"": {
      ""goodKey"": ""puck0062v00"",
      ""sourceType"": 2,
      ""price"": 50000
    }
  },
  {
    ""TeamName"": ""Croatia"",
    ""force"": 1.165,
    ""aim"": 1.058,
    ""time"": 19.64,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 63,
    ""lcolor"": ""#69006FFF"",
    ""hcolor"": ""#F100FFFF"",
    ""economy"": {
      ""goodKey"": ""puck0063v00"",
      ""sourceType"": 2,
      ""price"": 100000
    }
  },
  {
    ""TeamName"": ""Denmark"",
    ""force"": 1.11,
    ""aim"": 0.971,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 64,
    ""lcolor"": ""#FF3535FF"",
    ""hcolor"": ""#5C0303FF"",
    ""economy"": {
      ""goodKey"": ""puck0064v00"",
      ""sourceType"": 2,
      ""price"": 100000
    }
  },
  {
    ""TeamName"": ""Egypt"",
    ""force"": 1.11,
    ""aim"": 0.971,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 65,
    ""lcolor"": ""#A70707FF"",
    ""hcolor"": ""#380E0EFF"",
    ""economy"": {
      ""goodKey"": ""puck0065v00"",
      ""sourceType"": 2,
      ""price"": 50000
    }
  },
  {
    ""TeamName"": ""Iceland"",
    ""force"": 1.11,
    ""aim"": 0.884,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 66,
    ""lcolor"": ""#2744FFFF"",
    ""hcolor"": ""#051370FF"",
    ""economy"": {
      ""goodKey"": ""puck0066v00"",
      ""sourceType"": 2,
      ""price"": 50000
    }
  },
  {
    ""TeamName"": ""Mexico"",
    ""force"": 1.165,
    ""aim"": 1.058,
    ""time"": 19.64,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 67,
    ""lcolor"": ""#339E00FF"",
    ""hcolor"": ""#1B3A0CFF"",
    ""economy"": {
      ""goodKey"": ""puck0067v00"",
      ""sourceType"": 3,
      ""price"": 400
    }
  },
  {
    ""TeamName"": ""Morocco"",
    ""force"": 1.11,
    ""aim"": 0.971,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 68,
    ""lcolor"": ""#F95E5EFF"",
    ""hcolor"": ""#B60303FF"",
    ""economy"": {
      ""goodKey"": ""puck0068v00"",
      ""sourceType"": 2,
      ""price"": 50000
    }
  },
  {
    ""TeamName"": ""Nigeria"",
    ""force"": 1.22,
    ""aim"": 0.971,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 69,
    ""lcolor"": ""#62E841FF"",
    ""hcolor"": ""#2A421FFF"",
    ""economy"": {
      ""goodKey"": ""puck0069v00"",
      ""sourceType"": 2,
      ""price"": 70000
    }
  },
  {
    ""TeamName"": ""Panama"",
    ""force"": 1.11,
    ""aim"": 0.797,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 70,
    ""lcolor"": ""#FFFFFFFF"",
    ""hcolor"": ""#FF5656FF"",
    ""economy"": {
      ""goodKey"": ""puck0070v00"",
      ""sourceType"": 2,
      ""price"": 50000
    }
  },
  {
    ""TeamName"": ""Peru"",
    ""force"": 1.11,
    ""aim"": 0.884,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 71,
    ""lcolor"": ""#F93066FF"",
    ""hcolor"": ""#BA0032FF"",
    ""economy"": {
      ""goodKey"": ""puck0071v00"",
      ""sourceType"": 2,
      ""price"": 50000
    }
  },
  {
    ""TeamName"": ""Poland"",
    ""force"": 1.165,
    ""aim"": 0.971,
    ""time"": 19.64,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 72,
    ""lcolor"": ""#B64362FF"",
    ""hcolor"": ""#98022AFF"",
    ""economy"": {
      ""goodKey"": ""puck0072v00"",
      ""sourceType"": 2,
      ""price"": 70000
    }
  },
  {
    ""TeamName"": ""Russia"",
    ""force"": 1.165,
    ""aim"": 1.058,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 73,
    ""lcolor"": ""#2744FFFF"",
    ""hcolor"": ""#051370FF"",
    ""economy"": {
      ""goodKey"": ""puck0073v00"",
      ""sourceType"": 2,
      ""price"": 120000
    }
  },
  {
    ""TeamName"": ""SaudiArabia"",
    ""force"": 1.165,
    ""aim"": 0.971,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 74,
    ""lcolor"": ""#4FD80EFF"",
    ""hcolor"": ""#173508FF"",
    ""economy"": {
      ""goodKey"": ""puck0074v00"",
      ""sourceType"": 2,
      ""price"": 50000
    }
  },
  {
    ""TeamName"": ""Senegal"",
    ""force"": 1.11,
    ""aim"": 0.797,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 75,
    ""lcolor"": ""#71D043FF"",
    ""hcolor"": ""#71D043FF"",
    ""economy"": {
      ""goodKey"": ""puck0075v00"",
      ""sourceType"": 2,
      ""price"": 50000
    }
  },
  {
    ""TeamName"": ""Sweden"",
    ""force"": 1.11,
    ""aim"": 0.971,
    ""time"": 19.64,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 76,
    ""lcolor"": ""#FFF800FF"",
    ""hcolor"": ""#B48200FF"",
    ""economy"": {
      ""goodKey"": ""puck0076v00"",
      ""sourceType"": 3,
      ""price"": 350
    }
  },
  {
    ""TeamName"": ""Switzerland"",
    ""force"": 1.055,
    ""aim"": 0.971,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 77,
    ""lcolor"": ""#FF54ADFF"",
    ""hcolor"": ""#D2227DFF"",
    ""economy"": {
      ""goodKey"": ""puck0077v00"",
      ""sourceType"": 2,
      ""price"": 50000
    }
  },
  {
    ""TeamName"": ""Tunisia"",
    ""force"": 1.055,
    ""aim"": 0.797,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 78,
    ""lcolor"": ""#FF0000FF"",
    ""hcolor"": ""#700C0CFF"",
    ""economy"": {
      ""goodKey"": ""puck0078v00"",
      ""sourceType"": 2,
      ""price"": 50000
    }
  },
  {
    ""TeamName"": ""Uruguay"",
    ""force"": 1.33,
    ""aim"": 1.058,
    ""time"": 19.64,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 79,
    ""lcolor"": ""#56DCFFFF"",
    ""hcolor"": ""#0086A9FF"",
    ""economy"": {
      ""goodKey"": ""puck0079v00"",
      ""sourceType"": 3,
      ""price"": 550
    }
  },
  {
    ""TeamName"": ""Serbia"",
    ""force"": 1.165,
    ""aim"": 0.884,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 80,
    ""lcolor"": ""#9E0000FF"",
    ""hcolor"": ""#4D0303FF"",
    ""economy"": {
      ""goodKey"": ""puck0080v00"",
      ""sourceType"": 2,
      ""price"": 50000
    }
  },
  {
    ""TeamName"": ""FajrSepasi"",
    ""force"": 1.055,
    ""aim"": 0.71,
    ""time"": 17.0,
    ""dominance"": 1,
    ""category"": [
      4
    ],
    ""id"": 38,
    ""lcolor"": ""#572626FF"",
    ""hcolor"": ""#1E0D0DFF"",
    ""economy"": {
      ""goodKey"": ""puck0038v00"",
      ""sourceType"": 3,
      ""price"": 200
    }
  },
  {
    ""TeamName"": ""MalavanBandarAnzali"",
    ""force"": 1.0,
    ""aim"": 0.71,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      4
    ],
    ""id"": 41,
    ""lcolor"": ""#CACACAFF"",
    ""hcolor"": ""#8E8D8DFF"",
    ""economy"": {
      ""goodKey"": ""puck0041v00"",
      ""sourceType"": 2,
      ""price"": 20000
    }
  },
  {
    ""TeamName"": ""Nasaji"",
    ""force"": 1.0,
    ""aim"": 0.797,
    ""time"": 17.0,
    ""dominance"": 1,
    ""category"": [
      4
    ],
    ""id"": 39,
    ""lcolor"": ""#004ADFFF"",
    ""hcolor"": ""#002C85FF"",
    ""economy"": {
      ""goodKey"": ""puck0039v00"",
      ""sourceType"": 3,
      ""price"": 200
    }
  },
  {
    ""TeamName"": ""SepidRood"",
    ""force"": 1.055,
    ""aim"": 0.797,
    ""time"": 17.0,
    ""dominance"": 1,
    ""category"": [
      4
    ],
    ""id"": 40,
    ""lcolor"": ""#FF0052FF"",
    ""hcolor"": ""#820100FF"",
    ""economy"": {
      ""goodKey"": ""puck0040v00"",
      ""sourceType"": 3,
      ""price"": 250
    }
  },
  {
    ""TeamName"": ""NaftAbadan"",
    ""force"": 1.055,
    ""aim"": 0.71,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      4
    ],
    ""id"": 1,
    ""lcolor"": ""#EEE900FF"",
    ""hcolor"": ""#BEAE00FF"",
    ""economy"": {
      ""goodKey"": ""puck0001v00"",
      ""sourceType"": 3,
      ""price"": 250
    }
  },
  {
    ""TeamName"": ""SiahJamegan"",
    ""force"": 1.055,
    ""aim"": 0.797,
    ""time"": 17.0,
    ""dominance"": 1,
    ""category"": [
      4
    ],
    ""id"": 2,
    ""lcolor"": ""#383838FF"",
    ""hcolor"": ""#151515FF"",
    ""economy"": {
      ""goodKey"": ""puck0002v00"",
      ""sourceType"": 3,
      ""price"": 300
    }
  },
  {
    ""TeamName"": ""EsteghlalKhuzestan"",
    ""force"": 1.11,
    ""aim"": 0.797,
    ""time"": 17.0,
    ""dominance"": 1,
    ""category"": [
      4
    ],
    ""id"": 3,
    ""lcolor"": ""#0044E5FF"",
    ""hcolor"": ""#0032AAFF"",
    ""economy"": {
      ""goodKey"": ""puck0003v00"",
      ""sourceType"": 3,
      ""price"": 350
    }
  },
  {
    ""TeamName"": ""Sepahan"",
    ""force"": 1.055,
    ""aim"": 0.797,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      4
    ],
    ""id"": 4,
    ""lcolor"": ""#F2C200FF"",
    ""hcolor"": ""#BD9800FF"",
    ""economy"": {
      ""goodKey"": ""puck0004v00"",
      ""sourceType"": 3,
      ""price"": 400
    }
  },
  {
    ""TeamName"": ""Foolad"",
    ""force"": 1.055,
    ""aim"": 0.884,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      4
    ],
    ""id"": 5,
    ""lcolor"": ""#FF8600FF"",
    ""hcolor"": ""#C56700FF"",
    ""economy"": {
      ""goodKey"": ""puck0005v00"",
      ""sourceType"": 3,
      ""price"": 400
    }
  },
  {
    ""TeamName"": ""NaftTehran"",
    ""force"": 1.11,
    ""aim"": 0.797,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      4
    ],
    ""id"": 6,
    ""lcolor"": ""#EEE900FF"",
    ""hcolor"": ""#BEAE00FF"",
    ""economy"": {
      ""goodKey"": ""puck0006v00"",
      ""sourceType"": 3,
      ""price"": 400
    }
  },
  {
    ""TeamName"": ""ZobAhan"",
    ""force"": 1.11,
    ""aim"": 0.884,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      4
    ],
    ""id"": 7,
    ""lcolor"": ""#16ABF5FF"",
    ""hcolor"": ""#1E7CABFF"",
    ""economy"": {
      ""goodKey"": ""puck0007v00"",
      ""sourceType"": 3,
      ""price"": 400
    }
  },
  {
    ""TeamName"": ""Esteghlal"",
    ""force"": 1.11,
    ""aim"": 0.971,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      3,
      4
    ],
    ""id"": 8,
    ""lcolor"": ""#178EE1FF"",
    ""hcolor"": ""#014A7DFF"",
    ""economy"": {
      ""goodKey"": ""puck0008v00"",
      ""sourceType"": 3,
      ""price"": 500
    }
  },
  {
    ""TeamName"": ""Perspolis"",
    ""force"": 1.165,
    ""aim"": 0.884,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      3,
      4
    ],
    ""id"": 9,
    ""lcolor"": ""#FF0000FF"",
    ""hcolor"": ""#C0070FFF"",
    ""economy"": {
      ""goodKey"": ""puck0009v00"",
      ""sourceType"": 3,
      ""price"": 500
    }
  },
  {
    ""TeamName"": ""TractorSazi"",
    ""force"": 1.11,
    ""aim"": 0.884,
    ""time"": 19.64,
    ""dominance"": 1,
    ""category"": [
      4
    ],
    ""id"": 10,
    ""lcolor"": ""#CA0000FF"",
    ""hcolor"": ""#A30403FF"",
    ""economy"": {
      ""goodKey"": ""puck0010v00"",
      ""sourceType"": 3,
      ""price"": 500
    }
  },
  {
    ""TeamName"": ""ParsJonoobi"",
    ""force"": 1.055,
    ""aim"": 0.71,
    ""time"": 17.0,
    ""dominance"": 1,
    ""category"": [
      4
    ],
    ""id"": 81,
    ""lcolor"": ""#9E0000FF"",
    ""hcolor"": ""#4D0303FF"",
    ""economy"": {
      ""goodKey"": ""puck0081v00"",
      ""sourceType"": 2,
      ""price"": 30000
    }
  },
  {
    ""TeamName"": ""Padide"",
    ""force"": 1.0,
    ""aim"": 0.71,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      4
    ],
    ""id"": 82,
    ""lcolor"": ""#9E0000FF"",
    ""hcolor"": ""#4D0303FF"",
    ""economy"": {
      ""goodKey"": ""puck0082v00"",
      ""sourceType"": 2,
      ""price"": 30000
    }
  },
  {
    ""TeamName"": ""Peykan"",
    ""force"": 1.0,
    ""aim"": 0.797,
    ""time"": 17.0,
    ""dominance"": 1,
    ""category"": [
      4
    ],
    ""id"": 83,
    ""lcolor"": ""#9E0000FF"",
    ""hcolor"": ""#4D0303FF"",
    ""economy"": {
      ""goodKey"": ""puck0083v00"",
      ""sourceType"": 2,
      ""price"": 30000
    }
  },
  {
    ""TeamName"": ""SaypaKaraj"",
    ""force"": 1.0,
    ""aim"": 0.797,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      4
    ],
    ""id"": 84,
    ""lcolor"": ""#9E0000FF"",
    ""hcolor"": ""#4D0303FF"",
    ""economy"": {
      ""goodKey"": ""puck0084v00"",
      ""sourceType"": 2,
      ""price"": 40000
    }
  },
  {
    ""TeamName"": ""GostareshFoolad"",
    ""force"": 1.055,
    ""aim"": 0.797,
    ""time"": 17.0,
    ""dominance"": 1,
    ""category"": [
      4
    ],
    ""id"": 85,
    ""lcolor"": ""#9E0000FF"",
    ""hcolor"": ""#4D0303FF"",
    ""economy"": {
      ""goodKey"": ""puck0085v00"",
      ""sourceType"": 2,
      ""price"": 45000
    }
  },
  {
    ""TeamName"": ""NaftMasjedSoleyman"",
    ""force"": 1.055,
    ""aim"": 0.71,
    ""time"": 17.0,
    ""dominance"": 1,
    ""category"": [
      4
    ],
    ""id"": 86,
    ""lcolor"": ""#9E0000FF"",
    ""hcolor"": ""#4D0303FF"",
    ""economy"": {
      ""goodKey"": ""puck0086v00"",
      ""sourceType"": 2,
      ""price"": 30000
    }
  },
  {
    ""TeamName"": ""InterMilan"",
    ""force"": 1.22,
    ""aim"": 1.145,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      2,
      6
    ],
    ""id"": 23,
    ""lcolor"": ""#292929FF"",
    ""hcolor"": ""#9E9E9EFF"",
    ""economy"": {
      ""goodKey"": ""puck0023v00"",
      ""sourceType"": 3,
      ""price"": 700
    }
  },
  {
    ""TeamName"": ""ACMilan"",
    ""force"": 1.275,
    ""aim"": 0.971,
    ""time"": 20.52,
    ""dominance"": 1,
    ""category"": [
      2,
      6
    ],
    ""id"": 24,
    ""lcolor"": ""#B90042FF"",
    ""hcolor"": ""#940035FF"",
    ""economy"": {
      ""goodKey"": ""puck0024v00"",
      ""sourceType"": 3,
      ""price"": 600
    }
  },
  {
    ""TeamName"": ""Liverpool"",
    ""force"": 1.275,
    ""aim"": 1.058,
    ""time"": 20.52,
    ""dominance"": 1,
    ""category"": [
      2,
      7
    ],
    ""id"": 25,
    ""lcolor"": ""#13A055FF"",
    ""hcolor"": ""#0F8346FF"",
    ""economy"": {
      ""goodKey"": ""puck0025v00"",
      ""sourceType"": 3,
      ""price"": 700
    }
  },
  {
    ""TeamName"": ""ManchesterUnited"",
    ""force"": 1.22,
    ""aim"": 1.145,
    ""time"": 20.52,
    ""dominance"": 1,
    ""category"": [
      2,
      7
    ],
    ""id"": 26,
    ""lcolor"": ""#FF6D02FF"",
    ""hcolor"": ""#C35C10FF"",
    ""economy"": {
      ""goodKey"": ""puck0026v00"",
      ""sourceType"": 3,
      ""price"": 750
    }
  },
  {
    ""TeamName"": ""ManchesterCity"",
    ""force"": 1.22,
    ""aim"": 1.058,
    ""time"": 21.4,
    ""dominance"": 1,
    ""category"": [
      2,
      7
    ],
    ""id"": 27,
    ""lcolor"": ""#16ABF5FF"",
    ""hcolor"": ""#1E7CABFF"",
    ""economy"": {
      ""goodKey"": ""puck0027v00"",
      ""sourceType"": 3,
      ""price"": 550
    }
  },
  {
    ""TeamName"": ""Arsenal"",
    ""force"": 1.275,
    ""aim"": 1.058,
    ""time"": 21.4,
    ""dominance"": 1,
    ""category"": [
      2,
      7
    ],
    ""id"": 28,
    ""lcolor"": ""#FF0052FF"",
    ""hcolor"": ""#820100FF"",
    ""economy"": {
      ""goodKey"": ""puck0028v00"",
      ""sourceType"": 3,
      ""price"": 700
    }
  },
  {
    ""TeamName"": ""Chelsea"",
    ""force"": 1.22,
    ""aim"": 1.232,
    ""time"": 20.52,
    ""dominance"": 1,
    ""category"": [
      2,
      7
    ],
    ""id"": 29,
    ""lcolor"": ""#054791FF"",
    ""hcolor"": ""#0A3D76FF"",
    ""economy"": {
      ""goodKey"": ""puck0029v00"",
      ""sourceType"": 3,
      ""price"": 550
    }
  },
  {
    ""TeamName"": ""Everton"",
    ""force"": 1.11,
    ""aim"": 0.884,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      7
    ],
    ""id"": 87,
    ""lcolor"": ""#054791FF"",
    ""hcolor"": ""#0A3D76FF"",
    ""economy"": {
      ""goodKey"": ""puck0087v00"",
      ""sourceType"": 3,
      ""price"": 500
    }
  },
  {
    ""TeamName"": ""Brayton"",
    ""force"": 1.11,
    ""aim"": 0.797,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      7
    ],
    ""id"": 88,
    ""lcolor"": ""#054791FF"",
    ""hcolor"": ""#0A3D76FF"",
    ""economy"": {
      ""goodKey"": ""puck0088v00"",
      ""sourceType"": 3,
      ""price"": 500
    }
  },
  {
    ""TeamName"": ""Bernley"",
    ""force"": 1.11,
    ""aim"": 0.797,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      7
    ],
    ""id"": 89,
    ""lcolor"": ""#054791FF"",
    ""hcolor"": ""#0A3D76FF"",
    ""economy"": {
      ""goodKey"": ""puck0089v00"",
      ""sourceType"": 3,
      ""price"": 450
    }
  },
  {
    ""TeamName"": ""Bournemouth"",
    ""force"": 1.055,
    ""aim"": 0.884,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      7
    ],
    ""id"": 90,
    ""lcolor"": ""#054791FF"",
    ""hcolor"": ""#0A3D76FF"",
    ""economy"": {
      ""goodKey"": ""puck0090v00"",
      ""sourceType"": 3,
      ""price"": 450
    }
  },
  {
    ""TeamName"": ""Tottenham"",
    ""force"": 1.11,
    ""aim"": 0.884,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      7
    ],
    ""id"": 91,
    ""lcolor"": ""#054791FF"",
    ""hcolor"": ""#0A3D76FF"",
    ""economy"": {
      ""goodKey"": ""puck0091v00"",
      ""sourceType"": 3,
      ""price"": 450
    }
  },
  {
    ""TeamName"": ""Southampton"",
    ""force"": 1.055,
    ""aim"": 0.884,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      7
    ],
    ""id"": 92,
    ""lcolor"": ""#054791FF"",
    ""hcolor"": ""#0A3D76FF"",
    ""economy"": {
      ""goodKey"": ""puck0092v00"",
      ""sourceType"": 3,
      ""price"": 500
    }
  },
  {
    ""TeamName"": ""Fulham"",
    ""force"": 1.11,
    ""aim"": 0.797,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      7
    ],
    ""id"": 93,
    ""lcolor"": ""#054791FF"",
    ""hcolor"": ""#0A3D76FF"",
    ""economy"": {
      ""goodKey"": ""puck0093v00"",
      ""sourceType"": 3,
      ""price"": 500
    }
  },
  {
    ""TeamName"": ""LeicesterCity"",
    ""force"": 1.11,
    ""aim"": 0.884,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      7
    ],
    ""id"": 94,
    ""lcolor"": ""#054791FF"",
    ""hcolor"": ""#0A3D76FF"",
    ""economy"": {
      ""goodKey"": ""puck0094v00"",
      ""sourceType"": 3,
      ""price"": 500
    }
  },
  {
    ""TeamName"": ""NewCastle"",
    ""force"": 1.11,
    ""aim"": 0.884,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      7
    ],
    ""id"": 95,
    ""lcolor"": ""#054791FF"",
    ""hcolor"": ""#0A3D76FF"",
    ""economy"": {
      ""goodKey"": ""puck0095v00"",
      ""sourceType"": 3,
      ""price"": 500
    }
  },
  {
    ""TeamName"": ""Huddersfield"",
    ""force"": 1.055,
    ""aim"": 0.797,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      7
    ],
    ""id"": 96,
    ""lcolor"": ""#054791FF"",
    ""hcolor"": ""#0A3D76FF"",
    ""economy"": {
      ""goodKey"": ""puck0096v00"",
      ""sourceType"": 2,
      ""price"": 60000
    }
  },
  {
    ""TeamName"": ""Watford"",
    ""force"": 1.055,
    ""aim"": 0.797,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      7
    ],
    ""id"": 97,
    ""lcolor"": ""#054791FF"",
    ""hcolor"": ""#0A3D76FF"",
    ""economy"": {
      ""goodKey"": ""puck0097v00"",
      ""sourceType"": 2,
      ""price"": 80000
    }
  },
  {
    ""TeamName"": ""WestHam"",
    ""force"": 1.11,
    ""aim"": 0.797,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      7
    ],
    ""id"": 98,
    ""lcolor"": ""#054791FF"",
    ""hcolor"": ""#0A3D76FF"",
    ""economy"": {
      ""goodKey"": ""puck0098v00"",
      ""sourceType"": 2,
      ""price"": 60000
    }
  },
  {
    ""TeamName"": ""Wolverhampton"",
    ""force"": 1.055,
    ""aim"": 0.797,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      7
    ],
    ""id"": 99,
    ""lcolor"": ""#054791FF"",
    ""hcolor"": ""#0A3D76FF"",
    ""economy"": {
      ""goodKey"": ""puck0099v00"",
      ""sourceType"": 2,
      ""price"": 80000
    }
  },
  {
    ""TeamName"": ""Cardiff"",
    ""force"": 1.055,
    ""aim"": 0.797,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      7
    ],
    ""id"": 100,
    ""lcolor"": ""#054791FF"",
    ""hcolor"": ""#0A3D76FF"",
    ""economy"": {
      ""goodKey"": ""puck0100v00"",
      ""sourceType"": 2,
      ""price"": 60000
    }
  },
  {
    ""TeamName"": ""CrystalPalace"",
    ""force"": 1.055,
    ""aim"": 0.797,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      7
    ],
    ""id"": 101,
    ""lcolor"": ""#054791FF"",
    ""hcolor"": ""#0A3D76FF"",
    ""economy"": {
      ""goodKey"": ""puck0101v00"",
      ""sourceType"": 2,
      ""price"": 60000
    }
  },
  {
    ""TeamName"": ""BorussiaDortmund"",
    ""force"": 1.33,
    ""aim"": 1.145,
    ""time"": 20.52,
    ""dominance"": 1,
    ""category"": [
      2,
      8
    ],
    ""id"": 30,
    ""lcolor"": ""#F2C200FF"",
    ""hcolor"": ""#BD9800FF"",
    ""economy"": {
      ""goodKey"": ""puck0030v00"",
      ""sourceType"": 3,
      ""price"": 750
    }
  },
  {
    ""TeamName"": ""ParisSG"",
    ""force"": 1.22,
    ""aim"": 1.232,
    ""time"": 21.4,
    ""dominance"": 1,
    ""category"": [
      2,
      9
    ],
    ""id"": 31,
    ""lcolor"": ""#CACACAFF"",
    ""hcolor"": ""#8E8D8DFF"",
    ""economy"": {
      ""goodKey"": ""puck0031v00"",
      ""sourceType"": 3,
      ""price"": 800
    }
  },
  {
    ""TeamName"": ""Juventus"",
    ""force"": 1.33,
    ""aim"": 1.232,
    ""time"": 20.52,
    ""dominance"": 1,
    ""category"": [
      2,
      6
    ],
    ""id"": 32,
    ""lcolor"": ""#AA0D78FF"",
    ""hcolor"": ""#6F074DFF"",
    ""economy"": {
      ""goodKey"": ""puck0032v00"",
      ""sourceType"": 3,
      ""price"": 850
    }
  },
  {
    ""TeamName"": ""AtleticoMadrid"",
    ""force"": 1.275,
    ""aim"": 1.145,
    ""time"": 22.28,
    ""dominance"": 1,
    ""category"": [
      2,
      5
    ],
    ""id"": 33,
    ""lcolor"": ""#16ABF5FF"",
    ""hcolor"": ""#1E7CABFF"",
    ""economy"": {
      ""goodKey"": ""puck0033v00"",
      ""sourceType"": 3,
      ""price"": 850
    }
  },
  {
    ""TeamName"": ""Barcelona"",
    ""force"": 1.33,
    ""aim"": 1.232,
    ""time"": 21.4,
    ""dominance"": 1,
    ""category"": [
      2,
      5
    ],
    ""id"": 34,
    ""lcolor"": ""#EDBB00FF"",
    ""hcolor"": ""#A78B21FF"",
    ""economy"": {
      ""goodKey"": ""puck0034v00"",
      ""sourceType"": 3,
      ""price"": 950
    }
  },
  {
    ""TeamName"": ""BayernMunich"",
    ""force"": 1.33,
    ""aim"": 1.232,
    ""time"": 21.4,
    ""dominance"": 1,
    ""category"": [
      2,
      8
    ],
    ""id"": 35,
    ""lcolor"": ""#16ABF5FF"",
    ""hcolor"": ""#1E7CABFF"",
    ""economy"": {
      ""goodKey"": ""puck0035v00"",
      ""sourceType"": 3,
      ""price"": 800
    }
  },
  {
    ""TeamName"": ""RealMadrid"",
    ""force"": 1.385,
    ""aim"": 1.145,
    ""time"": 22.28,
    ""dominance"": 1,
    ""category"": [
      2,
      5
    ],
    ""id"": 36,
    ""lcolor"": ""#8A8A8AFF"",
    ""hcolor"": ""#727272FF"",
    ""economy"": {
      ""goodKey"": ""puck0036v00"",
      ""sourceType"": 3,
      ""price"": 1000
    }
  },
  {
    ""TeamName"": ""Sevilla"",
    ""force"": 1.275,
    ""aim"": 1.058,
    ""time"": 22.28,
    ""dominance"": 1,
    ""category"": [
      5
    ],
    ""id"": 42,
    ""lcolor"": ""#16ABF5FF"",
    ""hcolor"": ""#1E7CABFF"",
    ""economy"": {
      ""goodKey"": ""puck0042v00"",
      ""sourceType"": 3,
      ""price"": 800
    }
  },
  {
    ""TeamName"": ""Valencia"",
    ""force"": 1.22,
    ""aim"": 1.058,
    ""time"": 22.28,
    ""dominance"": 1,
    ""category"": [
      5
    ],
    ""id"": 43,
    ""lcolor"": ""#FC8A25FF"",
    ""hcolor"": ""#AE5F1AFF"",
    ""economy"": {
      ""goodKey"": ""puck0043v00"",
      ""sourceType"": 3,
      ""price"": 750
    }
  },
  {
    ""TeamName"": ""Villarreal"",
    ""force"": 1.22,
    ""aim"": 1.058,
    ""time"": 21.4,
    ""dominance"": 1,
    ""category"": [
      5
    ],
    ""id"": 44,
    ""lcolor"": ""#121F0CFF"",
    ""hcolor"": ""#000000FF"",
    ""economy"": {
      ""goodKey"": ""puck0044v00"",
      ""sourceType"": 3,
      ""price"": 700
    }
  },
  {
    ""TeamName"": ""RealBetis"",
    ""force"": 1.22,
    ""aim"": 1.058,
    ""time"": 20.52,
    ""dominance"": 1,
    ""category"": [
      5
    ],
    ""id"": 45,
    ""lcolor"": ""#12BA73FF"",
    ""hcolor"": ""#0E955CFF"",
    ""economy"": {
      ""goodKey"": ""puck0045v00"",
      ""sourceType"": 3,
      ""price"": 650
    }
  },
  {
    ""TeamName"": ""RealSociedad"",
    ""force"": 1.165,
    ""aim"": 1.058,
    ""time"": 20.52,
    ""dominance"": 1,
    ""category"": [
      5
    ],
    ""id"": 46,
    ""lcolor"": ""#044FBAFF"",
    ""hcolor"": ""#033781FF"",
    ""economy"": {
      ""goodKey"": ""puck0046v00"",
      ""sourceType"": 3,
      ""price"": 550
    }
  },
  {
    ""TeamName"": ""Deportivo"",
    ""force"": 1.22,
    ""aim"": 0.971,
    ""time"": 20.52,
    ""dominance"": 1,
    ""category"": [
      5
    ],
    ""id"": 47,
    ""lcolor"": ""#680E7BFF"",
    ""hcolor"": ""#3D0848FF"",
    ""economy"": {
      ""goodKey"": ""puck0047v00"",
      ""sourceType"": 3,
      ""price"": 550
    }
  },
  {
    ""TeamName"": ""Espanyol"",
    ""force"": 1.22,
    ""aim"": 1.058,
    ""time"": 19.64,
    ""dominance"": 1,
    ""category"": [
      5
    ],
    ""id"": 48,
    ""lcolor"": ""#FD0505FF"",
    ""hcolor"": ""#BE0404FF"",
    ""economy"": {
      ""goodKey"": ""puck0048v00"",
      ""sourceType"": 3,
      ""price"": 550
    }
  },
  {
    ""TeamName"": ""Celtavigo"",
    ""force"": 1.22,
    ""aim"": 0.971,
    ""time"": 19.64,
    ""dominance"": 1,
    ""category"": [
      5
    ],
    ""id"": 49,
    ""lcolor"": ""#2F5F72FF"",
    ""hcolor"": ""#94F2FFFF"",
    ""economy"": {
      ""goodKey"": ""puck0049v00"",
      ""sourceType"": 3,
      ""price"": 500
    }
  },
  {
    ""TeamName"": ""Girona"",
    ""force"": 1.165,
    ""aim"": 0.971,
    ""time"": 20.52,
    ""dominance"": 1,
    ""category"": [
      5
    ],
    ""id"": 50,
    ""lcolor"": ""#F42020FF"",
    ""hcolor"": ""#621616FF"",
    ""economy"": {
      ""goodKey"": ""puck0050v00"",
      ""sourceType"": 3,
      ""price"": 500
    }
  },
  {
    ""TeamName"": ""Leganes"",
    ""force"": 1.165,
    ""aim"": 1.058,
    ""time"": 19.64,
    ""dominance"": 1,
    ""category"": [
      5
    ],
    ""id"": 51,
    ""lcolor"": ""#8DE7FFFF"",
    ""hcolor"": ""#13638BFF"",
    ""economy"": {
      ""goodKey"": ""puck0051v00"",
      ""sourceType"": 3,
      ""price"": 450
    }
  },
  {
    ""TeamName"": ""Getafe"",
    ""force"": 1.165,
    ""aim"": 0.971,
    ""time"": 19.64,
    ""dominance"": 1,
    ""category"": [
      5
    ],
    ""id"": 52,
    ""lcolor"": ""#79CBE1FF"",
    ""hcolor"": ""#03495CFF"",
    ""economy"": {
      ""goodKey"": ""puck0052v00"",
      ""sourceType"": 3,
      ""price"": 400
    }
  },
  {
    ""TeamName"": ""Levante"",
    ""force"": 1.165,
    ""aim"": 0.884,
    ""time"": 19.64,
    ""dominance"": 1,
    ""category"": [
      5
    ],
    ""id"": 53,
    ""lcolor"": ""#EE3C3CFF"",
    ""hcolor"": ""#630101FF"",
    ""economy"": {
      ""goodKey"": ""puck0053v00"",
      ""sourceType"": 3,
      ""price"": 350
    }
  },
  {
    ""TeamName"": ""Eibar"",
    ""force"": 1.165,
    ""aim"": 0.971,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      5
    ],
    ""id"": 54,
    ""lcolor"": ""#977EFFFF"",
    ""hcolor"": ""#4B4660FF"",
    ""economy"": {
      ""goodKey"": ""puck0054v00"",
      ""sourceType"": 3,
      ""price"": 350
    }
  },
  {
    ""TeamName"": ""Bilbao"",
    ""force"": 1.11,
    ""aim"": 0.971,
    ""time"": 19.64,
    ""dominance"": 1,
    ""category"": [
      5
    ],
    ""id"": 55,
    ""lcolor"": ""#FD2D2DFF"",
    ""hcolor"": ""#7A2626FF"",
    ""economy"": {
      ""goodKey"": ""puck0055v00"",
      ""sourceType"": 3,
      ""price"": 350
    }
  },
  {
    ""TeamName"": ""Malaga"",
    ""force"": 1.11,
    ""aim"": 0.884,
    ""time"": 19.64,
    ""dominance"": 1,
    ""category"": [
      5
    ],
    ""id"": 56,
    ""lcolor"": ""#73B1C1FF"",
    ""hcolor"": ""#033947FF"",
    ""economy"": {
      ""goodKey"": ""puck0056v00"",
      ""sourceType"": 3,
      ""price"": 300
    }
  },
  {
    ""TeamName"": ""Laspalmas"",
    ""force"": 1.165,
    ""aim"": 0.884,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      5
    ],
    ""id"": 57,
    ""lcolor"": ""#FFFA4DFF"",
    ""hcolor"": ""#906A07FF"",
    ""economy"": {
      ""goodKey"": ""puck0057v00"",
      ""sourceType"": 3,
      ""price"": 300
    }
  },
  {
    ""TeamName"": ""Alaves"",
    ""force"": 1.11,
    ""aim"": 0.971,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      5
    ],
    ""id"": 58,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0058v00"",
      ""sourceType"": 3,
      ""price"": 300
    }
  },
  {
    ""TeamName"": ""AlsadQatar"",
    ""force"": 1.11,
    ""aim"": 0.797,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      3,
      13
    ],
    ""id"": 102,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0102v00"",
      ""sourceType"": 3,
      ""price"": 400
    }
  },
  {
    ""TeamName"": ""AlduhailQatar"",
    ""force"": 1.055,
    ""aim"": 0.797,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      3,
      13
    ],
    ""id"": 103,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0103v00"",
      ""sourceType"": 3,
      ""price"": 400
    }
  },
  {
    ""TeamName"": ""JeonbukHyundaiMotors"",
    ""force"": 1.055,
    ""aim"": 0.884,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      3,
      12
    ],
    ""id"": 104,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0104v00"",
      ""sourceType"": 3,
      ""price"": 350
    }
  },
  {
    ""TeamName"": ""SuwonSamsungBluewings"",
    ""force"": 1.11,
    ""aim"": 0.797,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      3,
      12
    ],
    ""id"": 105,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0105v00"",
      ""sourceType"": 3,
      ""price"": 350
    }
  },
  {
    ""TeamName"": ""KashimaAntlers"",
    ""force"": 1.055,
    ""aim"": 0.797,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      3,
      10
    ],
    ""id"": 106,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0106v00"",
      ""sourceType"": 3,
      ""price"": 300
    }
  },
  {
    ""TeamName"": ""TianjinQuanjian"",
    ""force"": 1.055,
    ""aim"": 0.884,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      3,
      11
    ],
    ""id"": 107,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0107v00"",
      ""sourceType"": 3,
      ""price"": 300
    }
  },
  {
    ""TeamName"": ""Blue"",
    ""force"": 1.0,
    ""aim"": 0.71,
    ""time"": 17.0,
    ""dominance"": 1,
    ""category"": [
      0
    ],
    ""id"": 0,
    ""lcolor"": ""#080045FF"",
    ""hcolor"": ""#0900FFFF"",
    ""economy"": {
      ""goodKey"": ""puck0000v00"",
      ""sourceType"": 2,
      ""price"": 0
    }
  },
  {
    ""TeamName"": ""Red"",
    ""force"": 1.0,
    ""aim"": 0.71,
    ""time"": 17.0,
    ""dominance"": 1,
    ""category"": [
      0
    ],
    ""id"": 37,
    ""lcolor"": ""#8D0000FF"",
    ""hcolor"": ""#FF1C1CFF"",
    ""economy"": {
      ""goodKey"": ""puck0037v00"",
      ""sourceType"": 2,
      ""price"": 0
    }
  },
  {
    ""TeamName"": ""Emarates"",
    ""force"": 1.165,
    ""aim"": 0.797,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 108,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0108v00"",
      ""sourceType"": 2,
      ""price"": 50000
    }
  },
  {
    ""TeamName"": ""Bahrain"",
    ""force"": 1.055,
    ""aim"": 0.797,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 109,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0109v00"",
      ""sourceType"": 2,
      ""price"": 40000
    }
  },
  {
    ""TeamName"": ""Thailand"",
    ""force"": 1.055,
    ""aim"": 0.797,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 110,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0110v00"",
      ""sourceType"": 2,
      ""price"": 40000
    }
  },
  {
    ""TeamName"": ""India"",
    ""force"": 1.055,
    ""aim"": 0.797,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 111,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0111v00"",
      ""sourceType"": 2,
      ""price"": 40000
    }
  },
  {
    ""TeamName"": ""Jordan"",
    ""force"": 1.055,
    ""aim"": 0.797,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 112,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0112v00"",
      ""sourceType"": 2,
      ""price"": 40000
    }
  },
  {
    ""TeamName"": ""Syria"",
    ""force"": 1.055,
    ""aim"": 0.971,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 113,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0113v00"",
      ""sourceType"": 2,
      ""price"": 50000
    }
  },
  {
    ""TeamName"": ""Palestine"",
    ""force"": 1.11,
    ""aim"": 0.797,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 114,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0114v00"",
      ""sourceType"": 2,
      ""price"": 40000
    }
  },
  {
    ""TeamName"": ""China"",
    ""force"": 1.055,
    ""aim"": 0.884,
    ""time"": 19.64,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 115,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0115v00"",
      ""sourceType"": 2,
      ""price"": 50000
    }
  },
  {
    ""TeamName"": ""Philippines"",
    ""force"": 1.055,
    ""aim"": 0.797,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 116,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0116v00"",
      ""sourceType"": 2,
      ""price"": 40000
    }
  },
  {
    ""TeamName"": ""Kyrgyzstan"",
    ""force"": 1.11,
    ""aim"": 0.884,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 117,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0117v00"",
      ""sourceType"": 2,
      ""price"": 50000
    }
  },
  {
    ""TeamName"": ""Iraq"",
    ""force"": 1.055,
    ""aim"": 0.884,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 118,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0118v00"",
      ""sourceType"": 2,
      ""price"": 50000
    }
  },
  {
    ""TeamName"": ""Vietnam"",
    ""force"": 1.055,
    ""aim"": 0.797,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 119,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0119v00"",
      ""sourceType"": 2,
      ""price"": 40000
    }
  },
  {
    ""TeamName"": ""Yemen"",
    ""force"": 1.055,
    ""aim"": 0.797,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 120,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0120v00"",
      ""sourceType"": 2,
      ""price"": 40000
    }
  },
  {
    ""TeamName"": ""Qatar"",
    ""force"": 1.11,
    ""aim"": 0.797,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 121,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0121v00"",
      ""sourceType"": 2,
      ""price"": 50000
    }
  },
  {
    ""TeamName"": ""Lebanon"",
    ""force"": 1.055,
    ""aim"": 0.971,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 122,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0122v00"",
      ""sourceType"": 2,
      ""price"": 50000
    }
  },
  {
    ""TeamName"": ""NorthKorea"",
    ""force"": 1.055,
    ""aim"": 0.884,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 123,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0123v00"",
      ""sourceType"": 2,
      ""price"": 40000
    }
  },
  {
    ""TeamName"": ""Uzbekistan"",
    ""force"": 1.055,
    ""aim"": 0.884,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 124,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0124v00"",
      ""sourceType"": 2,
      ""price"": 50000
    }
  },
  {
    ""TeamName"": ""Turkmenistan"",
    ""force"": 1.055,
    ""aim"": 0.797,
    ""time"": 17.88,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 125,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0125v00"",
      ""sourceType"": 2,
      ""price"": 40000
    }
  },
  {
    ""TeamName"": ""Oman"",
    ""force"": 1.11,
    ""aim"": 0.884,
    ""time"": 18.76,
    ""dominance"": 1,
    ""category"": [
      1
    ],
    ""id"": 126,
    ""lcolor"": ""#9AE9FDFF"",
    ""hcolor"": ""#1F6070FF"",
    ""economy"": {
      ""goodKey"": ""puck0126v00"",
      ""sourceType"": 2,
      ""price"": 50000
    }
  }
]";
        // Replaces Teams with a new list in JSON array order, so code that wants a given team must
        // search by id and not by position. If the string failed to parse, DeserializeObject would
        // throw before this assignment and before leagues is touched, leaving both fields as they
        // were.
        Teams = JsonConvert.DeserializeObject<List<TeamData>>(json);
        // A fresh list is created rather than cleared, so a repeated call does not pile up
        // duplicate league entries.
        leagues = new List<LeagueData>();
        // Enum.GetValues returns every LeagueType member, sorted by underlying value, so leagues
        // gets exactly one entry per member. That includes members no team lists in its category;
        // such a league gets an empty teams list and is still added.
        foreach (LeagueType leagueType in Enum.GetValues(typeof(LeagueType)))
        {
            // isActive starts false and may be switched on below. The teams list holds every team
            // whose category contains this league, passed through SortTeams so Coin teams come
            // first, each group cheapest first.
            LeagueData data = new LeagueData
            {
                type = leagueType,
                isActive = false,
                teams = SortTeams(Teams.FindAll(x => x.category.Contains(leagueType)))
            };

            // Eight league types are switched on by name. Every other LeagueType member keeps
            // isActive false but still receives its full team list. A LeagueType member added
            // later stays inactive unless it is added to this condition as well.
            if (data.type == LeagueType.Owned || data.type == LeagueType.LaLiga || data.type == LeagueType.National || data.type == LeagueType.PersianGulf || data.type == LeagueType.Other
                || data.type == LeagueType.AFCChampionsLeague || data.type == LeagueType.PremierLeague || data.type == LeagueType.UEFAChampionsLeague)
            {
                // Only the activity flag differs; active and inactive leagues carry team lists
                // built the same way.
                data.isActive = true;
            }

            // Entries are appended in GetValues order, so leagues[i] is the i-th LeagueType value
            // in that order. It is not necessarily the league whose numeric value is i, for
            // example if the enum skips numbers.
            leagues.Add(data);
        }

    }
    /// <summary>
    /// Orders a league's teams in two groups: every team whose economy.sourceType is Coin comes
    /// first, then every other team, each group by ascending price. Example: Coin teams priced 500
    /// and 300 and other teams priced 50000 and 40000 become 300, 500, 40000, 50000. A Coin team
    /// always comes before a non-Coin team whatever the two prices are, so the whole list is not in
    /// price order.
    /// </summary>
    static List<TeamData> SortTeams(List<TeamData> inputTeam)
    {
        // First group: teams whose sourceType equals EconomyType.Coin, in the order the input gave
        // them before sorting.
        var initiallyFilltered = inputTeam.FindAll(x => x.economy.sourceType == EconomyType.Coin);
        // List.Sort is not stable, so teams with equal prices, such as several at 500, can end up
        // in any order relative to each other rather than keeping their order from Teams.
        initiallyFilltered.Sort(delegate (TeamData p, TeamData q)
        {
            // Ascending price: CompareTo returns a negative, zero or positive value as Sort
            // requires, so the cheapest team comes first.
            return p.economy.price.CompareTo(q.economy.price);
        });
        // Second group: exactly the input teams that failed the first filter, so together the two
        // groups cover the whole input with no team in both.
        var completelyFillterd = inputTeam.FindAll(x => x.economy.sourceType != EconomyType.Coin);
        // Sorted the same way as the first group but independently, so prices are never compared
        // across the two groups.
        completelyFillterd.Sort(delegate (TeamData p, TeamData q)
        {
            return p.economy.price.CompareTo(q.economy.price);
        });
        // Union yields the first sequence and then the second, each in its own order, and skips
        // elements it has already yielded. No team is in both groups, so nothing is dropped
        // between them, and the result is the Coin group followed by the rest.
        return initiallyFilltered.Union(completelyFillterd).ToList();
    }
    /// <summary>
    /// Writes the current in-memory Teams as JSON through Util.WriteFileToResources under the name
    /// Teams2, including any changes made since Intialize. Only Teams is written; leagues is not
    /// saved. Intialize reads the embedded string, not this output, so a saved file does not change
    /// what the next Intialize call loads.
    /// </summary>
    public static void SaveTeamList()
    {
        // Called before Intialize, Teams is null, and SerializeObject then produces the text null.
        Util.WriteFileToResources("Teams2", JsonConvert.SerializeObject(Teams));
    }
    /// <summary>
    /// Looks a team up by id without touching the result, so an unknown id returns
    /// default(TeamData) to the caller instead of failing here as IsInLeague does. A null check on
    /// the result is the way to test whether an id exists.
    /// </summary>
    public static TeamData GetTeamData(int teamId)
    {
        // Find scans Teams from the start and returns the first team with a matching id, so lookup
        // time grows with the list. If two entries ever shared an id, the one earlier in JSON
        // order would always be the one returned.
        return Teams.Find(x => x.id == teamId);
    }
}
