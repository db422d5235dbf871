// Stand-in for the game's Photon room plugins "PvpGoalCount" and "PvpTime", the game server of a one-by-one room: it pairs two players or gives one a bot, decides turns, time and result, and keeps the rewards on the backend stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Newtonsoft.Json;
using Server;

/// <summary>
/// The room's game server. Seat 0 is the room's creator, who kicks off; seat 1 the player who joins,
/// or a bot when nobody joins within BotWaitMs and the creator's match admits one ("iba"; never in a
/// friendly room): the creator's client then plays the bot with its OpponentAI. The server hands out
/// the turns (NewState 7 with "imt" to the side to move and 9 to the other, BotShootRequest 4 for the
/// bot's), relays a shot to the other player, takes the shooter's ShootResult as the truth, reforms
/// both teams after a goal or a foul, and ends the match at the goal count (PvpGoalCount) or once the
/// time is up with a leader (PvpTime; a tie plays on to a golden goal). The winner takes the loser's
/// entry price and a level; both are kept on the backend, which marks the result cloud-updated for
/// the player's market. A rematch starts when the other player accepts it (a bot at once), or times
/// out after RematchWaitMs. A player whose build ("bvp") is older than the backend's MinimumBuild is
/// ordered out to update (KickOffOrder, UpgradeBuild) and not seated.
/// </summary>
public sealed class PvpRoomPlugin : RoomPlugin
{
    /// <summary>A match's rules, from the game's match table.</summary>
    public sealed class Rules
    {
        public int Price;
        public int Goals = 3;
        public float Seconds = 180;
    }

    const byte Shoot = 1, Move = 3, BotShootRequest = 4, ShootResult = 6, NewStateForShooter = 7, NewStateRequest = 8, NewStateForOpponent = 9,
        SceneIsLoaded = 10, MatchFinish = 11, Emoji = 13, Waiting = 14, RejoinState = 16, RematchRequest = 19, AcceptRematch = 20,
        BeforeStartGame = 21, StartGameTimer = 22, GoldenGoal = 25, RematchTimeOut = 26, KickOffOrder = 27, CheckStarter = 28, FinishedForRejoin = 30, LeaveRoom = 31, ReformCheck = 36;
    const int BotWaitMs = 5000, RematchWaitMs = 10000, BotActor = 0;
    /// <summary>KickOffCode.UpgradeBuild, the reason that sends the player to the market's update page.</summary>
    const int UpgradeBuild = 8;
    /// <summary>A turn's seconds at the lowest time level (TeamManager.getUpgradeValueOfTime(0)).</summary>
    const float TurnSeconds = 17;

    readonly bool timed;
    readonly Func<GameServer> backend;
    readonly Func<int, Rules> rulesOf;
    readonly List<RoomActor> seats = new List<RoomActor>();
    readonly HashSet<int> awaited = new HashSet<int>();
    Rules rules;
    byte awaitedCode;
    Action next;
    bool bot, started, finished, kickOff, goldenGoal, timeUp;
    int turn, shotId;
    int[] goals = new int[2];
    double gameEnds;
    Hashtable shot, result, finish;
    object botTimer, gameTimer, rematchTimer;
    RoomActor rematchAsker;

    PvpRoomPlugin(bool timed, Func<GameServer> backend, Func<int, Rules> rulesOf)
    {
        this.timed = timed;
        this.backend = backend;
        this.rulesOf = rulesOf;
    }

    /// <summary>Registers both plugins: backend gives the backend stand-in that keeps the results (null: none is kept), rules a match's rules by its id.</summary>
    public static void Register(Func<GameServer> backend, Func<int, Rules> rules)
    {
        PhotonCloud.RegisterPlugin("PvpGoalCount", room => new PvpRoomPlugin(false, backend, rules));
        PhotonCloud.RegisterPlugin("PvpTime", room => new PvpRoomPlugin(true, backend, rules));
    }

    public override void OnCreateGame(RoomActor creator)
    {
        if (Outdated(creator)) return;
        seats.Add(creator);
        rules = (creator.Properties["gi"] is int game ? rulesOf(game) : null) ?? new Rules();
        if (true.Equals(creator.Properties["iba"]) && !Room.CustomProperties.ContainsKey("friend"))
            botTimer = Room.CreateTimer(() => { bot = true; Begin(); }, BotWaitMs);
    }

    public override void OnJoin(RoomActor actor, bool rejoin)
    {
        if (rejoin)
        {
            if (finished) Room.BroadcastEvent(FinishedForRejoin, finish, new[] { actor.ActorNumber });
            else if (started) Room.BroadcastEvent(RejoinState, StateFor(actor), new[] { actor.ActorNumber });
            return;
        }
        if (Outdated(actor)) return;
        seats.Add(actor);
        Begin();
    }

    public override void OnLeave(RoomActor actor, bool inactive)
    {
        if (!seats.Contains(actor)) return;
        if (!started)
        {
            Room.StopTimer(botTimer);
            Room.IsOpen = Room.IsVisible = false;
        }
        else if (!finished)
        {
            if (inactive) Room.BroadcastEvent(Waiting, null);
            else Finish(1 - seats.IndexOf(actor), true);
        }
    }

    public override bool OnRaiseEvent(RoomActor sender, byte code, object content)
    {
        switch (code)
        {
            case Move:
            case Emoji:
                return true;
            case Shoot:
                Relay(sender, (Hashtable)content);
                break;
            case ShootResult:
                result = (Hashtable)content;
                if (awaited.Count == 0) Judge();
                break;
            case LeaveRoom:
                if (started && !finished) Finish(1 - seats.IndexOf(sender), true);
                break;
            case RematchRequest:
                AskRematch(sender);
                break;
            case AcceptRematch:
                if (rematchAsker != null && rematchAsker != sender) Rematch();
                break;
            default:
                if (code == awaitedCode && awaited.Remove(sender.ActorNumber) && awaited.Count == 0) Go();
                break;
        }
        return false;
    }

    /// <summary>The game server's build check: an actor whose build is older than the backend's MinimumBuild is ordered out.</summary>
    bool Outdated(RoomActor actor)
    {
        var server = backend == null ? null : backend();
        Version build, minimum;
        if (server == null || !Version.TryParse(actor.Properties["bvp"] as string, out build) || !Version.TryParse(server.MinimumBuild, out minimum) || build >= minimum) return false;
        Room.BroadcastEvent(KickOffOrder, UpgradeBuild, new[] { actor.ActorNumber });
        return true;
    }

    /// <summary>Each player learns of the other (or of the bot), closes the room, and the match waits for both fields.</summary>
    void Begin()
    {
        started = true;
        Room.StopTimer(botTimer);
        Room.IsOpen = Room.IsVisible = false;
        foreach (var actor in seats) Room.BroadcastEvent(BeforeStartGame, Opponent(actor), new[] { actor.ActorNumber });
        Await(SceneIsLoaded, seats, StartGame);
    }

    /// <summary>OpponentDataClass, as JSON, of the viewer's opponent: the other player's properties and level, or a bot like the viewer.</summary>
    string Opponent(RoomActor viewer)
    {
        var other = seats.FirstOrDefault(a => a != viewer);
        var data = new Dictionary<string, object> { { "TurnDuration", TurnSeconds }, { "IsBot", other == null }, { "Level", LevelOf(other ?? viewer) } };
        if (other == null)
        {
            data["UserId"] = "0";
            data["NickName"] = "Bot";
            data["FanTeamId"] = viewer.Properties["bci"];
        }
        else
        {
            data["UserId"] = other.UserId;
            data["NickName"] = other.Properties["nn"];
            data["UserName"] = other.Properties["un"];
            data["AvatarId"] = other.Properties["ai"];
            data["SelectedTeamId"] = other.Properties["sti"];
            data["SelectedFormationId"] = other.Properties["fid"];
            data["IsStarter"] = other == seats[0];
            data["FriendActive"] = true;
        }
        return JsonConvert.SerializeObject(data);
    }

    /// <summary>A new game in the room: the game timer for a timed match, then the starter's first turn once both confirm.</summary>
    void StartGame()
    {
        goals = new int[2];
        turn = 0;
        kickOff = true;
        finished = goldenGoal = timeUp = false;
        rematchAsker = null;
        if (timed)
        {
            Room.BroadcastEvent(StartGameTimer, rules.Seconds);
            gameEnds = PhotonCloud.Now + rules.Seconds;
            gameTimer = Room.CreateTimer(() => timeUp = true, (int)(rules.Seconds * 1000));
        }
        Room.BroadcastEvent(CheckStarter, null);
        Await(CheckStarter, seats, SendTurn);
    }

    void SendTurn()
    {
        if (bot && turn == 1)
        {
            Room.BroadcastEvent(BotShootRequest, new Hashtable { { "fs", kickOff } });
            return;
        }
        var mover = seats[turn];
        Room.BroadcastEvent(NewStateForShooter, new Hashtable { { "imt", true }, { "fs", kickOff } }, new[] { mover.ActorNumber });
        Room.BroadcastEvent(NewStateForOpponent, new Hashtable { { "fs", kickOff } }, Others(mover));
    }

    /// <summary>The shot goes to the other player with its number and the kick-off rule it was made under; the result waits for their field to stop.</summary>
    void Relay(RoomActor shooter, Hashtable content)
    {
        shot = new Hashtable { { "aid", content["aid"] }, { "shs", content["shs"] }, { "cfs", kickOff }, { "sip", ++shotId } };
        Room.BroadcastEvent(Shoot, shot, Others(shooter));
        Await(NewStateRequest, seats.Where(a => a != shooter), () => { if (result != null) Judge(); });
    }

    /// <summary>
    /// The shot's result: a goal counts for the shooter (an own goal for the other side), and the side
    /// that conceded kicks off; a foul or any other shot passes the turn. At the goal count, in a golden
    /// goal, or with the time up and a leader, the match ends; a tie at the end starts the golden goal.
    /// </summary>
    void Judge()
    {
        if (!started || finished) return;
        bool goal = (bool)result["goal"], own = (bool)result["iog"], foul = result.ContainsKey("fs");
        result = null;
        shot = null;
        turn = 1 - turn;
        if (goal)
        {
            int scorer = own ? turn : 1 - turn;
            goals[scorer]++;
            if (goldenGoal || (!timed && goals[scorer] >= rules.Goals))
            {
                Finish(scorer, false);
                return;
            }
            turn = 1 - scorer;
        }
        if (timeUp && !goldenGoal)
        {
            if (goals[0] != goals[1])
            {
                Finish(goals[0] > goals[1] ? 0 : 1, false);
                return;
            }
            goldenGoal = true;
            Room.BroadcastEvent(GoldenGoal, null);
        }
        kickOff = goal || foul;
        if (!kickOff)
        {
            SendTurn();
            return;
        }
        var formations = new Hashtable();
        foreach (var actor in seats) formations[actor.UserId] = actor.Properties["fid"];
        Room.BroadcastEvent(ReformCheck, formations);
        Await(ReformCheck, seats, SendTurn);
    }

    /// <summary>PvpMatchFinish: the winner's actor and, per side ("w", "l"), its level-up, coins and medals; the backend keeps them.</summary>
    void Finish(int winner, bool opponentLeft)
    {
        finished = true;
        Room.StopTimer(gameTimer);
        awaited.Clear();
        next = null;
        finish = new Hashtable { { "ira", !opponentLeft }, { "opl", opponentLeft }, { "wip", winner < seats.Count ? seats[winner].ActorNumber : BotActor } };
        for (int seat = 0; seat < seats.Count; seat++)
        {
            bool won = seat == winner;
            string side = won ? "w" : "l";
            int coins = won ? rules.Price : -rules.Price, level = 0;
            if (Keep(seats[seat], coins, won, ref level)) finish[seats[seat].Properties["btp"] + "_cdu"] = true;
            finish[side + "lvlUp"] = level;
            finish[side + "gc"] = coins;
            finish[side + "gm"] = 0;
        }
        Room.BroadcastEvent(MatchFinish, finish);
    }

    /// <summary>Keeps a side's result on the backend: its coins, a level up for the winner, the last match state (1 won, 2 lost).</summary>
    bool Keep(RoomActor actor, int coins, bool won, ref int level)
    {
        var server = backend == null ? null : backend();
        int id;
        if (server == null || !int.TryParse(actor.UserId, out id) || server.User(id) == null) return false;
        long balance;
        server.User(id).Balances.TryGetValue("coin", out balance);
        server.SetBalance(id, "coin", balance + coins);
        if (won) server.SetParameter(id, "LVL", (level = LevelOf(actor) + 1).ToString());
        server.SetParameter(id, "LMS", won ? "1" : "2");
        return true;
    }

    int LevelOf(RoomActor actor)
    {
        var server = backend == null ? null : backend();
        int id, level;
        string value;
        var user = server != null && int.TryParse(actor.UserId, out id) ? server.User(id) : null;
        return user != null && user.Parameters.TryGetValue("LVL", out value) && int.TryParse(value, out level) ? level : 0;
    }

    void AskRematch(RoomActor asker)
    {
        if (!finished || rematchAsker != null) return;
        rematchAsker = asker;
        if (bot)
        {
            Rematch();
            return;
        }
        Room.BroadcastEvent(RematchRequest, null, Others(asker));
        rematchTimer = Room.CreateTimer(() => Room.BroadcastEvent(RematchTimeOut, null), RematchWaitMs);
    }

    void Rematch()
    {
        Room.StopTimer(rematchTimer);
        StartGame();
    }

    /// <summary>
    /// UpdateCurrentStateAfterRejoin: golden goal, game timer and time left, whose turn with the
    /// kick-off rule and the turn time left (the "ptl" cached at the drop), and a shot the player has
    /// still to watch ("pr", with the shot when it was not seen).
    /// </summary>
    Hashtable StateFor(RoomActor actor)
    {
        object cached = actor.Properties["ptl"];
        bool pending = awaitedCode == NewStateRequest && awaited.Contains(actor.ActorNumber);
        var state = new Hashtable
        {
            { "ggs", goldenGoal }, { "gts", !timed || timeUp }, { "gtl", (float)Math.Max(0, gameEnds - PhotonCloud.Now) },
            { "imt", !(bot && turn == 1) && seats[turn] == actor }, { "fs", kickOff },
            { "tl", cached is float && (float)cached > 0 ? (float)cached : TurnSeconds }, { "pr", pending }
        };
        if (pending && shot != null) foreach (var pair in shot) state[pair.Key] = pair.Value;
        return state;
    }

    void Await(byte code, IEnumerable<RoomActor> from, Action then)
    {
        awaitedCode = code;
        awaited.Clear();
        foreach (var actor in from) awaited.Add(actor.ActorNumber);
        next = then;
        if (awaited.Count == 0) Go();
    }

    void Go()
    {
        var then = next;
        next = null;
        if (then != null) then();
    }

    int[] Others(RoomActor actor)
    {
        return seats.Where(a => a != actor).Select(a => a.ActorNumber).ToArray();
    }
}
