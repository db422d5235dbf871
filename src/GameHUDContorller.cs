/*
 * Runs the in-match HUD. Start subscribes to the PlayersController match events, and OnEnable
 * fills the labels, avatars and timer bars for the current match type each time the HUD is shown.
 * Goal, win, draw, loss and cancel events chain sprite-animation banners through their EndAction
 * listeners, so a result banner waits for a running goal animation and then reaches showGameover,
 * which opens either the offline rematch dialog or the game-over panel. The exit paths either
 * leave the Photon room and reload the "Merged" scene after fetching player data, or reconnect and
 * reload directly in offline play.
 */
using DG.Tweening;
using I2.Loc;
using Newtonsoft.Json;
using Firebase.Analytics;
using System;
using UnityEngine;
using Sirenix.OdinInspector;
using RalleriaSoccer.UI;

public class GameHUDContorller : MonoBehaviour
{
    public ProfileDrawer ProfileInMatch;
    public GameOverController GameOverPanel;
    public UIProgressBar Team1Timer;
    public UIProgressBar Team2Timer;
    public exUI2DSpriteAnimation goal;
    public exUI2DSpriteAnimation foulGoal;
    public exUI2DSpriteAnimation Winner;
    public exUI2DSpriteAnimation Loser;
    public exUI2DSpriteAnimation DisconnetPromp;
    public UILabel loserStatus;
    public UISprite HomeAvatar;
    public UI2DSprite TorvevanHomeAvatar;
    public UISprite AwayAvatar;
    public UI2DSprite TorvevanAwayAvatar;
    public UISprite HomeLogo;
    public UISprite AwayLogo;
    public UILabel Team1Goals;
    public UILabel Team2Goals;
    public GameObject ChatButton;
    public GameObject player1TorTimer;
    public GameObject player2TorTimer;
    public GameObject player1Level;
    public GameObject player2Level;
    public GameObject prompt;
    public Coroutine promptCorotine;
    public UILabel GameData;
    public UILabel WinnerGift;
    public GameObject WinnerGiftSprite;
    public UILabel player1LevelText;
    public UILabel player1TorTimerText;
    public UILabel player2LevelText;
    public UILabel player2TorTimerText;
    public UILabel player1NameText;
    public UILabel player2NameText;
    public MessageRow ClientChat;
    public MessageRow OpponetChat;
    public AdsManager FieldAds;
    


    /// <summary>
    /// Each subscription dereferences PlayersController.Instance, so that singleton must already
    /// exist when Start runs. Subscribing here rather than in OnEnable means re-enabling the HUD
    /// adds no duplicate handlers.
    /// </summary>
    private void Start()
    {
        PlayersController.Instance.OnGoalEvent += ShowGoalPrompt;
        PlayersController.Instance.OnFoulEvent += ShowFoulGoalPrompt;
        PlayersController.Instance.OnStoppedEvent += UpdatePlayerTimers;
        PlayersController.Instance.OnWinnerEvent += ShowWinnerPrompt;
        PlayersController.Instance.OnDrawEvent += ShowDrawPrompt;
        PlayersController.Instance.OnLooserEvent += ShowLoserPromp;
        PlayersController.Instance.OnMatchCanceledEvent += ShowMatchCanceldPrompt;
    }

    /// <summary>
    /// Runs on every enable, so each label and avatar it writes is refreshed from PublicManager
    /// state each time the HUD is shown. Only the logo hiding and the chat button run before the
    /// tutorial check; everything else is skipped until the tutorial is done.
    /// </summary>
    private void OnEnable()
    {
        HomeLogo.gameObject.SetActive(false);
        AwayLogo.gameObject.SetActive(false);
        if (ChatButton != null)
        {
            ChatButton.SetActive(PublicManager.Instance.matchType != MatchType.Offline);
        }

        if (PublicManager.Instance.Parameters2.isTutorialDone.LocalValue)
        {
            WinnerGiftSprite.SetActive(true);
            switch (PublicManager.Instance.matchType)
            {
                case MatchType.Offline:
                    WinnerGift.text = string.Empty;
                    WinnerGiftSprite.SetActive(false);
                    // GoalsWin is a localized format string whose {0} receives GoalsToWin.
                    GameData.text = string.Format(Localization.Get("GoalsWin"), PublicManager.Instance.matchData.GoalsToWin);
                    if (!PublicManager.Instance.IsTutorial)
                    {
                        // In the tutorial both name labels keep whatever text they already had.
                        player1NameText.text = Localization.Get("Player") + " 1";
                        player2NameText.text = PublicManager.Instance.AwayData.NickName;
                    }

                    break;
                case MatchType.OneByOne:
                case MatchType.FriendlyMatch:
                case MatchType.Event:
                    FieldAds.ActiveAds();
                    player1Level.transform.parent.gameObject.SetActive(true);
                    player2Level.transform.parent.gameObject.SetActive(true);
                    // The gift shown is twice the entry price, e.g. a price of 50 shows 100.
                    WinnerGift.text = (PublicManager.Instance.matchData.economy.price * 2).ToString();
                    // Time-based matches show the whole match length as mm:ss, e.g. MatchTime 150
                    // gives 02:30. Only the Minutes and Seconds parts are formatted, so any full
                    // hours are not shown.
                    if (PublicManager.Instance.matchData.IsTimeBase)
                    {
                        TimeSpan time = TimeSpan.FromSeconds(PublicManager.Instance.matchData.MatchTime);
                        string str = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
                        GameData.text = str;
                    }
                    else
                    {
                        GameData.text = string.Format(Localization.Get("GoalsWin"), PublicManager.Instance.matchData.GoalsToWin);
                    }
                    break;
                // Tournament leaves GameData untouched and shows the extra timer objects instead
                // of a gift.
                case MatchType.Tournament:
                    WinnerGift.text = string.Empty;
                    player1Level.transform.parent.gameObject.SetActive(true);
                    player2Level.transform.parent.gameObject.SetActive(true);
                    player1TorTimer.SetActive(true);
                    player2TorTimer.SetActive(true);
                    break;
            }
            // This runs for every match type, including Offline, so AwayData must be set whenever
            // the tutorial is done.
            player1Level.GetComponent<UILabel>().text = PublicManager.Instance.Parameters2.Level.LocalValue.ToString();
            player2Level.GetComponent<UILabel>().text = PublicManager.Instance.AwayData.Level.ToString();

            if (PublicManager.Instance.matchType != MatchType.Offline)
            {
                player1NameText.text = PublicManager.Instance.ProfileData.Nickname;
                player2NameText.text = PublicManager.Instance.AwayData.NickName;
                // The market type decides the avatar source. Atlas markets set a sprite name, and
                // the matching UISprite or UI2DSprite pair is toggled so only one is visible per
                // side.
                if (Market.mymarket is TorvevanMarket)
                {
                    HomeAvatar.gameObject.SetActive(false);
                    TorvevanHomeAvatar.gameObject.SetActive(true);
                    // For TorvevanMarket the avatars come from Resources/Flags as UI2DSprites
                    // instead of atlas sprite names. AvatarId must be a valid index into
                    // AvatarList.AvatarName, or the lookup throws.
                    TorvevanHomeAvatar.sprite2D = Resources.Load<Sprite>("Flags/" + AvatarList.AvatarName[PublicManager.Instance.Parameters2.AvatarId.LocalValue]);

                    AwayAvatar.gameObject.SetActive(false);
                    TorvevanAwayAvatar.gameObject.SetActive(true);
                    TorvevanAwayAvatar.sprite2D = Resources.Load<Sprite>("Flags/" + AvatarList.AvatarName[PublicManager.Instance.AwayData.AvatarId]);

                }
                else
                {
                    TorvevanHomeAvatar.gameObject.SetActive(false);
                    HomeAvatar.gameObject.SetActive(true);
                    HomeAvatar.spriteName = AvatarList.AvatarName[PublicManager.Instance.Parameters2.AvatarId.LocalValue];

                    TorvevanAwayAvatar.gameObject.SetActive(false);
                    AwayAvatar.gameObject.SetActive(true);
                    AwayAvatar.spriteName = AvatarList.AvatarName[PublicManager.Instance.AwayData.AvatarId];
                }

            }

            else
            {
                TorvevanHomeAvatar.gameObject.SetActive(false);
                HomeAvatar.gameObject.SetActive(true);

                TorvevanAwayAvatar.gameObject.SetActive(false);
                AwayAvatar.gameObject.SetActive(true);
            }


            // Both turn bars start empty; UpdatePlayerTimers fills them once the stopped event
            // fires.
            if (!PublicManager.Instance.IsTutorial)
            {
                Team1Timer.value = 0;
                Team2Timer.value = 0;
            }
        }
    }

    /// <summary>
    /// Odin's Button attribute lets this be run from the inspector. The scramble tween is started
    /// on its own, outside the sequence, so the text change runs alongside the color flashes.
    /// </summary>
    [Button]
    public void ChangeTextTOGoldenGoal()
    {
        // The color is captured before any tween starts, so each flash returns to the label's
        // original color.
        var baseColor = GameData.color;
        var seq = DOTween.Sequence();
        DOTween.To(() => GameData.text, x => GameData.text = x, Localization.Get("GoldenGoal"), 0.5f).SetOptions(true, ScrambleMode.All, null);
        // Appended steps run one after another, alternating four times between new Color(255, 215,
        // 0) and the captured color.
        seq.Append(DOTween.To(() => GameData.color, x => GameData.color = x, new Color(255, 215, 0), 0.1f).SetDelay(0.5f));
        seq.Append(DOTween.To(() => GameData.color, x => GameData.color = x, baseColor, 0.1f).SetDelay(0.6f));
        seq.Append(DOTween.To(() => GameData.color, x => GameData.color = x, new Color(255, 215, 0), 0.1f).SetDelay(0.7f));
        seq.Append(DOTween.To(() => GameData.color, x => GameData.color = x, baseColor, 0.1f).SetDelay(0.8f));
        seq.Append(DOTween.To(() => GameData.color, x => GameData.color = x, new Color(255, 215, 0), 0.1f).SetDelay(0.8f));
        seq.Append(DOTween.To(() => GameData.color, x => GameData.color = x, baseColor, 0.1f).SetDelay(0.9f));
        seq.Append(DOTween.To(() => GameData.color, x => GameData.color = x, new Color(255, 215, 0), 0.1f).SetDelay(1f));
        seq.Append(DOTween.To(() => GameData.color, x => GameData.color = x, baseColor, 0.1f).SetDelay(1.1f));
    }

    /// <summary>
    /// Shows the network game timer's remaining time as mm:ss, e.g. 75 seconds gives 01:15. While
    /// the timer is paused, the last text stays.
    /// </summary>
    public void UpdateGameTimers()
    {
        if (!NetworkManager.Instance.GameTimer.Pause)
        {
            TimeSpan time = TimeSpan.FromSeconds(NetworkManager.Instance.GameTimer.RemainingSeconds);
            string str = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
            GameData.text = str;
        }
    }

    /// <summary>
    /// Each bar value is the fraction of the turn left, e.g. 5 of 10 seconds gives 0.5. Only one
    /// bar is non-zero at a time. The tutorial leaves both bars untouched.
    /// </summary>
    public void UpdatePlayerTimers()
    {
        if (!PublicManager.Instance.IsTutorial)
        {
            if (PublicManager.Instance.matchType == MatchType.Offline)
            {
                // Offline, the turn flag picks the bar: when isMyTurn is false, Team1's bar is
                // filled.
                if (!PlayersController.Instance.isMyTurn)
                {
                    Team2Timer.value = 0;
                    Team1Timer.value = PlayersController.Instance.RemainingSecondsInTurn / PlayersController.Instance.PlayerTimeToShoot;
                }
                else
                {
                    Team1Timer.value = 0;
                    Team2Timer.value = PlayersController.Instance.RemainingSecondsInTurn / PlayersController.Instance.PlayerTimeToShoot;
                }

                return;
            }
            else
            {
                // Online play reads NetworkTimer.Instance rather than the game timer. A paused
                // timer falls to the else branch, so the away bar is shown and divided by the away
                // team's turn time.
                if (NetworkManager.Instance.PlayerTurn && !NetworkTimer.Instance.Pause)
                {
                    Team2Timer.value = 0;
                    Team1Timer.value = NetworkTimer.Instance.RemainingSeconds / TeamManager.Instance.HomeTeam.Data.time;
                }
                else
                {
                    Team1Timer.value = 0;
                    Team2Timer.value = NetworkTimer.Instance.RemainingSeconds / TeamManager.Instance.AwayTeam.Data.time;
                }
            }
        }
    }

    public void ShowGoalPrompt()
    {
        goal.gameObject.SetActive(true);
    }

    public void ShowFoulGoalPrompt()
    {
        foulGoal.gameObject.SetActive(true);
    }

    /// <summary>
    /// A draw reuses the Loser banner with its own text. If a goal animation is still running, the
    /// banner is deferred until the goal's EndAction fires ShowLooserGameOverPrompt. Either way,
    /// the Loser banner's end leads to showGameover.
    /// </summary>
    public void ShowDrawPrompt()
    {
        UnityEngine.Debug.Log("Draw");
        loserStatus.text = Localization.Get("MatchDraw");
        Loser.EndAction.AddListener(showGameover);
        if (goal.isActiveAndEnabled)
        {
            goal.EndAction.AddListener(ShowLooserGameOverPrompt);
        }
        else
        {
            Loser.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Same deferral as the loser path: the Winner banner waits for an active goal animation, then
    /// its own end calls showGameover.
    /// </summary>
    public void ShowWinnerPrompt()
    {
        UnityEngine.Debug.Log("Winner");
        Winner.EndAction.AddListener(showGameover);
        if (goal.isActiveAndEnabled)
        {
            goal.EndAction.AddListener(ShowWinnerGameOverPrompt);
        }
        else
        {
            Winner.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Removes itself from the goal animation first, so a later goal animation does not show the
    /// banner again.
    /// </summary>
    public void ShowWinnerGameOverPrompt()
    {
        UnityEngine.Debug.Log("Winner Prompt");
        goal.EndAction.RemoveListener(ShowWinnerGameOverPrompt);
        Winner.gameObject.SetActive(true);
    }

    public void ShowLoserPromp()
    {
        UnityEngine.Debug.Log("Looser");
        // The loss text names the opponent, e.g. " Alex win." with the localized "win".
        loserStatus.text = " " + PublicManager.Instance.AwayData.NickName + " " + Localization.Get("win") + ".";
        Loser.EndAction.AddListener(showGameover);
        if (goal.isActiveAndEnabled)
        {
            goal.EndAction.AddListener(ShowLooserGameOverPrompt);
        }
        else
        {
            Loser.gameObject.SetActive(true);
        }
    }

    public void ShowLooserGameOverPrompt()
    {
        UnityEngine.Debug.Log("Looser Prompt");
        goal.EndAction.RemoveListener(ShowLooserGameOverPrompt);
        Loser.gameObject.SetActive(true);
    }

    /// <summary>
    /// A cancelled match also goes through the Loser banner, with the MatchCanceled text.
    /// </summary>
    public void ShowMatchCanceldPrompt()
    {
        UnityEngine.Debug.Log("canceld");
        loserStatus.text = Localization.Get("MatchCanceled");
        Loser.EndAction.AddListener(showGameover);
        if (goal.isActiveAndEnabled)
        {
            goal.EndAction.AddListener(ShowLooserGameOverPrompt);
        }
        else
        {
            Loser.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Offline play ends at a rematch dialog: yes starts a new game, no exits to the menu. Online
    /// play opens the game-over panel instead.
    /// </summary>
    public void showGameover()
    {
        UnityEngine.Debug.Log("Show Gameover Panel");
        // Both the Winner and Loser listeners are removed here, so each banner runs this once.
        Winner.EndAction.RemoveListener(showGameover);
        Loser.EndAction.RemoveListener(showGameover);
        if (PublicManager.Instance.matchType == MatchType.Offline)
        {
            DialogBoxUI.Show(Localization.Get("Rematch"), DialogBoxButton.YesNo,
           (stat) =>
           {

               if (stat)
               {
                   PlayersController.Instance.NewGameSarted();
               }
               else
               {
                   OfflineModeExitToMainMenu();
               }
           });
            return;
        }

        // Rematch is disabled only when the price exceeds the coins, e.g. price 100 with 80 coins;
        // with exactly 100 coins it stays enabled.
        if (PublicManager.Instance.matchData.economy.price > PublicManager.Instance.Sources.Coin)
        {
            GameOverPanel.RematchButton.enabled = false;
        }

        GameOverPanel.TogglePanel(true);

    }

    /// <summary>
    /// This enables the animation component only, not its GameObject.
    /// </summary>
    public void ShowOpponentDisconnectPromp()
    {
        DisconnetPromp.enabled = true;
    }

    /// <summary>
    /// Profiles open only in online match types; offline taps do nothing.
    /// </summary>
    public void ShowHomeProfile()
    {
        if (PublicManager.Instance.matchType != MatchType.Offline)
        {
            ProfileInMatch.Show();
        }
    }

    public void ShowAwayProfile()
    {
        if (PublicManager.Instance.matchType != MatchType.Offline)
        {
            var user = PublicManager.Instance.AwayData;
            ProfileInMatch.Show(user);
        }
    }

    /// <summary>
    /// isClient picks which side's message row shows the chat item identified by packId and id.
    /// </summary>
    public void ShowChat(int packId, int id, ChatTypeEnum chatType, bool isClient)
    {
        MessageRow chatMsg = isClient ? ClientChat : OpponetChat;
        Debug.Log("<color=#00FF00> packId:" + packId + "  Id:" + id + "</color>");

        chatMsg.ShowData(chatType, packId, id);
    }

    /// <summary>
    /// Only offline play exits when the winner animation ends; online results go through
    /// showGameover.
    /// </summary>
    public void EndOfWinnerAnimation()
    {
        if (PublicManager.Instance.matchType == MatchType.Offline)
        {
            OfflineModeExitToMainMenu();
        }
    }

    /// <summary>
    /// Confirming the exit while still in a Photon room goes through NetworkManager.LeaveRoom.
    /// Outside a room it exits at once and passes true as the finished flag.
    /// </summary>
    public void ExitQuestion()
    {
        DialogBoxUI.Show(Localization.Get("ExitMatch"), DialogBoxButton.YesNo,
           (status) =>
           {
               if (status)
               {
                   if (PublicManager.Instance.matchType != MatchType.Offline)
                   {
                       if (PhotonNetwork.inRoom)
                       {
                           OnLeaveOnlineMatchRequest();
                       }
                       else
                       {
                           PlayersController.Instance.gameHUD.OnlineModeExitToMainMenu(true);
                       }
                   }
                   else
                   {
                       OfflineModeExitToMainMenu();
                   }
               }
           });
    }

    /// <summary>
    /// The loading panel stays up until the player-data request answers. Success reloads the
    /// "Merged" scene, and failure switches to offline mode instead. The single flag is passed as
    /// the first three arguments of GetPlayerDataAfterMatch.
    /// </summary>
    public void OnlineModeExitToMainMenu(bool isInvaliFinished = false)
    {
        LoaingPanel.Instance.ShowLoading();
        AudioManager.instance.isExitToMenu = true;
        NetworkManager.Instance.PlayerTurn = false;
        PublicManager.Instance.isBot = false;
        NetworkManager.Instance.ResetCallBacks(true);
        PhotonNetwork.LeaveRoom();
        PublicManager.Instance.GetPlayerDataAfterMatch(isInvaliFinished, isInvaliFinished, isInvaliFinished, false, status =>
        {
            LoaingPanel.Instance.HideLoading();
            if (status)
                UnityEngine.SceneManagement.SceneManager.LoadScene("Merged");
            else
                PublicManager.Instance.InitOfflineMode();
        });

    }

    /// <summary>
    /// Offline exit needs no room cleanup; it starts the Photon connection before reloading the
    /// "Merged" scene.
    /// </summary>
    public void OfflineModeExitToMainMenu()
    {
        
        AudioManager.instance.isExitToMenu = true;
        PublicManager.Instance.PhotonConnectionController.Connect();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Merged");
    }

    public void OnLeaveOnlineMatchRequest()
    {
        NetworkManager.Instance.LeaveRoom();
    }
    public void ShowDisconnectPrompt()
    {
        ShowPrompt(PublicManager.Instance.AwayData.NickName + " Disconnect ");
    }

    /// <summary>
    /// Plays the prompt's alpha and position tweens forward, then reverses them one second later.
    /// The reverse is called through Invoke by method name, so renaming HidePrompt silently stops
    /// the hide. Each call queues its own delayed hide.
    /// </summary>
    public void ShowPrompt(string text)
    {
        prompt.GetComponentInChildren<UILabel>().text = text;
        prompt.GetComponent<TweenAlpha>().Play(true);
        prompt.GetComponent<TweenPosition>().Play(true);
        Invoke("HidePrompt", 1f);
    }

    public void HidePrompt()
    {
        prompt.GetComponent<TweenAlpha>().Play(false);
        prompt.GetComponent<TweenPosition>().Play(false);
    }

    /// <summary>
    /// The Escape key, which Unity also raises for the Android back button, opens the exit dialog
    /// except during the tutorial.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !PublicManager.Instance.IsTutorial)
        {
            ExitQuestion();
        }
    }

}
