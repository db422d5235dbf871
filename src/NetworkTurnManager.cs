/*
 * Sends and receives the match's network messages over Photon. Send methods pack their arguments
 * into hashtables under short shared keys and raise them as reliable events identified by byte
 * codes. Struct payloads go through BinaryFormatter byte arrays. OnEvent, registered in Start as
 * the client's event callback, routes each incoming code to a NetworkManager.Instance handler,
 * unboxing the payload for a few codes and passing it as an object for the rest. Both ends must
 * agree on the keys, codes and serialized types.
 */
using System.Collections;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class NetworkTurnManager : Photon.PunBehaviour {

    #region Props
    /// <summary>
    /// Short key strings used in event hashtables and player custom properties. The receiving side
    /// reads values by these exact strings, so renaming a value breaks any peer that still uses the
    /// old one.
    /// </summary>
    public static readonly string AgentIdPropKey = "aid";
    public static readonly string ShootSpeedPropKey = "shs";
    public static readonly string MoveSelectedStatePropKey = "ss";
    public static readonly string MoveAnglePropKey = "ma";
    public static readonly string MoveScalePropKey = "ms";
    public static readonly string IsGoalPropKey = "goal";
    public static readonly string IsOwnGoalPropKey = "iog";
    public static readonly string BotAilevelPropKey = "botAi";
    /// <summary>
    /// Holds the same string as SelectedFormationIdPropKey, so both names address one custom
    /// property.
    /// </summary>
    public static readonly string SelectedFormationPropKey = "fid";
    public static readonly string NickNamePropKey = "nn";
    public static readonly string UserNamePropKey = "un";
    public static readonly string MatchStatusPropKey = "mas";
    public static readonly string TimeLeftPropKey = "tl";
    public static readonly string MyGoalCountPropKey = "mgc";
    public static readonly string OpponentGoalCountPropKey = "ogc";
    public static readonly string IsMyTurnPropKey = "imt";
    public static readonly string IsTimeOutPropKey = "ito";
    public static readonly string FiledStatePropKey = "fst";
    public static readonly string SidePropKey = "sid";
    public static readonly string GTimeLeftPropKey = "gtl";
    public static readonly string GTStopedPropKey = "gts";
    public static readonly string PlayerTimeLeftPropKey = "ptl";
    public static readonly string OpponentLeftPropKey = "opl";
    public static readonly string WinnerActorIdPropKey = "wip";
    public static readonly string IsRematchActivePropKey = "ira";
    public static readonly string ShootIdPropKey = "sip";
    public static readonly string WaitForOpponentPropKey = "wfo";
    public static readonly string FoulStatePropKey = "fs";
    public static readonly string CashShootFoulStatePropKey = "cfs";
    public static readonly string MakePendPropKey = "pr";
    public static readonly string RematchTimeOutPropKey = "rt";
    public static readonly string GoldenGoalStatePropKey = "ggs";
    public static readonly string WinnerPopulatityFXPropKey = "wpFX";

    public static readonly string MatchGivenMedalPropKey = "gm";
    public static readonly string MatchGivenCoinPropKey = "gc";
    public static readonly string MatchGivenVideoAdsPropKey = "gv";
    public static readonly string UserNewLevelPropKey = "unl";

    public static readonly string WinnerCoachGivenCoin = "wcgc";
    public static readonly string DrawCoachGivenCoin = "cgc";
    public static readonly string LooserCoachGivenCoin = "lcgc";

    public static readonly string HavePackagePropKey = "hp";
    public static readonly string MarketNamePropKey = "btp";
    public static readonly string IsGuestPropKey = "igp";
    public static readonly string BuildVersionPropKey = "bvp";
    public static readonly string FriendKey = "friendReq";
    public static readonly string IsLevelUPPropKey = "lvlUp";

    public static readonly string ChatPackIdPropKey = "pId";
    public static readonly string ChatIdPropKey = "id";
    public static readonly string ChatTypePropKey = "type";

    public static readonly string DeviceIdPropKey = "di";

    public static readonly string SelectedFormationIdPropKey = "fid";
    public static readonly string SelectedTeamIdPropKey = "sti";
    public static readonly string AvatarIdPropKey = "ai"; 
    public static readonly string CloudDataUpdatePropKey = "_cdu";
    public static readonly string GameCancelPropKey = "gco";

    //Event 3
    public static readonly string WinnerEventCoinPropKey = "wevc";

    //Experimental
    public static readonly string EventIdPropKey = "ei";
    public static readonly string GameIdPropKey = "gi";

    //Bot props
    public static readonly string BotClubIDPropKey = "bci";
    public static readonly string IsBotActivePropKey = "iba";
    #endregion

    #region Events    
    /// <summary>
    /// Event codes in the byte range that RaiseEvent accepts. Several of them, such as
    /// EvShootResult, EvNewStateRequest and EvSceneIsLoaded, are only raised here. OnEvent has no
    /// case for them, so this client ignores them if they arrive.
    /// </summary>
    public const byte EvShoot                   = 1;
    public const byte EvShootResult             = 6;
    public const byte EvMove                    = 3;
    public const byte EvBotShootRequest         = 4;
    public const byte EvNewStateRequest         = 8;
    public const byte EvNewStateForShooter      = 7;
    public const byte EvNewStateForOpponent     = 9;
    public const byte EvSceneIsLoaded           = 10;
    public const byte EvPvpMatchFinish          = 11;
    public const byte EvEmoji                   = 13;
    public const byte EvWaiting                 = 14;
    public const byte EvGetCurrentStatusRequest = 15;
    public const byte EvUpdateCurrentStateAfterRejoin = 16;
    public const byte EvSendCurrentStatusToServer = 17;
    public const byte EvSendShootResultRequest  = 18;
    public const byte EvRematchRequest          = 19;
    public const byte EvSendRejectRematchRequest = 24;
    public const byte EvSendAcceptRematchRequest = 20;
    public const byte EvBeforeStartGame         = 21;
    public const byte EvStartGameTimer          = 22;
    public const byte EvStopGameTimer           = 23;
    public const byte EvGoldenGoal              = 25;
    public const byte EvRematchTimeOut          = 26;
    public const byte EvKickOffOrder            = 27;
    public const byte EvCheckStarter            = 28;
    public const byte EvNewStateDelivered       = 29;
    public const byte EvGameFinishedForRejoinPlayer = 30;
    public const byte EvLeaveRoom               = 31;
    public const byte EvTorTimeFinished         = 32;
    public const byte EvUpdateTable             = 33;
    public const byte EvTorMatchFinish          = 35;
    public const byte EvReformCheck             = 36;

    #endregion

    #region Multi match Properties
    public int MatchTurnCount = 2;
    #endregion

    #region Bot Properties
    /// <summary>
    /// When set, SendShoot and SendPlayerMoves return without raising anything, so this instance
    /// broadcasts no shots or moves.
    /// </summary>
    public bool Isbot;

    #endregion

	void Start () {
        // Uses plain assignment, so this replaces any handler that was assigned earlier. Any later
        // assignment elsewhere would in turn replace OnEvent.
        PhotonNetwork.OnEventCall = OnEvent;
    }

    #region SendEvents

    public void SendShoot(int id, SerializableVector3 Speed)
    {
        // Pairs with the Isbot field: a bot-driven instance sends no shot events.
        if (Isbot) return;
        Debug.Log("<color=#FFFF00>SendShoot: </color>" + EvShoot);
        ExitGames.Client.Photon.Hashtable customEventContent = new ExitGames.Client.Photon.Hashtable();        
        customEventContent.Add(AgentIdPropKey, id);
        // Stored as a BinaryFormatter byte array, so the receiver must pass it through
        // ConvertByteToObj and cast the result to SerializableVector3.
        customEventContent.Add(ShootSpeedPropKey, ConvertObjToByte(Speed));
        // Sent reliably with default event options.
        PhotonNetwork.RaiseEvent(EvShoot, customEventContent, true, null);
    }

    /// <summary>
    /// Goal and own-goal flags are always present, but the foul and timeout keys are added only
    /// when true, so a receiver has to test for those keys before reading them. Example:
    /// SendTurnTimeIsPassed produces {goal: false, iog: false, ito: 1} with no fs key.
    /// </summary>
    public void SendShootResult(bool isGoal , bool isFoul , bool isOwnGoal = false , bool isTimeOut = false)
    {
        Debug.Log("<color=#FFFF00>SendShootResult: </color>" + isGoal);
        ExitGames.Client.Photon.Hashtable customEventContent = new ExitGames.Client.Photon.Hashtable();
        customEventContent.Add(IsGoalPropKey, isGoal);
        customEventContent.Add(IsOwnGoalPropKey, isOwnGoal);
        if (isFoul)
            customEventContent.Add(FoulStatePropKey , (int)FoulState.Foul);
        if (isTimeOut)
            customEventContent.Add(IsTimeOutPropKey, 1);
        PhotonNetwork.RaiseEvent(EvShootResult, customEventContent, true, null);

    }

    public void SendNewStateRequest()
    {
        // Unsubscribes itself first, so a subscription made for one stop sends only one request.
        // Both cached-shot flags are then cleared before the contentless request goes out.
        PlayersController.Instance.OnStoppedEvent -= SendNewStateRequest;
        PlayersController.Instance.BotShootCashed = false;
        PlayersController.Instance.shootCashed = false;
        Debug.Log("<color=#FFFF00>SendNewStateRequest</color>");
        PhotonNetwork.RaiseEvent(EvNewStateRequest, null, true, null);
    }

    public void SendTurnTimeIsPassed()
    {
        Debug.Log("<color=#FFFF00>SendTurnTimeIsPassed</color>");
        // A turn timeout is reported as a non-goal, non-foul shot result with the timeout marker
        // set.
        SendShootResult(false, false , false , true);
    }

    public void SendMatchSceneLoaded()
    {
        Debug.Log("<color=#FFFF00>SendMatchSceneLoaded</color>");
        PhotonNetwork.RaiseEvent(EvSceneIsLoaded, null, true, null);
    }
    
    /// <summary>
    /// The scale value defaults to -1 and is sent as-is when the caller omits it. A receiver sees
    /// -1, not a missing key.
    /// </summary>
    public void SendPlayerMoves(bool selected, float angle, int id , float scale = -1)
    {
        if (Isbot) return;

        ExitGames.Client.Photon.Hashtable customEventContent = new ExitGames.Client.Photon.Hashtable();
        customEventContent.Add(AgentIdPropKey, id);
        customEventContent.Add(MoveAnglePropKey, angle);
        // Always sent, including the -1 default.
        customEventContent.Add(MoveScalePropKey, scale);
        customEventContent.Add(MoveSelectedStatePropKey, selected);

        PhotonNetwork.RaiseEvent(EvMove, customEventContent, true, null);
    }

    public void SendEmoji(int packId , int id , int chatType)
    {
        ExitGames.Client.Photon.Hashtable customEventContent = new ExitGames.Client.Photon.Hashtable();
        customEventContent.Add(ChatIdPropKey, id);
        customEventContent.Add(ChatPackIdPropKey, packId);
        customEventContent.Add(ChatTypePropKey, chatType);
        PhotonNetwork.RaiseEvent(EvEmoji, customEventContent, true, null);
    }

    public void SendNewFormation(int formationId)
    {
        ExitGames.Client.Photon.Hashtable playerProps = new ExitGames.Client.Photon.Hashtable();
        // Sets a player custom property rather than raising an event, so Photon keeps it on the
        // player and shares it with the room.
        playerProps.Add(SelectedFormationPropKey, formationId);        
        PhotonNetwork.player.SetCustomProperties(playerProps);
    }
    
    public void SendCurrentStatusToServer(Formation filedState , Side mySide)
    {
        ExitGames.Client.Photon.Hashtable customEventContent = new ExitGames.Client.Photon.Hashtable();
        // The formation is sent as a BinaryFormatter byte array and the side as its int value. The
        // receiver must deserialize the first and cast back the second.
        customEventContent.Add(FiledStatePropKey, ConvertObjToByte(filedState));
        customEventContent.Add(SidePropKey, (int)mySide);
        PhotonNetwork.RaiseEvent(EvSendCurrentStatusToServer, customEventContent, true, null);

    }

    /// <summary>
    /// The event code alone carries the message; this rematch event and the other parameterless
    /// senders below send no content.
    /// </summary>
    public void SendAcceptRematchRequest()
    {
        PhotonNetwork.RaiseEvent(EvSendAcceptRematchRequest, null, true, null);
    }
    public void SendRejectRematchRequest()
    {
        PhotonNetwork.RaiseEvent(EvSendRejectRematchRequest, null, true, null);
    }

    public void SendRematchRequest()
    {
        PhotonNetwork.RaiseEvent(EvRematchRequest, null, true, null);
    }

    public void SendCheckStarterDelivery()
    {
        PhotonNetwork.RaiseEvent(EvCheckStarter, null, true, null);
    }

    public void SendNewStateDelivered()
    {
        PhotonNetwork.RaiseEvent(EvNewStateDelivered, null, true, null);
    }

    public void SendLeaveRoomRequest()
    {
        PhotonNetwork.RaiseEvent(EvLeaveRoom, null, true, null);
    }


    public void SendTorTimeFinished()
    {
        PhotonNetwork.RaiseEvent(EvTorTimeFinished , null , true , null);
    }

    public void SendReformCheckAnswer()
    {
        PhotonNetwork.RaiseEvent(EvReformCheck, null , true, null);
    }
    #endregion


    /// <summary>
    /// Routes on eventCode only and never reads senderId, so each code is handled the same way
    /// whoever raised it. Unmatched codes fall through the switch and do nothing.
    /// </summary>
    public void OnEvent(byte eventCode, object content, int senderId)
    {
        switch (eventCode)
        {
            case EvBeforeStartGame:
                // Unboxing casts: if the payload is not exactly that type, or is null, the cast
                // throws before the handler runs. This applies here and for the float, int and
                // string cases below.
                NetworkManager.Instance.OnBeforeStartGame((string) content); break;
            case EvShoot:
                NetworkManager.Instance.OnOpponentShootStarted(content); break;
            case EvMove:
                NetworkManager.Instance.OnOpponentMove(content); break;
            case EvPvpMatchFinish:
                NetworkManager.Instance.OnGameFinished(content); break;
            case EvBotShootRequest:
                NetworkManager.Instance.OnBotShootRequest(content); break;
            case EvEmoji:
                NetworkManager.Instance.OnChatRecive(content); break;
            case EvWaiting:
                NetworkManager.Instance.OnWaiting(); break;
            case EvGetCurrentStatusRequest:
                NetworkManager.Instance.OnGetCurrentStatusRequest(); break;
            case EvNewStateForShooter:
                NetworkManager.Instance.OnNewStateForShooterRecived(content); break;
            case EvNewStateForOpponent :
                NetworkManager.Instance.OnNewStateForOpponentRecived(content); break;
            case EvUpdateCurrentStateAfterRejoin:
                NetworkManager.Instance.OnRejoin(content); break;
            case EvSendShootResultRequest:
                NetworkManager.Instance.OnSendShootResultRequest(); break;
            case EvRematchRequest:
                NetworkManager.Instance.OnRematchRequest(); break;
            case EvStartGameTimer:
                // Needs a boxed float; a double payload throws InvalidCastException.
                NetworkManager.Instance.OnStartGameTimer((float)content); break;
            case EvStopGameTimer:
                NetworkManager.Instance.OnStopGameTimer(); break;
            case EvGoldenGoal:
                NetworkManager.Instance.OnGoldenGoalStart(); break;
            case EvRematchTimeOut:
                NetworkManager.Instance.OnRematchTimeOut(); break;
            case EvKickOffOrder :
                NetworkManager.Instance.OnKickOffOrder((int)content); break;
            case EvGameFinishedForRejoinPlayer:
                NetworkManager.Instance.OnGameFinishedForRejoinPlayer(content); break;
            case EvCheckStarter:
                NetworkManager.Instance.OnCheckStarter(); break;

            //Event3
            case EvUpdateTable:
                NetworkManager.Instance.OnUpdateTable((string)content); break;
            case EvTorMatchFinish :
                NetworkManager.Instance.OnTorMatchFinish(content); break;

            //For Darbi To Zanjooni
            case EvReformCheck:
                NetworkManager.Instance.OnReformCheck(content);break;
        }
    }

    #region Serialize and Deserialize with binary formater    
    /// <summary>
    /// The object's runtime type and every field it holds must be marked Serializable, or Serialize
    /// throws SerializationException.
    /// </summary>
    public byte[] ConvertObjToByte(object obj)
    {
        byte[] data;
        BinaryFormatter bf = new BinaryFormatter();

        using (MemoryStream ms = new MemoryStream())
        {
            bf.Serialize(ms, obj);
            data = ms.ToArray();
            // Copy the contents of the memory stream to storing bytes.
        }

        return data;
    }

    /// <summary>
    /// BinaryFormatter records type and assembly names, so the bytes only read back where the same
    /// types exist. The caller casts the returned object. Disposing the stream after Deserialize
    /// returns does not affect the result.
    /// </summary>
    public object ConvertByteToObj(byte[] bytes)
    {

        BinaryFormatter formatter = new BinaryFormatter();
        using (MemoryStream stream = new MemoryStream(bytes))
        {
            return formatter.Deserialize(stream);
        }

    }
    #endregion

}
