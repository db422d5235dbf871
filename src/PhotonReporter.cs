/*
 * Drives a monitoring screen for the Photon lobby. Each frame inside the lobby, it shows player
 * and room counts, tracks the highest user count seen in a JSON file under persistentDataPath, and
 * keeps one timed row per listed room. Rooms come from PhotonNetwork.GetRoomList. RoomCached maps
 * room names to rows, and rows that time out set their Remove flag. Those rooms go into
 * ExpiredRooms so they are not shown again while still listed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TordeLix;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PhotonReporter : Photon.PunBehaviour
{
    public static PhotonReporter Manager;
    public Text ConCurrent1;
    public Text ConCurrent2;
    public Text ConCurrent3;
    public Text ConCurrent4;
    public Text ConCurrent5;
    public Text ConCurrent6;
    public Text ConCurrentUser;
    public PhotonReporterRow RoomListRow;
    public Text ConnectionStatus;
    public Transform ListParent;
    /// <summary>
    /// Loaded in Awake before any frame reads MaxCCU. Save writes it back only when a new maximum
    /// appears.
    /// </summary>
    private PhotonServerReport Report;
    private UserModel User;
    [Serializable]
    private class LeageReportClass
    {
        public int LeageId;
        public int Counter;
        public string Name;

    }

    [Serializable]
    private class PhotonServerReport
    {
        public int MaxCCU;
        public List<LeageReportClass> Leages = new List<LeageReportClass>();
    }


    private List<RoomInfo> WaitingRooms = new List<RoomInfo>();
    Dictionary<string , PhotonReporterRow> RoomCached  = new Dictionary<string, PhotonReporterRow>();
    /// <summary>
    /// Names of rooms whose rows counted down to zero. Entries are dropped once the room leaves the
    /// room list, so a later room reusing the name gets a fresh row.
    /// </summary>
    private HashSet<string> ExpiredRooms = new HashSet<string>();
    private string ReportFileName = "report.gd";

    private void Awake()
    {
        Manager=this;
        Load();
        ConCurrentUser.text = "Max CCU: " + Report.MaxCCU;
    }

    /// <summary>
    /// Uses the same lobby name and type as PhotonConnectionCtrl, so it sees the rooms that clients
    /// create there. It also sets User, which GetState needs.
    /// </summary>
    public void Sub_ConnectToPhoton()
    {
        User = VelroraKit.Instance.getLocalProfileData();
        PhotonNetwork.AuthValues = new AuthenticationValues(User.Id.ToString());
        PhotonNetwork.lobby = new TypedLobby("gameLobby", LobbyType.SqlLobby);
        PhotonNetwork.ConnectUsingSettings("v4.0");
    }

    // Update is called once per frame
    void Update()
    {
        if (PhotonNetwork.insideLobby)
        {
            // Players in rooms minus rooms, floored at 0. If every room holds one or two players,
            // this equals the number of two-player rooms. Example: 10 rooms with 14 players gives
            // 4, and count3 below gives 6.
            var count2 = Mathf.Clamp(PhotonNetwork.countOfPlayersInRooms - PhotonNetwork.countOfRooms, 0 ,1000000);
            var count3 = PhotonNetwork.countOfRooms - count2;//Bot
            ConCurrent1.text = "Total Users: " + (PhotonNetwork.countOfPlayers - 1); //Set one for Server Client
            ConCurrent2.text = "Real Matches: " + count2;
            ConCurrent3.text = "Virtual Matches: " + count3;
            ConCurrent4.text = "Count Of Rooms: " + PhotonNetwork.countOfRooms;
            ConCurrent5.text = "Users On Rooms: " + PhotonNetwork.countOfPlayersInRooms;
            ConCurrent6.text = "Users On Master: " + (PhotonNetwork.countOfPlayersOnMaster - 1); //Set one for Server Client
            WaitingRooms = new List<RoomInfo>(PhotonNetwork.GetRoomList());
            // Raises the stored peak only when exceeded, so the file is written once per new high
            // rather than every frame.
            if (Report.MaxCCU < PhotonNetwork.countOfPlayers - 1) //Set one for Server Client
            {
                Report.MaxCCU = PhotonNetwork.countOfPlayers - 1; //Set one for Server Client
                ConCurrentUser.text = "Max CCU: " + Report.MaxCCU;
                Save();
            }
            
            //Remove row
            ExpiredRooms.RemoveWhere(n => WaitingRooms.Find(x => x.Name == n) == null);
            for (int i = 0; i < RoomCached.Count; i++)
            {
                // Drops a row when it has timed out or its room has disappeared. Only timed-out
                // rows mark their room as expired.
                if (RoomCached.Values.ElementAt(i).Remove || WaitingRooms.Find(x => x.Name == RoomCached.Keys.ElementAt(i)) == null)
                {
                    if (RoomCached.Values.ElementAt(i).Remove)
                        ExpiredRooms.Add(RoomCached.Keys.ElementAt(i));
                    RemoveRow(RoomCached.Keys.ElementAt(i));
                }
            }
            //Add new Row
            for (int i = 0; i < WaitingRooms.Count; i++)
            {
                // Reads the room's C0 custom property as its game type. The cast throws if the
                // property is missing or not a boxed int.
                var gameId = (int)WaitingRooms[i].CustomProperties["C0"];

                if (!RoomCached.Keys.ContainsItem(WaitingRooms[i].Name) && !ExpiredRooms.Contains(WaitingRooms[i].Name))
                {
                    // Passing false for worldPositionStays lays the row out in the parent's local
                    // space, as UI list children expect.
                    var cRow = Instantiate(RoomListRow, ListParent , false);
                    cRow.FillOnInit(gameId);
                    RoomCached.Add(WaitingRooms[i].Name , cRow);
                }
            }

            ConnectionStatus.text = "Status: True";
        }
        else
        {
            ConnectionStatus.text = "Status: false";
        }
    }

    public override void OnConnectionFail(DisconnectCause cause)
    {
        ConnectionStatus.color = Color.red;
    }

    public override void OnJoinedLobby()
    {
        Debug.Log("Join lobby " + PhotonNetwork.lobby);
        ConnectionStatus.color = Color.green;
    }

    public override void OnUpdatedFriendList()
    {
        Debug.Log("IsOnline: " + PhotonNetwork.Friends[0].IsOnline +" | IsInRoom: "+ PhotonNetwork.Friends[0].IsInRoom +" | Room: "+PhotonNetwork.Friends[0].Room);
    }

    public void CreatePlayerPeroperties(string userName)
    {
        ExitGames.Client.Photon.Hashtable playerProps = new ExitGames.Client.Photon.Hashtable();
        playerProps.Add(NetworkTurnManager.NickNamePropKey, userName);
        // Package, market and guest values start as empty strings.
        playerProps.Add(NetworkTurnManager.HavePackagePropKey, string.Empty);
        playerProps.Add(NetworkTurnManager.MarketNamePropKey, string.Empty);
        playerProps.Add(NetworkTurnManager.IsGuestPropKey, string.Empty);
        playerProps.Add(NetworkTurnManager.BuildVersionPropKey, Application.version);
        playerProps.Add(NetworkTurnManager.EventIdPropKey, Application.version);
        PhotonNetwork.player.SetCustomProperties(playerProps);
    }

    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        Debug.Log("****failed");
    }

    string GetPvpSqlLobbyFilter(int playerSkillLevel , int gameId)
    {
        // Builds an SQL lobby filter with an exclusive window of 10000 on each side of the skill
        // value. Example: skill 20000 and game 3 give "C0 = 3 AND C1 < 30000 AND C1 > 10000".
        return "C0 = " + gameId + " AND C1 < " + (playerSkillLevel + 10000) + " AND C1 > " + (playerSkillLevel - 10000);

    }

    public override void OnJoinedRoom()
    {
        Debug.Log("Join room");
    }

    public void RemoveRow(string row)
    {
        // Throws KeyNotFoundException if the name has no row. The GameObject is destroyed before
        // the entry is dropped.
        Destroy(RoomCached[row].gameObject);
        RoomCached.Remove(row);
    }

    void UpdateLeage(int leageId)
    {

    }

    public void Save()
    {
        File.WriteAllText(Application.persistentDataPath + "/" + ReportFileName, JsonUtility.ToJson(Report));
    }

    /// <summary>
    /// Malformed JSON raises ArgumentException, which resets the report to empty. Any other read
    /// failure propagates to Awake.
    /// </summary>
    public void Load()
    {
        
        if (File.Exists(Application.persistentDataPath + "/" + ReportFileName))
        {
            try
            {
                Report = JsonUtility.FromJson<PhotonServerReport>(File.ReadAllText(Application.persistentDataPath + "/" + ReportFileName));
            }
            catch (ArgumentException)
            {
                Report = null;
            }
        }
        if (Report == null)
        {
            Report = new PhotonServerReport();
        }
    }

    public void GetState()
    {
        // Looks up the profile id as a Photon friend. The answer arrives in OnUpdatedFriendList,
        // which reads Friends[0]. User is set only by Sub_ConnectToPhoton, so calling this earlier
        // throws NullReferenceException.
        string[] array= {User.Id.ToString()};
        PhotonNetwork.FindFriends(array);
    }

}
