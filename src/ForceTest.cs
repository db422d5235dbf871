/*
 * Handles aiming and shooting for one puck. TouchStart selects the puck when the turn and team
 * allow it and starts the arrow. touchDown grows arrowScale by how far the finger moves away from
 * the puck and turns alpha by the angle the finger sweeps around it, and non-Men matches also send
 * these values over the network. TouchUp cancels a short drag or calls OnShoot. The Selected
 * property keeps PlayersController's shared selection state in step, and the stop and move events
 * toggle the can-select marker.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using System;

public class ForceTest : MonoBehaviour
{
    public Player ball;
    public GameObject CanSelectObj;
    public int aimLevel;
    public bool RotationIsSet;
    public float ForceRotation;
    public float arrowScale;
    public float alpha;
    private bool selected;
    private int fingers;

    /// <summary>
    /// Setting this to true makes this puck the selectedPuck. Setting it to false hides the arrow,
    /// clears RotationIsSet and shows the can-select marker again, but selectedPuck is not cleared.
    /// </summary>
    public bool Selected
    {
        get
        {
            return selected;
        }
        set
        {
            selected = value;
            PlayersController.Instance.playerSelected = value;
            if (value == false)
            {
                DeselectPlayer();
            }
            else
            {
                PlayersController.Instance.selectedPuck = this;
            }
        }
    }
    void OnEnable()
    {
        // Handlers are added on every enable and removed again in OnDisable.
        PlayersController.Instance.OnStoppedEvent += EnableSelecable;
        PlayersController.Instance.OnMoveEvent += DisableSelectable;
        // Setting this to false here runs DeselectPlayer, so re-enabling resets both the shared
        // state and the aim values.
        Selected = false;
        ForceRotation = 0;
        arrowScale = 0;
    }

    void OnDisable()
    {
        // With no PlayersController instance there is nothing to unsubscribe from.
        if (PlayersController.Instance == null) return;
        PlayersController.Instance.OnStoppedEvent -= EnableSelecable;
        PlayersController.Instance.OnMoveEvent -= DisableSelectable;
    }

    public void EnableSelecable()
    {
        // The marker is shown only while pucks are in position, ShowCanSelect is true and the UI
        // is active; otherwise it is hidden.
        if (PlayersController.Instance.InPos && PlayersController.Instance.ShowCanSelect && PlayersController.Instance.uiActiveated)
        {
            if (PublicManager.Instance.matchType == MatchType.Men)
            {
                // In Men mode, team 1 is selectable when isMyTurn is true and team 0 when it is
                // false.
                CanSelectObj.SetActive(ball.TeamId == (PlayersController.Instance.isMyTurn ? 1 : 0));
            }
            else
            {
                if (PublicManager.Instance.isBot)
                {
                    CanSelectObj.SetActive(
                        // My Turn And Team Id is Mine
                        (PlayersController.Instance.PlayerTurn && ball.TeamId == (int)PublicManager.Instance.MySide)
                        // Not My Turn And Team Id is not Mine And Opponent is Bot
                        || ((!PlayersController.Instance.PlayerTurn) && (ball.TeamId == 1 - (int)PublicManager.Instance.MySide && PublicManager.Instance.isBot))
                        );
                }
                else
                {
                    CanSelectObj.SetActive(
                        // My Turn And Team Id is Mine
                        (PlayersController.Instance.PlayerTurn && ball.TeamId == (int)PublicManager.Instance.MySide)
                        // Not My Turn And Team Id is not Mine
                        || ((!PlayersController.Instance.PlayerTurn) && ball.TeamId == 1 - (int)PublicManager.Instance.MySide)
                        );
                }
            }
        }
        else DisableSelectable();
    }

    public void DisableSelectable()
    {
        CanSelectObj.SetActive(false);
    }

    public void TouchStart(Gesture ges)
    {
        // New touches are ignored while any puck is selected or after the game has finished.
        if (PlayersController.Instance.playerSelected || NetworkManager.Instance.GameFinished) return;
        // Non-bot matches always pass this check. Bot matches pass only in Men mode when isMyTurn
        // is false, or in other modes when PlayerTurn is true. TouchUp and touchDown use the same
        // check.
        if (!PublicManager.Instance.isBot || (PublicManager.Instance.isBot && ((PublicManager.Instance.matchType == MatchType.Men && !PlayersController.Instance.isMyTurn) || (PublicManager.Instance.matchType != MatchType.Men && PlayersController.Instance.PlayerTurn))))
        {
            // The tutorial skips the turn and team checks.
            if (!PublicManager.Instance.IsTutorial)
            {
                if (PublicManager.Instance.matchType == MatchType.Men)
                {
                    if (ball.TeamId != (PlayersController.Instance.isMyTurn ? 1 : 0))
                        return;
                }

                // Online
                else
                {
                    // The turn flag is !isMyTurn for vsBot and NetworkManager.PlayerTurn
                    // otherwise, and the puck's team must also equal MySide.
                    if (!(PublicManager.Instance.matchType == MatchType.vsBot ? !PlayersController.Instance.isMyTurn : NetworkManager.Instance.PlayerTurn) || (int)PublicManager.Instance.MySide != ball.TeamId)
                        return;
                }
            }

            // arrowScale is reset on every start, so a release without a drag counts as a cancel.
            arrowScale = 0;
            if (PlayersController.Instance.InPos || PublicManager.Instance.IsTutorial)
            {
                // Aiming can start only when all pucks have stopped, nothing is selected and the
                // game state is Idle.
                if (PlayersController.Instance.PlayersStopped && !PlayersController.Instance.playerSelected && PlayersController.Instance.gameState == PlayersController.GameState.Idle)
                {
                    PlayersController.Instance.ArrowController.OnDragStart(transform.position, aimLevel);
                    Selected = true;
                }
            }
        }
    }

    private void DeselectPlayer()
    {
        PlayersController.Instance.ShowCanSelect = true;

        PlayersController.Instance.ArrowController.gameObject.SetActive(false);
        RotationIsSet = false;
    }

    public void TouchUp(Gesture ges)
    {
        if (NetworkManager.Instance.GameFinished) return;
        if (!PublicManager.Instance.isBot || (PublicManager.Instance.isBot && ((PublicManager.Instance.matchType == MatchType.Men && !PlayersController.Instance.isMyTurn) || (PublicManager.Instance.matchType != MatchType.Men && PlayersController.Instance.PlayerTurn))))
        {
            if (Selected)
            {
                // fingers holds the touch count from the latest drag and is lowered by one on each
                // release.
                fingers--;
                if (PublicManager.Instance.matchType != MatchType.Men)
                {
                    try
                    {
                        // The release is sent with the flag false, angle 0 and scale -1; the puck
                        // index is Number - 1. Any exception is swallowed, so local handling
                        // continues.
                        NetworkManager.Instance.MyTurnManager.SendPlayerMoves(false, 0, this.ball.Number - 1, -1);
                    }
                    catch (Exception)
                    {
                    }
                }

                // A drag shorter than scale 1 cancels the shot. In the tutorial the positions are
                // rearranged, using the two-finger branch when the current animation has exactly 2
                // sprite renderers.
                if (arrowScale < 1f)
                {
                    Selected = false; if (PublicManager.Instance.IsTutorial)
                    {
                        if (ActionManager.currentActionState.animationHandlerScript.spriteRenderer.Count != 2)
                        {
                            TutorialController.instance.ReArrangePosition(true);
                        }
                        else
                        {
                            TwoFingerAnimationHandler.instance.fadeAllObject();
                            TutorialController.instance.ReArrangePosition(true, true);
                        }
                    }
                }
                else if (fingers == 0 || fingers == Input.touchCount)
                {
                    Selected = false;
                    PlayersController.Instance.OnShoot();
                }
            }
        }
    }

    public void touchDown(Gesture ges)
    {
        if (NetworkManager.Instance.GameFinished) return;
        if (!PublicManager.Instance.isBot || (PublicManager.Instance.isBot && ((PublicManager.Instance.matchType == MatchType.Men && !PlayersController.Instance.isMyTurn) || (PublicManager.Instance.matchType != MatchType.Men && PlayersController.Instance.PlayerTurn))))
        {
            if (!Selected) return;
            fingers = Input.touchCount;
            // The puck is placed in screen space; oldPosition and CurrentPosition are the vectors
            // from the finger to the puck before and after this frame's delta.
            Vector2 playerPos = Camera.main.WorldToScreenPoint(transform.position);

            Vector2 oldPosition = playerPos - (ges.position - ges.deltaPosition);
            Vector2 CurrentPosition = playerPos - ges.position;

            // The scale grows by the change in the finger's distance from the puck: for example,
            // 100 before and 130 now adds 30. The result is then clamped to the range 0 to
            // arrowMaxScale.
            arrowScale = arrowScale + Vector2.Distance(playerPos, ges.position) - Vector2.Distance(playerPos, ges.position - ges.deltaPosition);
            arrowScale = Mathf.Clamp(arrowScale, 0, PlayersController.Instance.ArrowController.arrowMaxScale);

            // This is the change in direction of the finger-to-puck vector this frame, in degrees.
            var angle = (Mathf.Atan2(CurrentPosition.y, CurrentPosition.x) - Mathf.Atan2(oldPosition.y, oldPosition.x)) * Mathf.Rad2Deg;

            if (!RotationIsSet)
            {
                Vector2 deltaToNowPos = ges.position - ges.startPosition;
                if (deltaToNowPos != Vector2.zero)
                {
                    PlayersController.Instance.ArrowController.gameObject.SetActive(true);
                    // The first non-zero drag sets an absolute direction from the puck toward the
                    // finger. For example, a finger straight above the puck gives atan2 of -90, so
                    // alpha is 90.
                    alpha = 180 + Mathf.Atan2(CurrentPosition.y, CurrentPosition.x) * Mathf.Rad2Deg;

                    RotationIsSet = true;
                }
            }
            else
            {
                alpha += angle;
            }

            // The arrow appears only above scale 1, and the can-select marker is hidden while it
            // shows.
            if (arrowScale > 1f)
            {
                PlayersController.Instance.ShowCanSelect = false;
                PlayersController.Instance.ArrowController.gameObject.SetActive(true);
                PlayersController.Instance.ArrowController.OnDraged(alpha, arrowScale);

            }
            else
            {
                PlayersController.Instance.ShowCanSelect = true;
                PlayersController.Instance.ArrowController.gameObject.SetActive(false);
            }

            if (PublicManager.Instance.matchType != MatchType.Men)
            {
                try
                {
                    // SendMovedData is cleared after each send, so another move is sent only after
                    // the flag is set to true again.
                    if (NetworkManager.Instance.SendMovedData)
                    {
                        NetworkManager.Instance.MyTurnManager.SendPlayerMoves(true, alpha, this.ball.Number - 1, arrowScale);
                        NetworkManager.Instance.SendMovedData = false;
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
