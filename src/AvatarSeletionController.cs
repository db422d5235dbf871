/*
 * Builds the avatar picker. AvatarList.Initialize fills a shared list of avatar names, choosing
 * the list by market type. Start reads that list, so Initialize must run before it, and creates
 * one row per name under Grid. Each row gets this controller and its list index as ID. Select
 * stores the chosen index in the player parameters, sending it to the server for online users,
 * then updates the profile and closes the panel through Activator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using SimpleJSON;
using UIExtensions;

/// <summary>
/// Avatar names shared by the avatar picker; they resolve to flag sprites for TorvevanMarket and to
/// atlas sprite names otherwise.
/// </summary>
public static class AvatarList
{
    /// <summary>
    /// Stays null until Initialize runs. Start indexes it directly.
    /// </summary>
    public static List<string> AvatarName;

    public static void Initialize()
    {
        // The TorvevanMarket list has 26 entries. Index 0 and indices 21–25 are "Avatar_Player_0",
        // and indices 1–20 are team names. Only indices 0–20 are drawn, because Start caps the
        // count at 21.
        if (Market.mymarket is TorvevanMarket)
        {
            AvatarName = new List<string>()
             {
                 "Avatar_Player_0",
                 "RealMadrid_Home",
                 "Sevilla_Home",
                 "Valencia_Home",
                 "Villarreal_Home",
                 "RealBetis_Home",
                 "RealSociedad_Home",
                 "Deportivo_Home",
                 "Espanyol_Home",
                 "Celtavigo_Home",
                 "Girona_Home",
                 "Leganes_Home",
                 "Getafe_Home",
                 "Levante_Home",
                 "Eibar_Home",
                 "Bilbao_Home",
                 "Malaga_Home",
                 "Laspalmas_Home",
                 "Alaves_Home",
                 "AtleticoMadrid_Home",
                 "Barcelona_Home",
                  "Avatar_Player_0",
                   "Avatar_Player_0",
                   "Avatar_Player_0",
                   "Avatar_Player_0",
                   "Avatar_Player_0"

             };
        }
        else
        {
            // There are 26 names, Avatar_Player_0 through Avatar_Player_25. Each entry's index
            // equals its numeric suffix, so the ID stored by Select matches the sprite suffix.
            AvatarName = new List<string>(){
                "Avatar_Player_0","Avatar_Player_1","Avatar_Player_2" ,"Avatar_Player_3"
               ,"Avatar_Player_4" ,"Avatar_Player_5","Avatar_Player_6" ,"Avatar_Player_7"
              ,"Avatar_Player_8","Avatar_Player_9","Avatar_Player_10" ,"Avatar_Player_11"
               ,"Avatar_Player_12","Avatar_Player_13","Avatar_Player_14" ,"Avatar_Player_15"
               ,"Avatar_Player_16","Avatar_Player_17","Avatar_Player_18" ,"Avatar_Player_19"
              ,"Avatar_Player_20","Avatar_Player_21","Avatar_Player_22" ,"Avatar_Player_23"
              ,"Avatar_Player_24","Avatar_Player_25"
               };
        }
       
    }
}

public class AvatarSeletionController : MonoBehaviour
{

    public GameObject TorvevanItemRow;
    public GameObject ItemRow;
    public Grid Grid;
    public ProfileController profileController;
    public UIPlayTween Activator;
    // Use this for initialization
    void Start()
    {
        // A fixed count of 21 in the TorvevanMarket branch keeps the trailing placeholder entries
        // off screen.
        int listCount = Market.mymarket is TorvevanMarket ? 21 : AvatarList.AvatarName.Count;
        for (int i = 0; i < listCount; i++)
        {
            GameObject go = null;
            if (Market.mymarket is TorvevanMarket)
            {
                go = Instantiate(TorvevanItemRow);
                // Flags are loaded from the Resources "Flags/" folder by avatar name, and the
                // widget depth is set to 3.
                go.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Flags/" + AvatarList.AvatarName[i]);
                go.GetComponent<UIWidget>().depth = 3;
            }
            else
            {
                go = Instantiate(ItemRow);
                go.GetComponent<UISprite>().spriteName = AvatarList.AvatarName[i];
            }
            go.transform.parent = Grid.transform;

            go.GetComponent<AvatarRow>().controller = this;

            // Each row gets a distinct starting x: row 0 at -150, row 20 at -130.
            go.transform.localPosition = new Vector3(i - 150, 0, 0);
            go.GetComponent<AvatarRow>().ID = i;
        }
        Grid.Reposition();
        Grid.Repo();
        // Runs repo once more 0.1 s later. Invoke finds the method by its string name, so renaming
        // repo breaks this call without any compile error.
        Invoke("repo", 0.1f);
    }

    private void repo()
    {
        Grid.Reposition();
    }

    public void Select(int id)
    {

        // Online, the local value is set first and the profile avatar changes only in the update
        // callback. Offline, both happen at once.
        if(PublicManager.Instance.IsOnlineUser)
        {
            PublicManager.Instance.Parameters2.AvatarId.LocalValue = id;
            PublicManager.Instance.UpdateParameter(PublicManager.Instance.Parameters2.AvatarId.SetUpdateValue(id), () =>
             {
                 profileController.SetAvatar(id);
             });
        }
        else
        {
            profileController.SetAvatar(id);
            PublicManager.Instance.Parameters2.AvatarId.LocalValue = id;
        }
        // The panel closes right away in both branches, without waiting for the server update.
        Activator.Play(false);
    }

}
