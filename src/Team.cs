/*
 * Moves a team's pucks into their formation spots and copies the team's stats onto each puck.
 * GoInPos places pucks at once, ReformTeam slides them there over several frames, and ShowPosition
 * places them at a given formation. The formation id depends on the match type and on which side
 * the local player holds. The away side mirrors every spot along z. InPos is the shared flag that
 * tells when the pucks are in place. Outside tutorials, both placement paths set
 * PlayersController.Reformation, and they fire FormationManager.OnReformFinished when it is set.
 */
using System.Collections;
using System;
using UnityEngine;
using RTLTMPro;

public class Team : MonoBehaviour
{
    /// <summary>
    /// team i.e home or away
    /// </summary>
    public Side TeamSide = Side.MyTeam;
    /// <summary>
    /// pucks of target team 
    /// </summary>
    public Transform[] players;
    /// <summary>
    /// is Team In its formation positions
    /// </summary>
    public bool InPos = false;
    /// <summary>
    /// data of team caracteristics
    /// </summary>
    public TeamData Data;
    /// <summary>
    /// level of team aim
    /// </summary>
    public int aimLevel;
    /// <summary>
    /// level of team force
    /// </summary>
    public int forceLevel;
    /// <summary>
    /// level of team time
    /// </summary>
    public int timeLevel;
    /// <summary>
    /// speed movement of pucks in in reformtion
    /// </summary>
    private float reformSpeed = 3;
    /// <summary>
    /// fill team data with players caracteristics and check for reformation 
    /// </summary>
    public void SetTeamPucksData()
    {
        // Marks the team as in position without moving any puck; the loop below only copies stats.
        InPos = true;
        for (int i = 0; i < players.Length; i++)
        {

            // Each entry in players must carry both a ForceTest and a Player component, or the
            // lines below throw.
            ForceTest pu = players[i].GetComponent<ForceTest>();
            Player p = players[i].GetComponent<Player>();
            // Data.force is filled by TeamManager from its force table, so force level 3 gives
            // each puck a mass of 1.165.
            p.Mass = Data.force;
            pu.aimLevel = aimLevel;
            p.aimLevel = aimLevel;
        }
    }

    /// <summary>
    ///  set team pucks in there formation positions
    /// </summary>
    public void GoInPos()
    {

        InPos = false;
        // In a tutorial no puck is moved and InPos stays false; only the reformation flag is
        // raised.
        if (PublicManager.Instance.IsTutorial)
        {
            PlayersController.Instance.Reformation = true;
        }
        else
        {
            if (TeamSide == Side.MyTeam)
            {
                int id = 0;
                // In a non-random match the home team uses the local player's saved formation when
                // the local player is home, and the opponent's formation otherwise. In a random
                // match it always uses the local formation.
                if (PublicManager.Instance.matchType != MatchType.Random)
                {
                    id = PublicManager.Instance.MySide == Side.MyTeam
                        ? PublicManager.Instance.Parameters2.SelectedFormation.LocalValue
                        : PublicManager.Instance.AwayData.SelectedFormationId;
                }
                else
                {
                    id = PublicManager.Instance.Parameters2.SelectedFormation.LocalValue;
                }

                for (int i = 0; i < players.Length; i++)
                {
                    players[i].GetComponent<Player>().Speed = Vector3.zero;
                    players[i].GetComponent<Player>().aspeed = 0;
                    // Puck i goes to spot i of the formation, so the formation needs at least
                    // players.Length spots. Speeds are zeroed first so the puck stays where it is
                    // placed.
                    players[i].position = FormationsList.GetFormation(id).position[i].GetPosition();
                }
            }
            else
            {
                int id;
                if (PublicManager.Instance.matchType != MatchType.Random)
                {
                    // This is the mirror of the home-side choice: the local formation applies here
                    // only when the local player holds the away side.
                    id = PublicManager.Instance.MySide == Side.AwayTeam
                        ? PublicManager.Instance.Parameters2.SelectedFormation.LocalValue
                        : PublicManager.Instance.AwayData.SelectedFormationId;
                }
                else
                {
                    id = PublicManager.Instance.Parameters2.SelectedFormation.LocalValue;
                }

                for (int i = 0; i < players.Length; i++)
                {
                    Vector3 pos = FormationsList.GetFormation(id).position[i].GetPosition();
                    // Flips the spot to the other half of the field, so a spot at z = 2 becomes z
                    // = -2.
                    pos.z *= -1;
                    players[i].GetComponent<Player>().Speed = Vector3.zero;
                    players[i].GetComponent<Player>().aspeed = 0;
                    players[i].position = pos;
                }
            }
            InPos = true;
        }
        // Raised on both the tutorial and the normal path; listeners run only if one is attached.
        PlayersController.Instance.Reformation = true;
        if (FormationManager.Instance.OnReformFinished != null)
        {
            FormationManager.Instance.OnReformFinished.Invoke();
        }
    }
    /// <summary>
    /// show team formation
    /// </summary>
    /// <param name="form">formation structure</param>
    public void ShowPosition(Formation form)
    {
        for (int i = 0; i < players.Length; i++)
        {

            // No z mirroring happens here, so the caller must pass spots already on the correct
            // half.
            Vector3 pos = form.position[i].GetPosition();
            players[i].GetComponent<Player>().Speed = Vector3.zero;
            players[i].GetComponent<Player>().aspeed = 0;
            players[i].position = pos;
        }
    }


    /// <summary>
    /// set team pucks in there formation position
    /// </summary>
    /// <returns>unti reformation finishes</returns>
    public IEnumerator ReformTeam()
    {
        bool b = true;
        InPos = false;
        if (PublicManager.Instance.IsTutorial)
        {
            PlayersController.Instance.Reformation = true;
        }
        else
        {
            // Waits one frame before the first step of the move.
            yield return null;
            // Repeats once per frame until no puck is still more than 0.01 units from its target.
            while (!InPos)
            {
                // Starts each pass assuming every puck is in place; any puck still moving clears
                // the flag again.
                InPos = true;
                for (int i = 0; i < players.Length; i++)
                {
                    players[i].GetComponent<Player>().Speed = Vector3.zero;
                    players[i].GetComponent<Player>().aspeed = 0;
                    if (TeamSide == Side.MyTeam)
                    {
                        int id = 0;
                        if (PublicManager.Instance.matchType != MatchType.Random)
                        {
                            // Unlike GoInPos, this reads the formation ids from NetworkManager,
                            // not from PublicManager.
                            id = PublicManager.Instance.MySide == Side.MyTeam
                                ? NetworkManager.Instance.playerFromation
                                : NetworkManager.Instance.opponentFormation;
                        }
                        else
                        {
                            id = PublicManager.Instance.Parameters2.SelectedFormation.LocalValue;
                        }

                        if (Vector3.Distance(players[i].position,
                                FormationsList.GetFormation(id).position[i].GetPosition()) > 0.01f)
                        {
                            InPos = false;
                            // Each frame moves the puck by at most reformSpeed * deltaTime, for
                            // example 3 * 0.02 = 0.06 units at 50 fps.
                            players[i].position = Vector3.MoveTowards(players[i].position,
                                FormationsList.GetFormation(id).position[i].GetPosition(),
                                reformSpeed * Time.deltaTime);
                        }
                        else
                        {
                            // b is true, so this leaves InPos as it is. The puck is then snapped
                            // exactly onto its spot to remove the small leftover gap.
                            InPos &= b;
                            players[i].position = FormationsList.GetFormation(id).position[i].GetPosition();
                        }
                    }
                    else
                    {
                        int id;
                        if (PublicManager.Instance.matchType != MatchType.Random)
                        {
                            id = PublicManager.Instance.MySide == Side.AwayTeam
                                ? NetworkManager.Instance.playerFromation
                                : NetworkManager.Instance.opponentFormation;
                        }
                        else
                        {
                            id = PublicManager.Instance.Parameters2.SelectedFormation.LocalValue;
                        }

                        Vector3 pos = FormationsList.GetFormation(id).position[i].GetPosition();
                        // Mirrors the spot along z onto the away half, as GoInPos does.
                        pos.z *= -1;
                        if (Vector3.Distance(players[i].position, pos) > 0.01f)
                        {
                            InPos = false;
                            players[i].position = Vector3.MoveTowards(players[i].position, pos, reformSpeed * Time.deltaTime);
                        }
                        else
                        {
                            InPos &= b;
                            players[i].position = pos;
                        }
                    }
                }
                // Yields after each full pass, so every puck moves once per frame.
                yield return null;
            }

            PlayersController.Instance.Reformation = true;
        }
        // Fires on the tutorial path too, right away and without any movement.
        if (FormationManager.Instance.OnReformFinished != null)
        {
            FormationManager.Instance.OnReformFinished.Invoke();
        }
    }
}
