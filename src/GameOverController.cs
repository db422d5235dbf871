/*
 * Drives the post-match result panel in a Photon game. OnEnable fills in both players' names,
 * levels and avatars, resets the rematch state, plays an announcer sound and starts AnimateBank.
 * AnimateBank counts the match pot out into the home, away and gift labels and then reveals the
 * back button. Rematch handling is a small state machine in ReMatchstate. ServerClosedRoom fetches
 * player data again after the room closes, then either re-shows this panel with the server's
 * result or shows a dialog that returns to the Merged scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System;

public class GameOverController : Photon.PunBehaviour
{
    public UI2DSprite TorvevanHomeAvatar;
    public UISprite HomeAvatar;
    public UILabel HomeID;
    public UILabel HomeLevel;
    public UILabel HomeEntery;

    public UI2DSprite TorvevanAwayAvatar;
    public UISprite AwayAvatar;
    public UILabel AwayID;
    public UILabel AwayLevel;
    public UILabel AwayEntery;


    public GameObject HomeWinnerBadge;
    public GameObject AwayWinnerBadge;

    public UISprite BankSprite;
    public UILabel GiftLable;

    public GameObject BackButton;

    public GameObject RematchPanel;
    public UILabel RematchLable;
    public UILabel RematchMessage;
    public UIButton RematchButton;

    /// <summary>
    /// Reset to Idle on every OnEnable, and read only by RematchButtonClick to choose what a click
    /// does.
    /// </summary>
    RematchState ReMatchstate;

    private enum RematchState
    {
        Idle,
        Sent,
        Recived,
        Unaviable
    }


    public GameObject RematchContainer;

    public ExtraRow ExtraRow;

    /// <summary>
    /// Runs each time the panel is activated, including through ServerClosedRoom and
    /// TogglePanel(true), so every label is rewritten here instead of keeping the previous match's
    /// values.
    /// </summary>
    void OnEnable()
    {
        RematchMessage.text = Localization.Get("RematchMsg");
        // Only a nonzero NewLevel starts the level-up display, which runs as its own coroutine
        // alongside AnimateBank.
        if (PublicManager.Instance.  NewLevel != 0)
        {
            StartCoroutine(ExtraRow.ShowLevelUp(PublicManager.Instance.NewLevel, PublicManager.Instance.  AwayData.Level));
        }
        HomeWinnerBadge.SetActive(false);
        AwayWinnerBadge.SetActive(false);
        GiftLable.text = string.Empty;
        HomeID.text =PublicManager.Instance. ProfileData.Nickname;
        HomeLevel.text =  PublicManager.Instance.Parameters2.Level.LocalValue.ToString();
        HomeEntery.text = AwayEntery.text = "0";
        AwayID.text = PublicManager.Instance.AwayData.NickName;
        AwayLevel.text = PublicManager.Instance.AwayData.Level.ToString();
        // The TorvevanMarket branch shows avatars as 2D sprites loaded from Resources under
        // Flags/, while other markets set a sprite name on the atlas-based UISprite. Each branch
        // hides the other pair of widgets, so only one avatar style is visible.
        if (Market.mymarket is TorvevanMarket)
        {
            HomeAvatar.gameObject.SetActive(false);
            TorvevanHomeAvatar.gameObject.SetActive(true);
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



        // Hidden until AnimateBank finishes, so the player cannot leave in the middle of the
        // count.
        BackButton.SetActive(false);
        StartCoroutine(AnimateBank());
        ReMatchstate = RematchState.Idle;
        // Only a canceled match blocks rematch here. For Player2Win, a Local match plays the
        // winner announcement and any other match type plays the loser one; GameDraw and Idle play
        // nothing.
        switch (PlayersController.Instance.gameState)
        {
            case PlayersController.GameState.Idle:
                break;
            case PlayersController.GameState.Canceled:
                ReMatchstate = RematchState.Unaviable;
                break;
            case PlayersController.GameState.Player1Win:
                AudioManager.instance.OnWinerAnnoencerSound();
                break;
            case PlayersController.GameState.Player2Win:
                if (PublicManager.Instance.matchType == PublicManager.MatchTypes.Local)
                {
                    AudioManager.instance.OnWinerAnnoencerSound();
                }
                else
                {
                    AudioManager.instance.OnLoserAnnoencerSound();
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Shows the loading panel, then decides what to display from Parameters2.LastMatchState once
    /// GetPlayerDataAfterMatch reports back. Values 1, 2 and 3 correspond to Player1Win, Player2Win
    /// and GameDraw.
    /// </summary>
    public void ServerClosedRoom()
    {
        LoaingPanel.Instance.ShowLoading();
        PublicManager.Instance.GetPlayerDataAfterMatch(true, true, true , false, (status) =>
        {
            if (status)
            {
                // While the field is still active, this leaves the room through RematchUnaviable,
                // sets gameState from the server result, reports it through CheckByNetwork and
                // then activates this panel.
                if(SceneActivator.instance.SoccerField.GetActive())
                {
                
                    RematchUnaviable();
                    switch (PublicManager.Instance.Parameters2.LastMatchState.LocalValue)
                    {
                        case 1:
                            PlayersController.Instance.gameState = PlayersController.GameState.Player1Win;

                            UnityEngine.Debug.Log("It's Not Possible!");
                            break;
                        case 2:
                            PlayersController.Instance.gameState = PlayersController.GameState.Player2Win;

                            // Passes PhotonNetwork.player.ID + 1, for example 2 when the local ID
                            // is 1; the draw case passes 0.
                            PlayersController.Instance.CheckByNetwork(PhotonNetwork.player.ID + 1, false);
                            break;
                        case 3:
                            PlayersController.Instance.gameState = PlayersController.GameState.GameDraw;
                            PlayersController.Instance.CheckByNetwork(0, false);
                            break;

                        default:
                            UnityEngine.Debug.Log("Check Server For Error");
                            break;
                    }
                    // If the panel was inactive, this runs OnEnable, which rebuilds the labels and
                    // restarts AnimateBank with the gameState set above. If the panel is already
                    // active, nothing re-runs.
                    gameObject.SetActive(true);
                }
                else
                {
                    // Away from the field, each outcome only shows a localized dialog, and
                    // confirming it loads the Merged scene. Value 0 gets a dialog only on this
                    // path.
                    switch (PublicManager.Instance.Parameters2.LastMatchState.LocalValue)
                    {
                        case 0:
                            DialogBoxUI.Show(Localization.Get("YouAndOppennetDisconnected"), DialogBoxButton.Ok, (bool state) => {
                                SceneManager.LoadScene("Merged");
                            }, false);
                            break;
                        case 1:
                            DialogBoxUI.Show(Localization.Get("Win the match"), DialogBoxButton.Ok, (bool state) => {
                                SceneManager.LoadScene("Merged");
                            }, false);

                            UnityEngine.Debug.Log("It's Not Possible!");
                            break;
                        case 2:
                            DialogBoxUI.Show(Localization.Get("lose"), DialogBoxButton.Ok, (bool state) => {
                                SceneManager.LoadScene("Merged");
                            }, false);
                            break;
                        case 3:
                            DialogBoxUI.Show(Localization.Get("MatchDraw"), DialogBoxButton.Ok, (bool state) => {
                                SceneManager.LoadScene("Merged");
                            }, false);

                            break;

                        default:
                            UnityEngine.Debug.Log("Check Server For Error");
                            break;
                    }
                }

            }
            else
            {
                // A failed fetch switches the game to offline mode and shows no result.
                PublicManager.Instance.InitOfflineMode();
            }

        });
    }

    public void ExitToMainMenu()
    {
        PlayersController.Instance.gameHUD.OnlineModeExitToMainMenu();
    }

    /// <summary>
    /// Sent ignores clicks, so neither a request nor an acceptance goes out twice. Unaviable hides
    /// the button.
    /// </summary>
    public void RematchButtonClick()
    {
        switch (ReMatchstate)
        {
            case RematchState.Idle:
                SendRematchRequest();
                break;
            case RematchState.Sent:
                break;
            case RematchState.Recived:
                AcceptRematch();
                break;
            case RematchState.Unaviable:
                RematchButton.gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    public void FetchCloudData()
    {
        PublicManager.Instance.Sub_GetCloudData();
    }
    public void SendRematchRequest()
    {

        NetworkManager.Instance.MyTurnManager.SendRematchRequest();
        // Called right after sending, without waiting for the opponent's answer.
        PlayersController.Instance.NewGameSarted();
        ReMatchstate = RematchState.Sent;


        RematchLable.text = Localization.Get("Waiting");
    }

    public void AcceptRematch()
    {

        NetworkManager.Instance.MyTurnManager.SendAcceptRematchRequest();
        PlayersController.Instance.NewGameSarted();
        // Leaves RematchLable unchanged but moves to Sent, so further clicks do nothing.
        ReMatchstate = RematchState.Sent;
    }

    /// <summary>
    /// Moves to Recived so the next click accepts. The message names the opponent through
    /// AwayID.text, which OnEnable filled with the away nickname.
    /// </summary>
    public void ReciveRematchRequest()
    {
        ReMatchstate = RematchState.Recived;
        RematchLable.text = Localization.Get("Accept");
        RematchMessage.text = string.Format( Localization.Get("RematchReqMsg"), AwayID.text);
    }

    public void RematchUnaviable()
    {
        ReMatchstate = RematchState.Unaviable;
        RematchLable.text = Localization.Get("Unavailable");
        RematchButton.isEnabled = false;
        // Also leaves the current Photon room, so both ServerClosedRoom and OnJoinedLobby take the
        // player out of the room through this call.
        PhotonNetwork.LeaveRoom();
    }
    /// <summary>
    /// Opens on strongbox icon 5 and waits a second before listing the extra rewards. It then
    /// tweens BankMoney from 0 to counter over two seconds while OnUpdate splits the amount across
    /// the labels, and shows the back button a second after the count ends.
    /// </summary>
    IEnumerator AnimateBank()
    {
        BankSprite.spriteName = "VS_strongbox_icon5";
        yield return new WaitForSeconds(1f);
        // Each extra reward gets a row only when its amount is positive.
        if (PublicManager.Instance.CoachExtra > 0)
        {
            ExtraRow.Show(PublicManager.Instance.CoachExtra, ExtraType.coin,
            Localization.Get("CoachExtra"));
        }
        if (PublicManager.Instance.FameExtra > 0)
        {
            ExtraRow.Show(PublicManager.Instance.FameExtra, ExtraType.coin,
           Localization.Get("FameExtra"));
        }
        if (PublicManager.Instance.GivenMedals > 0)
        {
            ExtraRow.Show(PublicManager.Instance.GivenMedals, ExtraType.medal);
        }
        if (PublicManager.Instance.WinnerEventCoin > 0)
        {
            ExtraRow.Show(PublicManager.Instance.WinnerEventCoin, ExtraType.coin, Localization.Get("ConsecutiveWinsScore"));
        }
        AudioManager.instance.onFundChangePlaySound();
        // The completion instruction is not yielded, so the 30 half-cycles of 0.05 s (about 1.5 s
        // of pulsing) play alongside the count below.
        var tw = BankSprite.transform.DOScale(1.05f, 0.05f).SetLoops(30, LoopType.Yoyo).WaitForCompletion();
        HomeEntery.text = AwayEntery.text = "0";
        int counter = 0;
        int BankMoney = 0;
        // counter is the pot to count out. It is price + MatchGivenCoin for Player1Win, 2 × price
        // for Player2Win and GameDraw, price for Canceled, and 0 for Idle or any unlisted state.
        // For example, price 1000 and MatchGivenCoin 200 give 1200 on a home win.
        switch (PlayersController.Instance.gameState)
        {
            case PlayersController.GameState.Idle:
                break;
            case PlayersController.GameState.Player1Win:
                HomeWinnerBadge.SetActive(true);
                HomeEntery.enabled = true;
                counter = PublicManager.Instance.matchData.economy.price + PublicManager.Instance.MatchGivenCoin;
                break;
            case PlayersController.GameState.Player2Win:
                AwayWinnerBadge.SetActive(true);
                AwayEntery.enabled = true;
                counter = 2 * PublicManager.Instance.matchData.economy.price;
                break;
            case PlayersController.GameState.Canceled:
                counter = PublicManager.Instance.matchData.economy.price;
                break;
            case PlayersController.GameState.GameDraw:
                counter = 2 * PublicManager.Instance.matchData.economy.price;
                break;
        }
        // DOTween drives the int BankMoney through the getter and setter pair. OnUpdate runs on
        // every tween step and checks gameState each time.
        var tw2 = DOTween.To(() => BankMoney,
                  (x) => BankMoney = x,
                  counter, 2).OnUpdate(() =>
                  {
                      if (PlayersController.Instance.gameState == PlayersController.GameState.Canceled)
                      {
                          AwayEntery.text = "0";
                          HomeEntery.text = BankMoney.ToString();
                      }
                      else if (PlayersController.Instance.gameState == PlayersController.GameState.Idle)
                      {
                          // counter is 0 for Idle, so both labels stay at 0.
                          AwayEntery.text=HomeEntery.text = (BankMoney / 2).ToString();
                      }
                      else if (PlayersController.Instance.gameState == PlayersController.GameState.GameDraw)
                      {
                          // In a draw, the home label stops at price + MatchGivenCoin and the away
                          // label at 70% of price, truncated. The gift label shows what is left of
                          // counter until twice the away share is out. For example, with price
                          // 1000 and MatchGivenCoin 0, counter is 2000, home caps at 1000, away
                          // caps at 700, and the gift label falls from 2000 to 600 once BankMoney
                          // reaches 1400.
                          if (BankMoney < PublicManager.Instance.matchData.economy.price + PublicManager.Instance.MatchGivenCoin)
                          {
                              HomeEntery.text = BankMoney.ToString();
                          }
                          else
                          {
                              HomeEntery.text = (PublicManager.Instance.matchData.economy.price + PublicManager.Instance.MatchGivenCoin) . ToString();
                          }
                        
                          if (BankMoney < (int)(PublicManager.Instance.matchData.economy.price * 7f / 10f))
                          {
                              AwayEntery.text = BankMoney.ToString();
                          }
                          else
                          {
                              AwayEntery.text = ((int)(PublicManager.Instance.matchData.economy.price * 7f / 10f)).ToString();
                          }

                          if (BankMoney < 2 * (int)(PublicManager.Instance.matchData.economy.price * 7f / 10f))
                          {
                              GiftLable.text = (counter - BankMoney).ToString();
                          }
                          else
                          {
                              GiftLable.text = (counter - 2 * (int)(PublicManager.Instance.matchData.economy.price * 7f / 10f)).ToString();
                          }

                      }
                      else if (PlayersController.Instance.gameState == PlayersController.GameState.Player1Win)
                      {
                          // On a home win, the home label counts up to counter while the gift
                          // label drains to 0.
                          HomeEntery.text = BankMoney.ToString();
                          GiftLable.text = (counter - BankMoney).ToString();
                      }
                      else if (PlayersController.Instance.gameState == PlayersController.GameState.Player2Win)
                      {
                          // On an away win, the home label stays at FameExtra + CoachExtra for the
                          // whole tween while the away label takes the full pot.
                          HomeEntery.text = (PublicManager.Instance.FameExtra + PublicManager.Instance.CoachExtra).ToString();
                          AwayEntery.text = BankMoney.ToString();
                          GiftLable.text = (counter - BankMoney).ToString();
                      }
                      // Integer division maps progress onto icons 5 down to 1. With counter 2000,
                      // BankMoney 0 gives 5, 1000 gives 5 - 2 = 3, and 2000 gives 1. When counter
                      // is 0, the division is skipped and icon 1 is shown.
                      BankSprite.spriteName = "VS_strongbox_icon" + (counter == 0 ? 1 : 5 - (4 * BankMoney) / counter);
                  });

        yield return tw2.WaitForCompletion();
        AudioManager.instance.onFundChangeStopSound();
        // Sets icon 1 whatever the final update showed.
        BankSprite.spriteName = "VS_strongbox_icon" + 1;

        yield return new WaitForSeconds(1f);

        BackButton.SetActive(true);
    }

    public void OnDisable()
    {
        HomeWinnerBadge.SetActive(false);
        AwayWinnerBadge.SetActive(false);
    }

    public void LeaveRoomTest()
    {
        PhotonNetwork.LeaveRoom();
    }

    /// <summary>
    /// Photon lobby callback. While this panel is showing, a false IsJoined marks rematch as
    /// unavailable.
    /// </summary>
    public override void OnJoinedLobby()
    {
        if (!NetworkManager.Instance.IsJoined && gameObject.activeSelf)
        {

            RematchUnaviable();
        }
    }

    public void TogglePanel(bool _enable)
    {

        gameObject.SetActive(_enable);
    }
}
