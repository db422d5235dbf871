/*
 * Runs one match of a turn-based game in which pucks are shot at a ball toward two goals. Each
 * fixed tick it checks whether the teams are in position, then raises either a move event or a
 * stopped event, and most match logic hangs off those two events. Much of it is handlers that
 * subscribe for the next stop and then remove themselves. A shot turns the aiming arrow's scale
 * into a puck speed through a cubic power curve, and it enables collision, goal and wall checks
 * until everything stops. Goals, fouls, turn changes and results are decided locally against a bot
 * or through the network manager, which also relays shots, shot results and rejoin data. Scores,
 * timers and per-shot flags live in fields shared by all these handlers, so the order in which
 * handlers are added to the stopped event matters.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;
public class PlayersController : MonoBehaviour
{
    /// <summary>
    /// Result of a match. While it is Idle, OnCheckGameState keeps evaluating; any other value is
    /// turned into game-over handlers by CheckGameState.
    /// </summary>
    public enum GameState
    {
        Idle,
        Player1Win,
        Player2Win,
        Canceled,
        GameDraw
    }
    #region Fields

    /// <summary>
    /// Cached by the Instance getter and cleared in OnApplicationQuit.
    /// </summary>
    static PlayersController instance;

    [SerializeField]
    private Player[] players;
    public ArrowController ArrowController;

    //importent variables
    public GameObject[] particles;
    public GameObject[] ballSparks;
    public GameObject[] puckSparks;

    public LineRow[] lines;
    public GameHUDContorller gameHUD;
    public float speedDownLimit = 0.3f;
    public float aSpeedDownLimit = 3f;
    public bool disablePhysic;
    /// <summary>
    /// Goal bounds used by CheckGoal: a ball past either z line and between the two x values counts
    /// as entering that goal.
    /// </summary>
    float goalAwayZ = 1.66f;
    float goalHomeZ = -1.66f;
    float goalLeftX = -0.315f;
    float goalRightX = 0.262f;
    
    /// <summary>
    /// Set true by ReformTeams and false by GoalStateActivated. SuccessGoal in a bot match counts
    /// goals differently on the first shot after a reform.
    /// </summary>
    public bool isFirstShoot = true;
    public ForceTest selectedPuck;
    /// <summary>
    /// Copy of the last own online shot, kept so SendCashShoot can resend it after a rejoin.
    /// </summary>
    int lastSelectedPuckId;
    Vector3 lastSelectedPuckSpeed;
    public float MinimumForce;
    public float MaximumForce;
    public float forceCofficient;
    public float gameTimeDuration = 300f;
    /// <summary>
    /// Accumulated per-player times that CheckByPlayerTime compares against a limit.
    /// </summary>
    float player1Timer = 0.0f;
    float player2Timer = 0.0f;
    int CurrentOpponentId;
    Vector3 CurrentOpponentSpeed;
    /// <summary>
    /// Outcome of the shot in progress. SuccessGoal sets them and each turn change clears them;
    /// OnShootStop, OnTurnChanged and SendShootStop read them.
    /// </summary>
    bool isGoal, isFoul, ownGoal;
    public bool playerSelected;
    public bool ShowCanSelect;
    public bool Reformation;
    public bool InPos;
    /// <summary>
    /// Backing fields for the score properties. Write through Team1Goals/Team2Goals so that goal
    /// events and HUD text follow.
    /// </summary>
    int team1Goals, team2Goals;

    public GameState gameState = GameState.Idle;
    /// <summary>
    /// Online, PlayerTurn mirrors the network turn. In bot matches isMyTurn is the flag that
    /// alternates, and OnTurnChanged sets PlayerTurn back to true.
    /// </summary>
    public bool PlayerTurn,isopponentTurn,isMyTurn;

    public bool PlayersStopped;
    public OpponentAI botAI;
    /// <summary>
    /// Set in Awake to the last entry of Players.
    /// </summary>
    Player ball=null;
    public float timeNearEnd = 5.0f;
    public Sprite CaffeDown;
    public Sprite HamrahDown;
    public Sprite TorvevanDown;
    /// <summary>
    /// Argument passed to OnCheckGameStateEvent handlers. For CheckByGoalCountReach it is the
    /// target goal count: 2 in bot matches, and the current score plus one in golden goal.
    /// </summary>
    public float gameStateParameter;
    //for tutorial
    GameObject botGameObject;
    GameObject networkTimeGameObject;

    public GameObject weatherCamera;
    /// <summary>
    /// Match clock in seconds, advanced by ChangeTimer. Turn time is measured as Timer minus
    /// StartTurnTime.
    /// </summary>
    public float Timer = 0;
    public float StartTurnTime;
    public float PlayerTimeToShoot;
    /// <summary>
    /// Latch so OnTimeNearEnd fires once per turn; OnTurnChanged clears it. timeReseted likewise
    /// lets OnTimePassed fire once until the next reset.
    /// </summary>
    bool isTimeNearEndActivated = false;
    bool timeReseted = false;
    public bool canChangeTimer;
    bool limboFlag;
    public exUI2DSpriteAnimation GoalPrompt;

    public bool isGoldenGoalStarted;
    public bool isGameOver;
    public bool canShoot;
    [HideInInspector]
    public bool shootCashed = false;
    [HideInInspector]
    public bool BotShootCashed = false;
    /// <summary>
    /// True from a shot until the first tick on which everything has stopped; shootTime counts the
    /// moving time in between.
    /// </summary>
    bool ShootStart;
    float shootTime;
    /// <summary>
    /// Cleared when a shot starts (OnShoot, OnOpponentShootStart) and set again when a turn begins.
    /// </summary>
    public bool uiActiveated;
    #endregion

    #region Properties

    /// <summary>
    /// Found lazily on first access if nothing was assigned; FindObjectOfType returns null when the
    /// scene holds no instance.
    /// </summary>
    public static PlayersController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<PlayersController>();
            }
            return instance;
        }

        set
        {
            instance = value;
        }
    }

    public Player[] Players
    {
        get
        {
            return players;
        }

        set
        {
            players = value;
        }
    }

    /// <summary>
    /// Remaining match time. It turns zero or negative once Timer reaches gameTimeDuration, which
    /// CheckByGameTime treats as time up.
    /// </summary>
    public float GameTimer
    {
        get
        {
            return gameTimeDuration - Timer;
        }
    }

    public float Player1Timer
    {
        get
        {
            return player1Timer;
        }

        set
        {
            player1Timer = value;
        }
    }

    public float Player2Timer
    {
        get
        {
            return player2Timer;
        }

        set
        {
            player2Timer = value;
        }
    }

    /// <summary>
    /// A nonzero value raises OnGoalShooter. Resetting to 0 in NewGameSarted therefore updates the
    /// HUD without a goal event.
    /// </summary>
    public int Team1Goals
    {
        get
        {
            return team1Goals;
        }

        set
        {
            team1Goals = value;
            if (team1Goals != 0)
            {
                OnGoalShooter();
            }
            if (!PublicManager.Instance.IsTutorial) // chon dar halate tutorial taraf moghabel komak nemikard
            {
                gameHUD.Team1Goals.text = Team1Goals.ToString();
            }
            
        }
    }

    /// <summary>
    /// A nonzero value raises OnGoalShooter in bot matches and OnGoalLooser online.
    /// </summary>
    public int Team2Goals
    {
        get
        {
            return team2Goals;
        }

        set
        {
            team2Goals = value;
            if (team2Goals != 0)
            {
                if (PublicManager.Instance.matchType == MatchType.vsBot)
                {
                    OnGoalShooter();
                }
                else
                {
                    OnGoalLooser();
                }
            }
            if (!PublicManager.Instance.IsTutorial) // chon dar halate tutorial taraf moghabel komak nemikard
            {
                gameHUD.Team2Goals.text = Team2Goals.ToString();
            }
        }
    }

    #endregion
    public void Start()
    {  
        // Calls the market hook once per index from 0 to players.Length - 2, which leaves out the
        // last slot.
        for(int i=0;i<players.Length-1;i++)
            Market.mymarket.Playerscontroller_start(i);
    }
    #region Functions

    /// <summary>
    /// Tests each unordered pair once, with i above j, so no pair collides twice in one tick. With
    /// 3 entries the pairs are (2,1), (2,0) and (1,0).
    /// </summary>
    public void HandleCollisions()
    {
        for (int i = players.Length - 1; i >= 0; i--)
            for (int j = i - 1; j >= 0; j--)
            {
                players[i].Collide(players[j]);
            }
    }

    /// <summary>
    /// Keeps the ball's shadow under it with a 0.05 offset. Online the offset is up for the Home
    /// side and down otherwise; in bot matches it is always up.
    /// </summary>
    public void SetBallShadow()
    {
        ballShadow.transform.position = ball.transform.position;

        if (PublicManager.Instance.matchType != MatchType.vsBot)
        {
            ballShadow.transform.position = ball.transform.position + (PublicManager.Instance.MySide == TeamSide.Home ? Vector3.up : Vector3.down) * 0.05f;
        }
        else
        {
            ballShadow.transform.position = ball.transform.position + Vector3.up * 0.05f;
        }
    }

    /// <summary>
    /// For each piece, picks the nearest boundary line it is moving toward. If that line is within
    /// the piece's radius, the velocity is reflected off the line's normal and the matching sound
    /// event is raised.
    /// </summary>
    public void HandleWallCollision()
    {
        for (int i = 0; i < Players.Length; i++)
        {
            int foundedLine = -1;
            // 100 serves as a starting distance larger than the field, so the first qualifying
            // line wins.
            float minimumDistance = 100;
            for (int j = 0; j < lines.Length; j++)
            {

                // A negative dot product means the velocity points against the normal, into the
                // line. Lines the piece is leaving are ignored, so it does not bounce again off
                // the wall it just hit.
                if (Vector3.Dot(lines[j].Line.Normal, Players[i].Speed) < 0)
                    if (lines[j].Line.minimum_distance(Players[i]) <= minimumDistance)
                    {
                        if ((lines[j].Line.minimum_distance(Players[i]) == minimumDistance) && (j == 8 || j == 18 || j == 12 || j == 2))
                            continue;

                        foundedLine = j;
                        minimumDistance = lines[j].Line.minimum_distance(Players[i]);
                    }
            }
            // foundedLine stays -1 when the piece moves toward no line, for example when it is
            // still.
            if (foundedLine != -1 && minimumDistance <= Players[i].Radius)
            {
                Players[i].ReflectOnWall(lines[foundedLine].Line.Normal);
                if (Players[i].Number == 0)
                {
                    if (foundedLine == 3 || foundedLine == 7 || foundedLine == 13 || foundedLine == 17)
                    {
                        // A ball hit on a goal post resets the counter that triggers erosion in
                        // OnNetworkTurnCahnged.
                        erosionCounter = 0;
                        if (foundedLine == 3 || foundedLine == 7)
                        {
                            AudioManager.instance.AverageSpeedOnColide = Vector3.Magnitude(Players[i].Speed);
                            if (PublicManager.Instance.MySide == TeamSide.Home)
                                OnBallCollideOpponentGoalPost();
                            else
                                OnBallCollideOwnGoalPost();
                        }
                        else if (foundedLine == 13 || foundedLine == 17)
                        {
                            AudioManager.instance.AverageSpeedOnColide = Vector3.Magnitude(Players[i].Speed);
                            if (PublicManager.Instance.MySide == TeamSide.Home)
                                OnBallCollideOwnGoalPost();
                            else
                                OnBallCollideOpponentGoalPost();
                        }
                    }
                    else
                    {
                        AudioManager.instance.AverageSpeedOnColide = Vector3.Magnitude(Players[i].Speed);
                        OnBallCollideWall();
                    }
                }
                else
                {
                    if (foundedLine == 3 || foundedLine == 7 || foundedLine == 13 || foundedLine == 17)
                    {
                        AudioManager.instance.AverageSpeedOnColide = Vector3.Magnitude(Players[i].Speed);
                        OnPuckCollideGoalPost();
                    }
                    else
                    {
                        AudioManager.instance.AverageSpeedOnColide = Vector3.Magnitude(Players[i].Speed);
                        OnPuckCollideWall();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Registered on OnMoveEvent by EnablePhysic. Side 1 is at or past goalAwayZ and side 0
    /// strictly below goalHomeZ, both within goalLeftX..goalRightX. SuccessGoal removes this
    /// handler, so a shot scores at most once.
    /// </summary>
    public void CheckGoal()
    {
        Vector3 ballPos = Players[Players.Length - 1].transform.position;
        if (ballPos.z >= goalAwayZ && ballPos.x >= goalLeftX && ballPos.x <= goalRightX)
        {
            SuccessGoal(1);
        }
        else if (ballPos.z < goalHomeZ && ballPos.x >= goalLeftX && ballPos.x <= goalRightX)
        {
            SuccessGoal(0);
        }
    }

    /// <summary>
    /// One-shot stopped handler queued by OnShoot in the tutorial. SuccessGoal removes it when the
    /// step is met; otherwise it fires at the stop and resets positions.
    /// </summary>
    public void TutorialNotComplete()
    {
        OnStoppedEvent -= TutorialNotComplete;
        TutorialController.instance.ReArrangePosition(false, false);
    }

    /// <summary>
    /// Succeeds only while the current tutorial action is still open. A one-sprite step passes
    /// outright, a two-sprite step needs both fade statuses true, and any other count returns
    /// false.
    /// </summary>
    public bool TutorialComplete()
    {
        if (ActionManager.currentActionState.isCompleted == false)
        {
            // Normal Tutorial
            if (ActionManager.currentActionState.animationHandlerScript.spriteRenderer.Count == 1)
                return true;
            // Two Finger Tutorial
            if (ActionManager.currentActionState.animationHandlerScript.spriteRenderer.Count == 2 &&
               TwoFingerAnimationHandler.fadeAnimationStatus[0] == true && TwoFingerAnimationHandler.fadeAnimationStatus[1] == true)
                return true;
            else
                return false;
        }
        else
            return false;
    }

    /// <summary>
    /// Cubic power curve scaled by forceCofficient. For arrowForce 10: 0.2228 − 1.25 + 3.096 +
    /// 0.3318 = 2.4006, times forceCofficient. Shoot divides the result by 100 to get a speed.
    /// </summary>
    public float GetPowerByArrowForce(float arrowForce)// return power by F force
    {
        float powerF = forceCofficient * (0.0002228f * Mathf.Pow(arrowForce, 3) - 0.0125f * Mathf.Pow(arrowForce, 2) + 0.3096f * arrowForce + 0.3318f);
        return powerF;
    }

    /// <summary>
    /// Solves the cubic of GetPowerByArrowForce for the force by Cardano's formula. 2244.165 is
    /// 1/(2·0.0002228), 744.614 is 2244.165·0.3318, and 18.70138 = 0.0125/(3·0.0002228) undoes the
    /// shift that removed the squared term.
    /// </summary>
    public float GetArrowForceByPower(float power)//return F force by power
    {
        float arrowForceF = Mathf.Pow(2244.165f * (power - 0.3318f * forceCofficient) / forceCofficient + Mathf.Pow(Mathf.Pow(2244.165f * (power - 0.3318f * forceCofficient) / forceCofficient - 6452.948f, 2) + 1460366f, 0.5f) - 6452.948f, 1f / 3f) - 113.4542f / Mathf.Pow(Mathf.Pow(Mathf.Pow((2244.165f * power - 744.614f * forceCofficient) / forceCofficient - 6452.948f, 2) + 1460366f, 0.5f) + (2244.165f * power - 744.614f * forceCofficient) / forceCofficient - 6452.948f, 1f / 3f) + 18.70138f;
        return arrowForceF;
    }

    /// <summary>
    /// Linear map from MinimumForce..MaximumForce onto 0..arrowMaxScale, the inverse of the mapping
    /// in Shoot. A force below MinimumForce gives a negative scale.
    /// </summary>
    public float GetArrowScaleByArrowForce(float arrowForce)
    {
        float arrowScale = ArrowController.arrowMaxScale * (arrowForce - MinimumForce) / (MaximumForce - MinimumForce);
        return arrowScale;
    }

    /// <summary>
    /// Converts power to force through the cubic inverse, then force to arrow scale.
    /// </summary>
    public float GetArrowScaleByPower(float power)
    {
        float arrowArrForce = GetArrowForceByPower(power);
        float arrowArrScale = GetArrowScaleByArrowForce(arrowArrForce);
        return arrowArrScale;
    }

    /// <summary>
    /// Handler on OnShootEvent that turns the selected puck's arrow into a velocity.
    /// </summary>
    void Shoot()
    {
        ShootStart = true;

        // Example: MinimumForce 5, MaximumForce 25 and arrowScale at half of arrowMaxScale give 5
        // + 0.5·20 = 15.
        float arrowForceF = MinimumForce + selectedPuck.arrowScale / ArrowController.arrowMaxScale * (MaximumForce - MinimumForce);

        float powerF = GetPowerByArrowForce(arrowForceF);
        
        if (PublicManager.Instance.matchType != MatchType.vsBot)
        {
            shootCashed = true;

            // alpha is in degrees. Home subtracts 180 and Away negates it, so each side's aim maps
            // onto world axes. With alpha 180 on Home the angle is 0 and the direction (−sin 0, 0,
            // cos 0) is (0, 0, 1), along +z.
            float turnAngle = PublicManager.Instance.MySide == TeamSide.Home ? (selectedPuck.alpha - 180) * Mathf.Deg2Rad : -selectedPuck.alpha * Mathf.Deg2Rad; 
            selectedPuck.ball.Speed = new Vector3(-Mathf.Sin(turnAngle), 0, Mathf.Cos(turnAngle)) * powerF / 100;
            // Stored so SendCashShoot can repeat this exact shot after a rejoin.
            lastSelectedPuckId = selectedPuck.ball.Number;
            lastSelectedPuckSpeed = selectedPuck.ball.Speed;

            Debug.Log("Speed : " + lastSelectedPuckSpeed + " | Id: " + lastSelectedPuckId);
            Debug.Log("<color=#FFFF00> MyShoot:"+ selectedPuck.ball.Speed.magnitude +"</color>");
            NetworkManager.Instance.MyTurnManager.SendShoot(selectedPuck.ball.Number, selectedPuck.ball.Speed);
            // Pauses the shooting side's overall clock (index 0 own, 1 opponent) while the shot
            // plays out. OnNetworkTurnCahnged restarts it from its cached remaining seconds.
            if (NetworkManager.Instance.IsTor)
            {
                if (PlayerTurn)
                {
                    Debug.Log("<color=#ED01FE>OnShoot: Player tor time paused</color>");
                    NetworkManager.Instance.TorTimers[0].PauseTimer();
                }
                else
                {
                    Debug.Log("<color=#ED01FE>OnShoot: Opponent tor time paused</color>");
                    NetworkManager.Instance.TorTimers[1].PauseTimer();
                }
                
            }
        }
        else
        {
            // Bot matches use the Home-style angle for every shot.
            float turnAngle = (selectedPuck.alpha - 180) * Mathf.Deg2Rad;
            selectedPuck.ball.Speed = new Vector3(-Mathf.Sin(turnAngle), 0, Mathf.Cos(turnAngle)) * powerF / 100;
        }
    }

    /// <summary>
    /// Decides whether a ball entering goal side goalSide (as CheckGoal computes it) counts, which
    /// score rises, and whether it is an own goal or a foul. The flags are read when the pieces
    /// stop.
    /// </summary>
    public void SuccessGoal(int goalSide)
    {
        // Stops goal checks for the rest of this shot, so a ball lingering in the goal does not
        // score again. EnablePhysic adds the check back on the next shot.
        OnMoveEvent -= CheckGoal;
        Debug.Log("goalState : " + goalSide + "  Side : " + (PublicManager.Instance.MySide == TeamSide.Home ? "Home" : "Away"));
        // The ball's speed is halved as it enters the goal.
        Players[Players.Length - 1].Speed *= 0.5f;
        int mySide = (int)PublicManager.Instance.MySide;
        if (PublicManager.Instance.matchType != MatchType.vsBot)
        {
            // Without a foul state every goal counts. With one, the goal counts only if the ball
            // went into the local side's goal on the local turn, or into the other goal on the
            // opponent's turn; otherwise it becomes a foul.
            if (!NetworkManager.Instance.FoulState || (mySide == goalSide && PlayerTurn) || (mySide != goalSide && !PlayerTurn))
            {
                // A ball in the local side's goal raises Team2Goals.
                if (mySide == goalSide)
                {
                    Team2Goals++;
                }
                else
                {
                    Team1Goals++;
                }
                // An own goal is when the local player shot into its own goal, or, with isBot set,
                // when the opponent's shot went into the other side's goal.
                if ((mySide == goalSide && PlayerTurn) || (PublicManager.Instance.isBot && mySide != goalSide && !PlayerTurn))
                {
                    ownGoal = true;
                }
                else
                {
                    ownGoal = false;
                }
                isGoal = true;
                // A goal resets the erosion counter used in OnNetworkTurnCahnged.
                erosionCounter = 0;
                isFoul = false;
            }
            else
            {
                isGoal = false;
                ownGoal = false;
                isFoul = true;
                OnFoul();
            }
        }
        else if (!isFirstShoot || (goalSide == 1 && isMyTurn) || (goalSide == 0 && !isMyTurn) || PublicManager.Instance.IsTutorial)
        {
            isGoal = true;
            ownGoal = false;
            isFoul = false;
            // goalSide 0 raises Team2Goals and goalSide 1 raises Team1Goals. ownGoal is set for
            // goalSide 0 when !isMyTurn and for goalSide 1 when isMyTurn, which makes
            // OnTurnChanged keep the turn. A first-shot tutorial goal matching neither case leaves
            // the score alone.
            if (!isFirstShoot && goalSide == 0 && isMyTurn)
            {
                Team2Goals++;
            }
            else if (!isFirstShoot && goalSide == 1 && !isMyTurn)
            {
                Team1Goals++;
            }
            else if (goalSide == 0 && !isMyTurn)
            {
                ownGoal = true;
                Team2Goals++;
            }
            else if (goalSide == 1 && isMyTurn)
            {
                ownGoal = true;
                Team1Goals++;
            }
            // In the tutorial, a completed step plays the goal event, drops the pending
            // TutorialNotComplete handler and reports the step as done.
            if (PublicManager.Instance.IsTutorial && TutorialComplete())
            {
                OnGoal();
            }
            if (PublicManager.Instance.IsTutorial && TutorialComplete())
            {
                OnStoppedEvent -= TutorialNotComplete;
                TutorialController.instance.DoneRightAction();
            }
        }
        else
        {
            isGoal = false;
            ownGoal = false;
            isFoul = true;
            // In the tutorial a foul is recorded without raising OnFoul.
            if (!PublicManager.Instance.IsTutorial)
            {
                OnFoul();
            }
        }
    }

    //****************Game state check
    public event SoccerGameStateEventHandler OnCheckGameStateEvent;
    /// <summary>
    /// Runs only while the match is Idle. Handlers such as CheckByGoalCountReach receive
    /// gameStateParameter and may set gameState, then CheckGameState turns a decided state into
    /// game-over handlers. Once decided, later calls do nothing, so those handlers are added once.
    /// </summary>
    public void OnCheckGameState()
    {
        if (gameState == GameState.Idle)
        {
            if (OnCheckGameStateEvent != null)
            {
                OnCheckGameStateEvent(gameStateParameter);
            }
            CheckGameState();
        }
    }

    /// <summary>
    /// Subscribes the matching result handler to OnGameOverEvent. In bot matches a win for either
    /// side also queues OnGameOver for the next stop; online, CheckByNetwork queues it instead.
    /// </summary>
    void CheckGameState()
    {
        switch (gameState)
        {
            case GameState.Idle:
                break;
            case GameState.GameDraw:
                Debug.Log(gameState);
                OnGameOverEvent += OnDraw;
                break;
            case GameState.Player1Win:
                Debug.Log(gameState);
                OnGameOverEvent += OnWinner;
                if (PublicManager.Instance.matchType == MatchType.vsBot)
                {
                    OnStoppedEvent += OnGameOver;
                }
                break;
            case GameState.Player2Win:
                Debug.Log(gameState);
                if (PublicManager.Instance.matchType == MatchType.vsBot)
                {
                    OnGameOverEvent += OnWinner;
                    OnStoppedEvent += OnGameOver;
                }
                else
                {
                    OnGameOverEvent += OnLooser;
                }
                break;
            case GameState.Canceled:
                OnGameOverEvent += OnCanceled;
                break;
            default:
                break;
        }
    }
    public event SoccerEventHandler OnOpponentLeaveEvent;
    public void OnOpponentLeave()
    {
        if (OnOpponentLeaveEvent != null)
        {
            OnOpponentLeaveEvent();
        }
    }

    //******************Every time
    public event SoccerEventHandler OnEveryTimeEvent;
    /// <summary>
    /// Raised on each fixed tick while the teams are in position, whether or not anything moves.
    /// </summary>
    public void OnEveryTime()
    {
        if (OnEveryTimeEvent != null)
        {
            OnEveryTimeEvent();
        }

    }

    //****************OnMove
    public event SoccerEventHandler OnMoveEvent;
    /// <summary>
    /// Raised on each fixed tick while anything moves. EnablePhysic and DisablePhysic swap the
    /// collision and goal handlers in and out of it.
    /// </summary>
    public void OnMove()
    {
        if (OnMoveEvent != null)
        {
            OnMoveEvent();
        }
    }

    //****************tiem near end

    public event SoccerEventHandler OnTimeNearEndEvent;
    /// <summary>
    /// Sets the latch first, so ChangeTimer does not raise this again during the same turn.
    /// </summary>
    public void OnTimeNearEnd()
    {
        isTimeNearEndActivated = true;
        if (OnTimeNearEndEvent != null)
        {
            OnTimeNearEndEvent();
        }
    }

    //***************************Erosion Activate

    public event SoccerEventHandler OnErosionActivateEvent;
    /// <summary>
    /// Resets the counter, so erosion waits for another run of turn changes.
    /// </summary>
    public void OnErosionActivate()
    {
        erosionCounter = 0;
        if (OnErosionActivateEvent != null)
        {
            OnErosionActivateEvent();
        }
    }
    //**********************On Time Passed

    public event SoccerEventHandler OnTimePassedEvent;
    /// <summary>
    /// The turn clock has expired. Online, the local player tells the server its time passed; the
    /// selected puck is deselected and the turn is handed over as if a shot had been made.
    /// </summary>
    public void OnTimePassed()
    {

        if (PlayerTurn && PublicManager.Instance.matchType != MatchType.vsBot)
        {
            Debug.Log("<color=#FF0000>OnTurnTimeEnds: Calling OnTurnCompleted</color>");
            NetworkManager.Instance.MyTurnManager.SendTurnTimeIsPassed();
            
        }
        if (selectedPuck != null)
        {
            selectedPuck.Selected = false;
        }
        ChangeTurn();
        if (OnTimePassedEvent != null)
        {
            OnTimePassedEvent();
        }

    }

    //**********************On Turn Grabed

    public event SoccerEventHandler OnTurnGrabEvent;
    /// <summary>
    /// Online, only the network turn flag is cleared and the server decides the next turn. In bot
    /// matches OnTurnChanged is queued to run at the next stop.
    /// </summary>
    public void OnTurnGrabed()
    {
        if (PublicManager.Instance.matchType != MatchType.vsBot)
        {
            NetworkManager.Instance.PlayerTurn = false;
        }
        else
        {
            OnStoppedEvent += OnTurnChanged;
        }
        if (OnTurnGrabEvent != null)
        {
            OnTurnGrabEvent();
        }

    }

    //*********************On Turn Change
    public event SoccerEventHandler OnTurnChangedEvent;
    /// <summary>
    /// Applies a turn decided by the network. It clears the opponent's aim display, sets both turn
    /// flags and starts the turn timer, with OnTimePassed as callback only on the local turn. It
    /// then resumes the side's overall clock if enabled, resets per-shot flags and raises the turn
    /// event.
    /// </summary>
    public void OnNetworkTurnCahnged(bool playerTurn, float time)
    {
        
        DeselectOpponentArrow();

        NetworkManager.Instance.PlayerTurn = playerTurn;
        PlayerTurn = playerTurn;

        // Counts turns since the last erosion reset; goals, ball hits on posts and
        // OnErosionActivate set it back to 0.
        erosionCounter++;
        if (PlayerTurn)
        {
            NetworkTimer.Instance.StartTimer(time, OnTimePassed);

            if (NetworkManager.Instance.IsTor)
            {
                Debug.Log("<color=#ED01FE>Player tor timeLeft: " + NetworkManager.Instance.TorTimers[0].CashRemainigSeconds + "</color>");
                NetworkManager.Instance.TorTimers[0].StartTimer(NetworkManager.Instance.TorTimers[0].CashRemainigSeconds, NetworkManager.Instance.Tor_OnTimeFinished);
            }
            
        }
        else
        {
            NetworkTimer.Instance.StartTimer(time, null);
            if (NetworkManager.Instance.IsTor)
            {
                Debug.Log("<color=#ED01FE>Opponent tor timeLeft: " + NetworkManager.Instance.TorTimers[1].CashRemainigSeconds + "</color>");
                // The opponent's overall clock ends the match locally only when the opponent is a
                // bot; otherwise it gets no callback.
                Action tmpAction = null;
                if (NetworkManager.Instance.MyTurnManager.Isbot)
                {
                    tmpAction = NetworkManager.Instance.Tor_OnTimeFinished;
                }
                NetworkManager.Instance.TorTimers[1].StartTimer(NetworkManager.Instance.TorTimers[1].CashRemainigSeconds, tmpAction);
            }
        }

        // Random.Range on ints excludes the upper bound, so the threshold is 12 to 19 and is drawn
        // anew each turn. With a counter of 15 and a draw of 14, erosion fires.
        if (erosionCounter > UnityEngine.Random.Range(12, 20))
            OnErosionActivate();
        if (PlayerTurn)
        {
            OnHomeActivated();
        }
        else
        {
            OnAwayActivated();
        }

        shootCashed = false;
        // The cached-bot-shot flag starts true on the opponent's turn. OnAfterRejoin reads it to
        // tell whether a bot turn was already under way.
        BotShootCashed = !playerTurn;
        isGoal = false;
        isFoul = false;
        ownGoal = false;
        uiActiveated = true;
        if (OnTurnChangedEvent != null)
        {
            OnTurnChangedEvent();
        }

        // The first turn of a new match completes a pending rematch: the join state is set, the
        // game-over panel is hidden and the start sound plays.
        if (NetworkManager.Instance.Rematch)
        {
            NetworkManager.Instance.Rematch = false;
            NetworkManager.Instance.IsJoined = true;
            gameHUD.GameOverPanel.TogglePanel(false);
            AudioManager.instance.OnStartGameSound();
        }
    }

    /// <summary>
    /// Bot-match turn change, queued by OnTurnGrabed for the first stop after a shot. It
    /// unsubscribes itself, so it runs once per shot.
    /// </summary>
    public void OnTurnChanged()
    {
        OnStoppedEvent -= OnTurnChanged;
        PlayerTurn = true;
        // With no goal and no foul, the pieces stay where they are: pucks near a goal line are
        // moved out, and isFirstShoot is cleared at the next stop. Otherwise both teams return to
        // formation.
        if (!isGoal && !isFoul)
        {
            OnStoppedEvent += GoalStateActivated;
            ChangeInGoalItem();
        }
        else
        {
            ReformTeams();
        }

        // The turn passes except after a counted own goal with no foul, in which case the same
        // side shoots again.
        if (!isGoal || (isGoal && !ownGoal) || isFoul)
        {
            isMyTurn = !isMyTurn;
        }

        uiActiveated = true;

        // The next shooter's time allowance comes from the home team's data when isMyTurn is
        // false, and from the away team's data otherwise.
        PlayerTimeToShoot = !isMyTurn? TeamManager.Instance.HomeTeam.Data.time : TeamManager.Instance.AwayTeam.Data.time;
        // Re-arms the time-passed and near-end triggers in ChangeTimer and restarts the turn at
        // the current Timer.
        timeReseted = true;
        ResetStartTurnTime();
        isTimeNearEndActivated = false;

        if (selectedPuck != null)
        {
            selectedPuck.Selected = false;
        }
        // isMyTurn false activates the home side and true activates the away side, as in OnEnable.
        // The bot brain listens on the away event.
        if (!isMyTurn)
        {
            OnHomeActivated();
        }
        else
        {
            OnAwayActivated();
        }
        isGoal = false;
        isFoul = false;
        ownGoal = false;
        if (OnTurnChangedEvent != null)
        {
            OnTurnChangedEvent();
        }
    }

    //**********************On Home Active
    public event SoccerEventHandler OnHomeActivateEvent;
    public void OnHomeActivated()
    {
        if (OnHomeActivateEvent != null)
        {
            OnHomeActivateEvent();
        }
    }

    //********************* On Away Active
    public event SoccerEventHandler OnAwayActivateEvent;
    public void OnAwayActivated()
    {
        if (OnAwayActivateEvent != null)
        {
            OnAwayActivateEvent();
        }
    }

    //******************** On Golden Goal Start
    public event SoccerEventHandler OnGoldenGoalStartedEvent;
    public void OnGoldenGoalStarted()
    {
        isGoldenGoalStarted = true;
        if (OnGoldenGoalStartedEvent != null)
        {
            OnGoldenGoalStartedEvent();
        }
    }

    //***************** On Winner    
    public event SoccerEventHandler OnWinnerEvent;
    public void OnWinner()
    {
        // Each result handler removes itself from OnGameOverEvent so it fires once. It also drops
        // any pending ReformTeams, so the pieces are not reformed after the match ends.
        OnGameOverEvent -= OnWinner;
        if (OnWinnerEvent != null)
        {
            OnWinnerEvent();
        }
        OnStoppedEvent -= ReformTeams;
    }

    //***************** On Draw    
    public event SoccerEventHandler OnDrawEvent;
    public void OnDraw()
    {
        OnGameOverEvent -= OnDraw;
        if (OnDrawEvent != null)
        {
            OnDrawEvent();
        }
        OnStoppedEvent -= ReformTeams;
    }

    //**************** On Looser
    public event SoccerEventHandler OnLooserEvent;
    public void OnLooser()
    {
        OnGameOverEvent -= OnLooser;
        if (OnLooserEvent != null)
        {
            OnLooserEvent();
        }
        OnStoppedEvent -= ReformTeams;
    }

    //*********************** On Match Canceled
    public event SoccerEventHandler OnMatchCanceledEvent;
    public void OnCanceled()
    {
        OnGameOverEvent -= OnCanceled;
        if (OnMatchCanceledEvent != null)
        {
            OnMatchCanceledEvent();
        }
        OnStoppedEvent -= ReformTeams;
    }

    //*********************** On Ball Collided To Wall
    public event SoccerEventHandler OnBallCollideWallEvent;
    public void OnBallCollideWall()
    {
        if (OnBallCollideWallEvent != null)
        {
            OnBallCollideWallEvent();
        }
    }

    //*********************** On Puck Collided To Wall
    public event SoccerEventHandler OnPuckCollideWallEvent;
    public void OnPuckCollideWall()
    {
        if (OnPuckCollideWallEvent != null)
        {
            OnPuckCollideWallEvent();
        }
    }

    //*********************** On Ball Collided To Own Goal Posts
    public event SoccerEventHandler OnBallCollideOwnGoalPostEvent;
    public void OnBallCollideOwnGoalPost()
    {
        if (OnBallCollideOwnGoalPostEvent != null)
        {
            OnBallCollideOwnGoalPostEvent();
        }
    }

    //*********************** On Ball Collided To Opponent Goal Posts
    public event SoccerEventHandler OnBallCollideOpponentGoalPostEvent;
    public void OnBallCollideOpponentGoalPost()
    {
        if (OnBallCollideOpponentGoalPostEvent != null)
        {
            OnBallCollideOpponentGoalPostEvent();
        }
    }

    //*********************** On Puck Collided To Goal Posts
    public event SoccerEventHandler OnPuckCollideGoalPostEvent;
    public void OnPuckCollideGoalPost()
    {
        if (OnPuckCollideGoalPostEvent != null)
        {
            OnPuckCollideGoalPostEvent();
        }
    }

    //*************************** On Shoot
    public event SoccerEventHandler OnShootEvent;
    public void OnShoot()
    {
        // Entry point for a local shot. Online it stops the turn timer, queues OnShootStop and
        // sets isMyTurn. OnShootEvent runs Shoot, which gives the puck its speed, before
        // ChangeTurn hands over the turn.
        if (PublicManager.Instance.matchType != MatchType.vsBot)
        {
            Debug.Log("goal : " + isGoal + "  ownGoal:  " + ownGoal);
            NetworkTimer.Instance.StopTimer();
            OnStoppedEvent += OnShootStop;
            isMyTurn = true;
        }
        if (PublicManager.Instance.IsTutorial)
        {
            OnStoppedEvent += TutorialNotComplete;
        }
        uiActiveated = false;
        // Physics is armed for the first moving tick and disarmed at the next stop, so collision
        // handlers are not attached while the pieces are still.
        OnMoveEvent += EnablePhysic;
        OnStoppedEvent += DisablePhysic;
        if (OnShootEvent != null)
        {
            OnShootEvent();
        }
        ChangeTurn();
    }

    //*************************** On Puck Collided To Another Item
    public event SoccerEventHandler OnPuckCollidePuckEvent;
    public void OnPuckCollidedPuck()
    {
        if (OnPuckCollidePuckEvent != null)
        {
            OnPuckCollidePuckEvent();
        }
    }

    //*************************** On Ball Collided To Poc
    public event SoccerEventHandler OnBallCollidePuckEvent;
    public void OnBallCollidedPuck()
    {
        if (OnBallCollidePuckEvent != null)
        {
            OnBallCollidePuckEvent();
        }
    }

    //******************************* On Stoped
    public event SoccerEventHandler OnStoppedEvent;
    /// <summary>
    /// Raised on every fixed tick while everything is still, not once per stop, so handlers meant
    /// to run once remove themselves first.
    /// </summary>
    public void OnStopped()
    {
        if (OnStoppedEvent != null)
        {
            OnStoppedEvent();
        }
    }

    //******************************* On Before Stop
    public event SoccerEventHandler OnBeforeStopEvent;
    public void OnBeforeStoped()
    {
        if (OnBeforeStopEvent != null)
        {
            OnBeforeStopEvent();
        }
    }

    //******************************* on Before Move
    public event SoccerEventHandler OnBeforeMoveEvent;
    public void OnBeforeMoved()
    {
        if (OnBeforeMoveEvent != null)
        {
            OnBeforeMoveEvent();
        }
    }

    //********************On Goal
    public event SoccerEventHandler OnGoalEvent;
    public void OnGoal()
    {
        if (OnGoalEvent != null)
        {
            OnGoalEvent();
        }
    }

    //********************On Goal Opponent
    public event SoccerEventHandler OnGoalLooserEvent;
    public void OnGoalLooser()
    {
        OnGoal();
        if (OnGoalLooserEvent != null)
        {
            OnGoalLooserEvent();
        }
    }

    //********************On Goal Me
    public event SoccerEventHandler OnGoalShooterEvent;
    public void OnGoalShooter()
    {
        OnGoal();
        if (OnGoalShooterEvent != null)
        {
            OnGoalShooterEvent();
        }
    }

    //*************On Foul
    public event SoccerEventHandler OnFoulEvent;
    public void OnFoul()
    {
        if (OnFoulEvent != null)
        {
            OnFoulEvent();
        }
    }

    //****************** ON Game Over
    public event SoccerEventHandler OnGameOverEvent;
    public void OnGameOver()
    {
        // Removes itself from the stopped event. isGameOver is set only if OnGameOverEvent has
        // subscribers, and setting it halts FixedUpdate.
        OnStoppedEvent -= OnGameOver;
        if (OnGameOverEvent != null)
        {
            isGameOver = true;
            OnGameOverEvent();
        }

    }


    /*********Utilis***********/
    void DebugDirection()
    {
        // Draws facing (blue) and velocity (red) rays for each entry except the last.
        for (int i = 0; i < Players.Length - 1; i++)
        {
            UnityEngine.Debug.DrawLine(Players[i].transform.position, Players[i].transform.position + 2f * (Players[i].direction), Color.blue);
            UnityEngine.Debug.DrawLine(Players[i].transform.position, Players[i].transform.position + 2f * Players[i].Speed, Color.red);
        }
    }
    #endregion
    GameObject ballShadow;
    /// <summary>
    /// Unity runs Awake before OnEnable, so the objects found by name and the ball reference are
    /// ready for the setup there.
    /// </summary>
    private void Awake()
    {
        ballShadow = GameObject.Find("Teams/ball/shadow");
        botGameObject = GameObject.Find("BotAI");
        networkTimeGameObject = GameObject.Find("NetworkTimer");
        ball = Players[Players.Length - 1];
    }
    private void OnEnable()
    {
      

        // A local bot match outside the tutorial turns off the network timer and disconnects from
        // Photon.
        if (PublicManager.Instance.matchType == MatchType.vsBot && !PublicManager.Instance.IsTutorial)
        {
            PublicManager.Instance.matchData.id = 9;
            networkTimeGameObject.SetActive(false);
            PublicManager.Instance.PhotonConnectionController.Disconnect();
        }
        // The bot object stays active only when a bot is in play or in the tutorial.
        if (!PublicManager.Instance.isBot && !PublicManager.Instance.IsTutorial)
        {
            botGameObject.SetActive(false);
        }

        //**********Event System***********
        OnShootEvent += Shoot;
        // With Shoot subscribed just above, OnShoot sets the puck speed before the sound handlers
        // run. The ball's shadow follows it on every moving tick.
        OnMoveEvent += SetBallShadow;
        OnPuckCollidePuckEvent += AudioManager.instance.OnPuckCollideSound;
        OnBallCollidePuckEvent += AudioManager.instance.OnBallCollideSound;
        OnPuckCollideWallEvent += AudioManager.instance.OnPuckCollideWallEvent;
        OnPuckCollideGoalPostEvent += AudioManager.instance.OnPuckCollideToGoalPostsSound;
        OnBallCollideOwnGoalPostEvent += AudioManager.instance.OnBallCollideToOwnGoalPostsSound;
        OnBallCollideOpponentGoalPostEvent += AudioManager.instance.OnBallCollideToGoalPostsSound;
        OnBallCollideWallEvent += AudioManager.instance.OnBallCollideWallSound;
        OnGoalEvent += AudioManager.instance.OnGoalSound;

        // این شرط باعث میشود که در حالت تست اسپیکر درست کار کند
        if (PublicManager.Instance.Parameters2.isTutorialDone.LocalValue == true)
        {
            // These sounds and hooks are added only once the tutorial is done.
            OnShootEvent += AudioManager.instance.onStopNearEndSound;

            OnFoulEvent += AudioManager.instance.OnFoulSound;
            OnTurnChangedEvent += AudioManager.instance.OnChangeTurnSound;
            OnGoldenGoalStartedEvent += AudioManager.instance.OnGoldenGoalStartedSound;
            // In bot matches the ball is re-centred whenever a formation finishes.
            if (PublicManager.Instance.matchType == MatchType.vsBot)
            {
                FormationManager.Instance.OnReformFinished += ReformBall;
            }

            OnOpponentLeaveEvent += AudioManager.instance.OnDissconnectSound;
            OnWinnerEvent += AudioManager.instance.OnWinerSound;
            OnTimeNearEndEvent += AudioManager.instance.OnTimeNearEndSound;
            OnTimePassedEvent += AudioManager.instance.OnTimePassedSound;
            // Annoencer Erosion
            OnErosionActivateEvent += AudioManager.instance.OnErosionAnnoencerSound;
        }

        if (!PublicManager.Instance.IsTutorial)
        {
            OnGoldenGoalStartedEvent += gameHUD.ChangeTextTOGoldenGoal;
        }

        // در پایان بازی صدا هارا متوقف میکند
        OnGameOverEvent += AudioManager.instance.StopCorutine;
        // With a bot opponent, the bot's routine runs each time the away side is activated.
        if (PublicManager.Instance.isBot)
        {
            OnAwayActivateEvent += botAI.DummyBrain;
        }



        /**********Online Event Initializer************/
        if (PublicManager.Instance.matchType != MatchType.vsBot)
        {
            if (!PublicManager.Instance.IsTutorial)
            {
                NetworkManager.Instance.MyTurnManager.SendMatchSceneLoaded();
                if (PublicManager.Instance.Parameters2.isTutorialDone.LocalValue == true)
                {
                    OnGoalLooserEvent += AudioManager.instance.OnGoalLoserSound;
                    OnGoalShooterEvent += AudioManager.instance.OnGoalShooterSound;
                    OnLooserEvent += AudioManager.instance.OnLoserSound;
                }
                NetworkManager.Instance.PlayerTurn = false;
                
                    // The opponent's shots arrive through this event and are replayed by
                    // OnOpponentShootStart.
                    NetworkManager.Instance.FireOpponentShoot += OnOpponentShootStart;

                    if (PublicManager.Instance.matchType == MatchType.OneByOne || PublicManager.Instance.matchType == MatchType.FriendlyMatch || PublicManager.Instance.matchType == MatchType.Event)
                    {
                        // For these match types with a time base, the match length comes from the
                        // match data and the HUD timers update every tick.
                        if (PublicManager.Instance.matchData.IsTimeBase)
                        {
                            OnEveryTimeEvent  += gameHUD.UpdateGameTimers;
                            gameTimeDuration = PublicManager.Instance.matchData.MatchTime;
                        }
                    }

            }
        }
        else
        {
            // Bot match setup: the turn clock advances only on stopped ticks, and the goal-count
            // check targets 2.
            OnStoppedEvent += ChangeTimer;
            gameStateParameter = 2;
          
            OnCheckGameStateEvent += CheckByGoalCountReach;
            OnStoppedEvent += OnCheckGameState;
            // Range(0, 2) yields 0 or 1, so either side may shoot first.
            isMyTurn = UnityEngine.Random.Range(0, 2) == 1 ? false : true;
            PlayerTurn = true;
            // The tutorial returns here and skips the time setup, NewGameSarted, weather and
            // loading steps below.
            if (PublicManager.Instance.IsTutorial == true)
                return;
            else
            {
                float tmp = !isMyTurn ? TeamManager.Instance.HomeTeam.Data.time : TeamManager.Instance.AwayTeam.Data.time;
                // Clamped to 17–30 s; a team value of 40 gives 30.
                PlayerTimeToShoot = Mathf.Clamp(tmp, 17f, 30f);
            }
            if (isMyTurn == false)
            {
                OnHomeActivated();
            }
            else
            {
                OnAwayActivated();
            }
        }
        NewGameSarted();

        // Sunny turns the weather camera off, rain enables the first two particle objects and snow
        // the third. Any other value changes nothing.
        if (weatherCamera != null)
        {
            switch (PublicManager.Instance.matchData.Weather)
            {
                case WeatherEnum.Sunny:
                    weatherCamera.SetActive(false);
                    break;
                case WeatherEnum.Rainny:
                    particles[0].gameObject.SetActive(true);
                    particles[1].gameObject.SetActive(true);
                    break;
                case WeatherEnum.Snowy:
                    particles[2].gameObject.SetActive(true);
                    break;
            }
        }
        AudioManager.instance.OnStartGameSound();
        LoaingPanel.Instance.HideLoading();
    }

    public void FixedUpdate()
    {
        // Nothing advances until both teams report being in position, or during the tutorial.
        // After that, each tick raises OnEveryTime and then either OnStopped or OnMove.
        if (!isGameOver)
        {
            if (FormationManager.Instance != null)
            {
                InPos = (FormationManager.Instance.Team1.InPos&&FormationManager.Instance.Team2.InPos)||PublicManager.Instance.IsTutorial;
                if (InPos)
                {
                    OnEveryTime();
                    PlayersStopped = checkMove();
                    if (PlayersStopped)
                    {
                        if (ShootStart)
                        {
                            ShootStart = false;
                            shootTime = 0;
                        }
                        OnStopped();
                    }
                    else
                    {
                        // Inside FixedUpdate, Time.deltaTime returns the fixed step.
                        shootTime += Time.deltaTime;
                        OnMove();
                    }
                }
            }
        }
    }

    //********start
    public void NewGameSarted()
    {
        // Resets the score through the setters (0 raises no goal event), the reform counter and
        // the game state. It then asks FormationManager to place the teams, and FixedUpdate waits
        // for InPos.
        NetworkManager.Instance.GameFinished = false;
        timeReseted = true;
        Team1Goals = 0;
        Team2Goals = 0;
        reformCount = 0;
        playerSelected = false;
        Reformation = true;
        gameState = GameState.Idle;
        canChangeTimer = true;
        isGoldenGoalStarted = false;
        isGameOver = false;
        if (PublicManager.Instance.matchType != MatchType.vsBot)
        {
            uiActiveated = false;
        }
        else
        {
            uiActiveated = true;
        }
        NetworkManager.Instance.ShootedIds.Clear();
        FormationManager.Instance.GoInPosTeams();
    }

    //********Rematch
    public void RematchOnClick()
    {
        // Sends the request and resets the local match state at once.
        NetworkManager.Instance.MyTurnManager.SendRematchRequest();
        NewGameSarted();
    }

    public void RematchAcceptedOnClick()
    {
        NetworkManager.Instance.MyTurnManager.SendAcceptRematchRequest();
        NewGameSarted();
    }

    public void OnApplicationQuit()
    {
        instance = null;
    }

    #region New Timer

    [SerializeField]
    public float ElapsedTimeInTurn
    {
        // Turn time is derived from the match clock rather than a separate countdown.
        get { return Timer - StartTurnTime; }
    }

    [SerializeField]
    public float RemainingSecondsInTurn
    {
        get { return PlayerTimeToShoot - ElapsedTimeInTurn; }
    }

    [SerializeField]
    public bool IsTimeOver
    {
        get { return RemainingSecondsInTurn <= 0f; }
    }

    public void ResetStartTurnTime()
    {
        // Marks the current match-clock time as the start of the turn.
        StartTurnTime = Timer;
    }
    public void ResetStartTurnTime(float time)
    {
        StartTurnTime = Timer;
    }

    public void ChangeTurn()
    {
        // In the tutorial the turn is never handed over.
        if (!PublicManager.Instance.IsTutorial)
        {
            OnTurnGrabed();
        }
    }

    void ChangeTimer()
    {
        // Stopped-tick handler in bot matches. Example: PlayerTimeToShoot 20, StartTurnTime 100
        // and Timer 115.5 leave 4.5 s, below timeNearEnd 5, so OnTimeNearEnd fires once. At Timer
        // 120 IsTimeOver is true and OnTimePassed fires once until timeReseted is set again.
        if (canChangeTimer)
            Timer += Time.fixedDeltaTime;

        // The near-end check sits in the else branch, so on the tick when time runs out only
        // OnTimePassed fires.
        if (IsTimeOver && timeReseted == true)
        {
            timeReseted = false;
            OnTimePassed();
        }
        else if (RemainingSecondsInTurn <= timeNearEnd && isTimeNearEndActivated == false)
        {
            OnTimeNearEnd();
        }
    }
    #endregion
    public void MoveArrow(int id, float scale, float angle)
    {
        // Shows the opponent's aim arrow from network data; it is hidden when scale is 1 or less.
        ArrowController.gameObject.SetActive(scale > 1);
        ArrowController.OnDragStart(players[id].transform.position, players[id].aimLevel);
        ArrowController.MoveArrow(angle, scale);
    }

    public void DeselectOpponentArrow()
    {
        // Drops any pending aim destination and clears the selection on every entry except the
        // last.
        NetworkManager.Instance.NewDestRecived = false;
        for (int i = 0; i < players.Length - 1; i++)
        {

            Players[i].GetComponent<ForceTest>().Selected = false;
        }
    }

    public void GoalStateActivated()// isFirstShoot حالت این تابع وقتی فعال میشود که
    {
        // One-shot stopped handler that marks the next shot as no longer the first after a reform.
        OnStoppedEvent -= GoalStateActivated;
        isFirstShoot = false;
    }
    public void ReformTeams()
    {
        // One-shot handler. The next shot becomes a first shot again, and InPos false pauses
        // FixedUpdate until FormationManager reports both teams placed.
        OnStoppedEvent -= ReformTeams;
        isFirstShoot = true;
        InPos = false;

        FormationManager.Instance.ReformTeams();
    }

    public bool checkMove()
    {
        // True only when every piece has zero velocity and zero angular speed. Angular speeds
        // below 1 in magnitude are snapped to 0 here so slow spin does not keep the game moving,
        // but linear speed must be exactly zero. An empty array counts as stopped.
        bool ret = true;
        for (int i = 0; i < Players.Length; i++)
        {
            if (Mathf.Abs(players[i].aspeed) < 1) { players[i].aspeed = 0; }
            ret &= players[i].aspeed == 0 && players[i].Speed == Vector3.zero;
        }
        return ret;

    }

    public void OnShootStop()
    {
        // Online one-shot handler for when a shot stops. A goal or foul goes to SendShootStop,
        // with a bot formation change first on the local turn when a bot is in play and there is
        // no foul. Otherwise pucks near a goal line are moved out before the result is reported.
        OnStoppedEvent -= OnShootStop;
        Debug.Log("isGoal: " + isGoal + " isOwnGoal: " + ownGoal + "isFoul: " + isFoul);

        if (isGoal || isFoul)
        {
            if (NetworkManager.Instance.MyTurnManager.Isbot && PlayerTurn && isFoul == false)
            {
                Debug.Log("<color=#84DE02>On bot formation change</color>");
                NetworkManager.Instance.ChangeBotFormation();
            }
            Debug.Log("<color=#84DE02>Start reform</color>");
            SendShootStop();
        }
        else
        {
            Debug.Log("<color=#84DE02>Start Prepare Puck</color>");
            ChangeInGoalItem();
        }
    }

    void ReformBall()
    {
        // Puts the ball at the origin with no motion and refreshes its shadow.
        ball.transform.position = Vector3.zero;
        ball.Speed = Vector3.zero;
        ball.aspeed = 0;
        SetBallShadow();
    }

    private void SendShootStop()
    {
        // The side that shot, or the client running the bot, reports the result. The other side
        // resumes from rejoin data if an earlier shot was pending, and otherwise asks for the new
        // state.
        if (PlayerTurn || NetworkManager.Instance.MyTurnManager.Isbot)
        {
            Debug.Log("<color=#84DE02>OnReformFinished:SendShootResult</color>");
            NetworkManager.Instance.MyTurnManager.SendShootResult(isGoal, isFoul, ownGoal, false);
        }
        else if (NetworkManager.Instance.PrevShootExistOnRejoin)
        {
            OnAfterRejoin();
        }
        else
        {
            Debug.Log("<color=#84DE02>OnReformFinished:SendNewStateRequest</color>");
            NetworkManager.Instance.MyTurnManager.SendNewStateRequest();
        }
    }

    int reformCount;
    public void OnReformFinished()
    {
        // Acts on every second call: it resets the ball, unsubscribes itself and answers the
        // reform check, with the count back at 0 for the next reform.
        reformCount++;
        Debug.Log(reformCount);
        if (reformCount == 2)
        {
            ReformBall();

            Debug.Log("<color=#84DE02>OnReformFinished</color>");
            reformCount = 0;
            FormationManager.Instance.OnReformFinished -= OnReformFinished;
            NetworkManager.Instance.MyTurnManager.SendReformCheckAnswer();

        }
    }

    void CheckByGoalCountReach(float maxGoalCount)
    {
        // Compares by exact equality. With a target of 2, Player1Win is set at 2–0 or 2–1; if
        // neither side has reached it, the state stays Idle.
        if (Team1Goals == maxGoalCount)
        {
            gameState = GameState.Player1Win;
        }
        else if (Team2Goals == maxGoalCount)
        {
            gameState = GameState.Player2Win;

        }
        else
        {
            gameState = GameState.Idle;
        }
    }

    public void CheckByNetwork(int winnerActorId, bool isOpponentLeft,bool isRematchActive = false)
    {
        // Applies a result from the server: −1 cancels, 0 is a draw, the local Photon player's id
        // wins and any other id loses. All pieces are stopped, so the queued OnGameOver runs on
        // the next stopped tick.
        if (isOpponentLeft)
        {
            OnOpponentLeave();
        }
        if (winnerActorId == -1)
        {
            gameState = GameState.Canceled;
        }
        else
        {
            
            if (winnerActorId == 0)
            {
                gameState = GameState.GameDraw;
            }
            else if (PhotonNetwork.player.ID == winnerActorId)
            {
                gameState = GameState.Player1Win;
            }
            else
            {
                gameState = GameState.Player2Win;
            }
        }
        foreach (var Player in Players)
        {
            Player.aspeed = 0;
            Player.Speed = Vector3.zero;
        }
        CheckGameState();
        OnStoppedEvent += OnGameOver;
        // Rematch is shown unavailable if the opponent left or no rematch is active; an active
        // rematch shows the request label.
        if (isOpponentLeft == true || isRematchActive == false)
        {
            gameHUD.GameOverPanel.RematchUnaviable();
        }
        if (isRematchActive == true)
        {
            gameHUD.GameOverPanel.RematchLable.text = Localization.Get("Request");
        }
    }

    void CheckByPlayerTime(float maxTimer)
    {
        // A player whose accumulated time reaches maxTimer loses, and Player1Timer is checked
        // first.
        if (Player1Timer >= maxTimer)
        {
            gameState = GameState.Player2Win;
        }
        else if (Player2Timer >= maxTimer)
        {
            gameState = GameState.Player1Win;
        }
        else if (gameState == GameState.Idle)
        {
            gameState = GameState.Idle;
        }

    }
    void CheckByGameTime(float maxTimer)
    {
        // At time up the higher score wins. A tie swaps this check for a goal-count check one
        // above the current score and starts golden goal; for example, 2–2 gives a target of 3.
        if (GameTimer <= 0)
        {
            if (Team1Goals > Team2Goals)
            {
                gameState = GameState.Player1Win;
            }
            else if (Team1Goals < Team2Goals)
            {
                gameState = GameState.Player2Win;
            }
            else
            {
                OnCheckGameStateEvent -= CheckByGameTime;
                gameStateParameter = Team1Goals + 1;
                OnCheckGameStateEvent += CheckByGoalCountReach;
                OnGoldenGoalStarted();
                gameState = GameState.Idle;
            }
        }
        else
        {
            gameState = GameState.Idle;
        }
    }

    public void EnablePhysic()
    {
        // Added to OnMoveEvent for each shot (OnShoot and OnOpponentShootStart). On the first
        // moving tick it replaces itself with the collision, goal and wall handlers; delegates
        // added during an event call take part from the next call on.
        OnMoveEvent -= EnablePhysic;
        OnMoveEvent += HandleCollisions;
        OnMoveEvent += CheckGoal;
        OnMoveEvent += HandleWallCollision;
    }

    public void DisablePhysic()
    {
        // One-shot stop handler that removes what EnablePhysic added, so collisions and goal
        // checks run only while a shot plays out.
        OnStoppedEvent -= DisablePhysic;
        OnMoveEvent -= HandleCollisions;
        OnMoveEvent -= CheckGoal;
        OnMoveEvent -= HandleWallCollision;
    }

    /// <summary>
    /// Turns counted by OnNetworkTurnCahnged toward an erosion trigger; reset by goals, ball hits
    /// on posts and OnErosionActivate.
    /// </summary>
    int erosionCounter=0;
    //*********Goal item systems
    public void ChangeInGoalItem()
    {
        // Removes itself in case it was queued as a stopped handler.
        OnStoppedEvent -= ChangeInGoalItem;
        bool animationStarted = false;
        bool isSend = false;
        for (int i = 0; i < Players.Length; i++)
        {
            // Pieces other than Number 0 that are past 1.6 on z, near either goal line, are moved
            // out.
            if (Mathf.Abs(Players[i].transform.position.z) > 1.6f && Players[i].Number != 0)
            {
                animationStarted = true;
                // Marks both teams out of position so FixedUpdate pauses while the tweens run.
                FormationManager.Instance.Team1.InPos = FormationManager.Instance.Team2.InPos = false;
                // Each tween lasts 0.5 s and its completion marks the teams in position again.
                // isSend is captured by all the lambdas, so only the first completion calls
                // OnPreparePuckFinished.
                Players[i].gameObject.transform.DOLocalMove(FindNewPosition(Players[i]), 0.5f).OnComplete(() =>
                {
                    FormationManager.Instance.Team1.InPos = FormationManager.Instance.Team2.InPos = true;
                    if (!isSend)
                    {
                        OnPreparePuckFinished();
                        isSend = true;
                    }
                });
            }
        }
        // With no piece to move, the result is reported at once.
        if (animationStarted == false)
        {
            OnPreparePuckFinished();
        }
    }

    private void OnPreparePuckFinished()
    {
        // Online only. The shooter, or the client running the bot, reports a plain result with no
        // goal or foul; the other side resumes from rejoin data or asks for the new state, as in
        // SendShootStop.
        if (PublicManager.Instance.matchType != MatchType.vsBot)
        {

            if (PlayerTurn || NetworkManager.Instance.MyTurnManager.Isbot)
            {
                NetworkManager.Instance.MyTurnManager.SendShootResult(false, false, false, false);
                Debug.Log("<color=#84DE02>OnPreparePuckFinished:SendShootResult</color>");
            }
            else if (NetworkManager.Instance.PrevShootExistOnRejoin)
            {
                OnAfterRejoin();
            }
            else
            {
                NetworkManager.Instance.MyTurnManager.SendNewStateRequest();
                Debug.Log("<color=#84DE02>OnPreparePuckFinished:SendNewStateRequest</color>");
            }
        }
    }

    Vector3 FindNewPosition(Player onGoalItem)
    {
        // Steps the piece toward z = 0 and away from x = 0, growing padding by 0.05 from 0.4 until
        // the spot is clear of every other piece by the sum of their radii. Example: at (0.1, 0,
        // 1.7) the first try is (0.1 + 0.04, 0, 1.7 − 0.4) = (0.14, 0, 1.3).
        float padding = 0.4f;
        const float addFloat = 0.05f;
        Vector3 dir;
        bool found = false;
        Vector3 newPos = Vector3.zero;
        if (onGoalItem.gameObject.transform.position.z > 0)
        {
            dir = new Vector3(-onGoalItem.gameObject.transform.position.x, 0, 1);
            while (!found)
            {
                bool clear = true;
                for (int i = 0; i < Players.Length; i++)
                {
                    newPos = onGoalItem.gameObject.transform.position - dir * padding;
                    if (Players[i] != onGoalItem)
                        if (Vector3.Distance(newPos, Players[i].gameObject.transform.position) < Players[i].Radius + onGoalItem.Radius)
                        {
                            padding += addFloat;
                            clear = false;
                            break;
                        }
                }
                if (clear)
                {
                    found = true;
                }
            }
        }
        else
        {
            // On the negative z side the same move comes from adding dir, so z rises toward 0. For
            // example, (0.1, 0, −1.7) first tries (0.14, 0, −1.3).
            dir = new Vector3(onGoalItem.gameObject.transform.position.x, 0, 1);
            while (!found)
            {
                bool clear = true;
                for (int i = 0; i < Players.Length; i++)
                {
                    newPos = onGoalItem.gameObject.transform.position + dir * padding;
                    if (players[i] != onGoalItem)
                        if (Vector3.Distance(newPos, players[i].gameObject.transform.position) < players[i].Radius + onGoalItem.Radius)
                        {
                            padding += addFloat;
                            clear = false;
                            break;
                        }
                }
                if (clear)
                {
                    found = true;
                }
            }
        }
        return newPos;
    }

    //********For network
    public void OnOpponentShootStart(int id, Vector3 speed)
    {
        // Counterpart of OnShoot for a shot received from the network. It arms physics for the
        // shot, clears isFirstShoot when the shot stops, applies the speed, queues OnShootStop and
        // stops the turn timer.
        OnMoveEvent += EnablePhysic;
        OnStoppedEvent += DisablePhysic;
        OnStoppedEvent += GoalStateActivated;
        Debug.Log("<color=#FF0000>Speed: " + speed.magnitude + "</color>");
        WatchOpponentShoot(id, speed);
        OnStoppedEvent += OnShootStop;
        NetworkTimer.Instance.StopTimer();
        uiActiveated = false;
    }
    public void WatchOpponentShoot(int id, Vector3 speed)
    {
        Debug.Log("Speed : " + speed + " | Id: " + id);
        // Network ids are 1-based. The index must fall on a puck slot, not the last one, and the
        // speed must be finite; otherwise the message is ignored.
        int index = id - 1;
        if (index < 0 || index >= players.Length - 1 || !IsFinite(speed))
        {
            return;
        }
        // Caps the speed at the most a local shot can reach: MaximumForce through the same curve,
        // divided by 100 as in Shoot.
        float maxSpeed = GetPowerByArrowForce(MaximumForce) / 100;
        players[index].Speed = Vector3.ClampMagnitude(speed, maxSpeed);

    }

    private static bool IsFinite(Vector3 v)
    {
        return !float.IsNaN(v.x) && !float.IsInfinity(v.x)
            && !float.IsNaN(v.y) && !float.IsInfinity(v.y)
            && !float.IsNaN(v.z) && !float.IsInfinity(v.z);
    }

    public void SendFiledState()
    {
        // One-shot stopped handler that sends the current piece positions and the local side.
        OnStoppedEvent -= SendFiledState;
        Debug.Log("<color=#FFFF00>SendCurrentStatusToServer</color>");
        NetworkManager.Instance.MyTurnManager.SendCurrentStatusToServer(new Formation(Players), PublicManager.Instance.MySide);
    }

    public void Reform(Formation newPlayersPos)
    {
        // Copies positions index by index up to the shorter of the two arrays and leaves speeds
        // untouched.
        for (int i = 0; i < newPlayersPos.position.Length && i < Players.Length; i++)
        {
            Players[i].transform.position = newPlayersPos.position[i].GetPosition();
        }
    }

    public void OnAfterRejoin()
    {
        // Restores turn state from the server's rejoin data after a reconnect. Steps that must
        // wait for the rejoin callback are queued on OnRejoinTasks; at the end they run now if
        // that callback has already arrived, and otherwise stay queued.
        NetworkManager.Instance.IsJoined = true;
        gameHUD.GameOverPanel.TogglePanel(false);

        NetworkManager.Instance.FoulState = (bool)NetworkManager.Instance.RejoinData[NetworkTurnManager.FoulStatePropKey];
        if ((bool)NetworkManager.Instance.RejoinData[NetworkTurnManager.IsMyTurnPropKey])
        {
            // A shot made while offline is sent again at the next stop. OnShootStop is held back
            // until the rejoin tasks add it again, so the result is not reported before the shot.
            if (shootCashed)
            {
                Debug.Log("Player shooted on offline state.cash shoot exist");
                NetworkManager.Instance.OnRejoinTasks += delegate { OnStoppedEvent += SendCashShoot; };
                OnStoppedEvent -= OnShootStop;
                NetworkManager.Instance.OnRejoinTasks += delegate { OnStoppedEvent += OnShootStop; };
            }
            else
            {
                Debug.Log("Turn not passed.TimeLeft: " + NetworkManager.Instance.RejoinData[NetworkTurnManager.TimeLeftPropKey]);
                OnNetworkTurnCahnged(true, (float)NetworkManager.Instance.RejoinData[NetworkTurnManager.TimeLeftPropKey]);
            }
        }
        else
        {
            Debug.Log("OnRejoin: Opponent turn.IsBot:" + NetworkManager.Instance.MyTurnManager.Isbot);
            // Against a bot with a cached bot turn, OnShootStop is deferred only if the bot had
            // already shot. With no cached turn, the bot's turn starts over with the away team's
            // time.
            if (NetworkManager.Instance.MyTurnManager.Isbot)
            {
                if (BotShootCashed)
                {
                    Debug.Log("Bot shoot cash exist");
                    if (OpponentAI.botShooted)
                    {
                        OnStoppedEvent -= OnShootStop;
                        NetworkManager.Instance.OnRejoinTasks += delegate { OnStoppedEvent += OnShootStop; };
                    }
                }
                else
                {
                    Debug.Log("New bot shoot after rejoin");
                    OnNetworkTurnCahnged(false, TeamManager.Instance.AwayTeam.Data.time);
                }
            }
            else if (NetworkManager.Instance.PrevShootExistOnRejoin || (bool)NetworkManager.Instance.RejoinData[NetworkTurnManager.MakePendPropKey])
            {
                // When an earlier shot is pending, or the server asked for a pending state, the
                // new state is requested at the first stop after the rejoin tasks run.
                Debug.Log("OnRejoin: PrevShootExistOnRejoin or server requested pending state");
                NetworkManager.Instance.OnRejoinTasks += delegate { OnStoppedEvent += NetworkManager.Instance.MyTurnManager.SendNewStateRequest; };
            }
            else
            {
                Debug.Log("Starter(next player) not shooted yet");
                OnNetworkTurnCahnged(false, TeamManager.Instance.AwayTeam.Data.time);
            }
        }
        // Cleared so that SendShootStop and OnPreparePuckFinished do not route back here.
        NetworkManager.Instance.PrevShootExistOnRejoin = false;
        DeselectOpponentArrow();
        NetworkManager.Instance.OnRejoining = false;
        if (NetworkManager.Instance.RejoinCallbackCalled && NetworkManager.Instance.OnRejoinTasks != null)
        {
            NetworkManager.Instance.OnRejoinTasks();
            NetworkManager.Instance.OnRejoinTasks = null;
        }
    }

    void SendCashShoot()
    {
        // One-shot handler that resends the shot stored by Shoot.
        OnStoppedEvent -= SendCashShoot;
        NetworkManager.Instance.MyTurnManager.SendShoot(lastSelectedPuckId, lastSelectedPuckSpeed);
    }
}
