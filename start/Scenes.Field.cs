// The match part of "Merged": the field under SoccerField, woken when a match starts.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Goal line and goal mouth, as PlayersController.CheckGoal tests them; the rest of the outline is this scene's choice.</summary>
    const float GoalLine = 1.66f, GoalLeft = -0.315f, GoalRight = 0.262f, GoalDepth = 0.25f, Post = 0.03f;
    const float SideLeft = -0.975f, SideRight = 0.92f, Corner = 0.15f;
    const float PuckRadius = 0.1f, BallRadius = 0.08f, BallMass = 0.5f;

    /// <summary>
    /// The field: camera, the discs (home 1-5, away 6-10, then the ball, as PlayersController and
    /// OpponentAI index them) standing in formation 0, the walls, the bot, the HUD. Masses come from
    /// the teams when a match starts (Team.SetTeamPucksData); the ball's is set here.
    /// </summary>
    static void BuildField(GameObject field)
    {
        if (FormationsList.Formations == null) FormationsList.Intialize();
        var camera = Node("Main Camera", field).AddComponent<Camera>();
        camera.tag = "MainCamera";
        camera.orthographicSize = 2f;
        camera.transform.position = new Vector3(0, 10, 0);

        var controller = Node("PlayersController", field).AddComponent<PlayersController>();
        var teams = Node("Teams", field);
        var home = BuildTeam(teams, "Home", Side.MyTeam);
        var away = BuildTeam(teams, "Away", Side.AwayTeam);
        var ball = Disc(teams, "ball", 0, 0, BallRadius, Vector3.zero);
        ball.Mass = BallMass;
        Node("shadow", ball.gameObject);
        var players = new Player[11];
        for (int i = 0; i < 5; i++)
        {
            players[i] = home.players[i].GetComponent<Player>();
            players[i + 5] = away.players[i].GetComponent<Player>();
        }
        players[10] = ball;
        controller.Players = players;
        controller.MinimumForce = 10;
        controller.MaximumForce = 100;
        controller.forceCofficient = 3;
        controller.lines = Walls(Node("Walls", field));
        controller.ballSparks = new[] { Sparks("ballSparks0"), Sparks("ballSparks1") };
        controller.puckSparks = new[] { Sparks("puckSparks0"), Sparks("puckSparks1") };

        var arrow = Node("Arrow", controller.gameObject, false).AddComponent<ArrowController>();
        arrow.arrowMaxScale = 60;
        arrow.Arrow = Node("Arrow", arrow.gameObject).transform;
        arrow.Arrow.gameObject.AddComponent<RectTransform>();
        controller.ArrowController = arrow;

        var manager = Node("TeamManager", field).AddComponent<TeamManager>();
        manager.HomeTeam = home;
        manager.AwayTeam = away;
        var formations = Node("FormationManager", field).AddComponent<FormationManager>();
        formations.Team1 = home;
        formations.Team2 = away;
        Node("NetworkTimer", field).AddComponent<NetworkTimer>();
        controller.botAI = BuildBot(field, ball);
        controller.gameHUD = BuildHud(field);
    }

    /// <summary>Five discs of a side, at formation 0 (the away side mirrored, as Team.GoInPos does).</summary>
    static Team BuildTeam(GameObject teams, string name, Side side)
    {
        var team = Node(name, teams).AddComponent<Team>();
        team.TeamSide = side;
        team.players = new Transform[5];
        var formation = FormationsList.GetFormation(0);
        for (int i = 0; i < 5; i++)
        {
            var position = formation.position[i].GetPosition();
            if (side == Side.AwayTeam) position.z *= -1;
            int number = i + 1 + (int)side * 5;
            var disc = Disc(team.gameObject, "puck" + number, number, (int)side, PuckRadius, position);
            disc.puck = Node("puck", disc.gameObject);
            disc.puck.AddComponent<SpriteRenderer>();
            Node("ring", disc.gameObject).AddComponent<Rotate>().gameObject.AddComponent<SpriteRenderer>();
            var touch = disc.gameObject.AddComponent<ForceTest>();
            touch.ball = disc;
            touch.CanSelectObj = Node("CanSelect", disc.gameObject, false);
            touch.CanSelectObj.AddComponent<SpriteRenderer>();
            team.players[i] = disc.transform;
        }
        return team;
    }

    static Player Disc(GameObject parent, string name, int number, int teamId, float radius, Vector3 position)
    {
        var disc = Node(name, parent).AddComponent<Player>();
        disc.transform.position = position;
        disc.Number = number;
        disc.TeamId = teamId;
        disc.Radius = radius;
        return disc;
    }

    /// <summary>
    /// The outline, counter-clockwise seen from above (x right, z up), so each wall's signed
    /// distance (LineHelper.distanceFrom) is positive inside and its normal points inside. Lines 3/7
    /// and 13/17 are the posts of the far (away) and near (home) goal; 2/8 and 12/18 the end walls
    /// beside them; 4-6 and 14-16 the goals' sides and back; 9, 11, 19, 1 the corners.
    /// </summary>
    static LineRow[] Walls(GameObject walls)
    {
        float h = GoalLine, d = GoalLine + GoalDepth;
        var corners = new[]
        {
            new Vector3(SideRight, 0, -h + Corner), new Vector3(SideRight, 0, h - Corner), new Vector3(SideRight - Corner, 0, h),
            new Vector3(GoalRight + Post, 0, h), new Vector3(GoalRight, 0, h), new Vector3(GoalRight, 0, d), new Vector3(GoalLeft, 0, d),
            new Vector3(GoalLeft, 0, h), new Vector3(GoalLeft - Post, 0, h), new Vector3(SideLeft + Corner, 0, h), new Vector3(SideLeft, 0, h - Corner),
            new Vector3(SideLeft, 0, -h + Corner), new Vector3(SideLeft + Corner, 0, -h), new Vector3(GoalLeft - Post, 0, -h), new Vector3(GoalLeft, 0, -h),
            new Vector3(GoalLeft, 0, -d), new Vector3(GoalRight, 0, -d), new Vector3(GoalRight, 0, -h), new Vector3(GoalRight + Post, 0, -h),
            new Vector3(SideRight - Corner, 0, -h)
        };
        var points = new Transform[corners.Length];
        for (int i = 0; i < corners.Length; i++)
        {
            points[i] = Node("corner" + i, walls).transform;
            points[i].position = corners[i];
        }
        var lines = new LineRow[corners.Length];
        for (int i = 0; i < corners.Length; i++)
        {
            var along = (corners[(i + 1) % corners.Length] - corners[i]).normalized;
            lines[i] = new LineRow { Line = new LineHelper { From = points[i], To = points[(i + 1) % corners.Length], Normal = new Vector3(-along.z, 0, along.x) } };
        }
        return lines;
    }

    /// <summary>A spark effect prefab: the collision code reads its particle system's duration.</summary>
    static GameObject Sparks(string name)
    {
        return PlayerLoop.BuildPrefab(() =>
        {
            var sparks = new GameObject(name);
            sparks.AddComponent<ParticleSystem>();
            return sparks;
        });
    }

    /// <summary>The bot: it attacks the home goal (z = -1.66) and defends its own (z = +1.66).</summary>
    static OpponentAI BuildBot(GameObject field, Player ball)
    {
        var bot = Node("BotAI", field).AddComponent<OpponentAI>();
        bot.ball = ball;
        bot.angleTolorancePercent = 5;
        bot.leftGoalPostPosition = Point(bot.gameObject, "leftGoalPostPosition", GoalLeft, -GoalLine);
        bot.rightGoalPostPosition = Point(bot.gameObject, "rightGoalPostPosition", GoalRight, -GoalLine);
        bot.BotLeftGoalPostPosition = Point(bot.gameObject, "BotLeftGoalPostPosition", GoalLeft, GoalLine);
        bot.BotRightGoalPostPosition = Point(bot.gameObject, "BotRightGoalPostPosition", GoalRight, GoalLine);
        return bot;
    }

    static GameObject Point(GameObject parent, string name, float x, float z)
    {
        var point = Node(name, parent);
        point.transform.position = new Vector3(x, 0, z);
        return point;
    }

    /// <summary>
    /// The HUD: its banners (frame animations that end by themselves), the level labels it reads, the
    /// game-over panel and the exit button; scores, names and timer bars are the HUD's own fields.
    /// </summary>
    static GameHUDContorller BuildHud(GameObject field)
    {
        var hud = Node("GameHUD", field).AddComponent<GameHUDContorller>();
        hud.goal = Banner(hud.gameObject, "goal");
        hud.foulGoal = Banner(hud.gameObject, "foulGoal");
        hud.Winner = Banner(hud.gameObject, "Winner");
        hud.Loser = Banner(hud.gameObject, "Loser");
        hud.DisconnetPromp = Banner(hud.gameObject, "DisconnetPromp");
        hud.player1Level = Label(hud.gameObject, "player1Level").gameObject;
        hud.player2Level = Label(hud.gameObject, "player2Level").gameObject;
        hud.GameOverPanel = Node("GameOver", hud.gameObject, false).AddComponent<GameOverController>();
        Button(hud.gameObject, "Exit button", hud, "ExitQuestion");
        hud.FieldAds = Boards(field);
        return hud;
    }

    /// <summary>
    /// The stadium boards, hidden until AdsManager.ActiveAds finds the match in the ads data: four
    /// sprite boards and the link on each side; DefaultAds is the blank sprite named after it.
    /// </summary>
    static AdsManager Boards(GameObject field)
    {
        var boards = Node("Ads", field, false).AddComponent<AdsManager>();
        boards.AdsSpritesRendrer = new SpriteRenderer[4];
        for (int i = 0; i < 4; i++) boards.AdsSpritesRendrer[i] = Node("board" + i, boards.gameObject).AddComponent<SpriteRenderer>();
        boards.AdsUrlLeft = Node("url left", boards.gameObject).AddComponent<TextMesh>();
        boards.AdsUrlRight = Node("url right", boards.gameObject).AddComponent<TextMesh>();
        return boards;
    }

    static exUI2DSpriteAnimation Banner(GameObject parent, string name)
    {
        var banner = Node(name, parent, false);
        banner.AddComponent<UI2DSprite>();
        var animation = banner.AddComponent<exUI2DSpriteAnimation>();
        animation.loop = false;
        animation.frames = new Sprite[20];
        return animation;
    }
}
