/*
 * Holds player resource totals and the player's team and formation selections; each resource
 * setter pushes the change to the main menu HUD when an instance exists.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// As a struct, copies keep separate values, yet setting a property on any copy still notifies the
/// HUD.
/// </summary>
public struct SourcesStruct
{
    long skillPoint;
    public long SkillPoint
    {
        set
        {
            // The old value goes into a static shared with the Coin setter, so whichever setter
            // ran last decides it.
            MainMenuHUDContoroller.lastValueBeforePurchase = this.skillPoint;
            this.skillPoint = value;
            if (MainMenuHUDContoroller.instance != null)
            {
                MainMenuHUDContoroller.instance.OnMedalValueChange(false, false);
            }
        }
        get
        {
            return this.skillPoint;
        }
    }

    long coin;
    public long Coin
    {
        set
        {
            MainMenuHUDContoroller.lastValueBeforePurchase = this.coin;
            this.coin = value;
            if (MainMenuHUDContoroller.instance != null)
            {
                MainMenuHUDContoroller.instance.OnMoneyValueChange(false, false);
            }
        }
        get
        {
            return this.coin;
        }
    }

    long videoAds;
    public long VideoAds
    {
        set
        {
            this.videoAds = value;
            // This setter does not record the previous value and calls the medal handler, not a
            // separate one.
            if (MainMenuHUDContoroller.instance != null)
            {
                MainMenuHUDContoroller.instance.OnMedalValueChange(false, false);
            }
        }
        get
        {
            return this.videoAds;
        }
    }
}

public class PlayerForamtions
{
    public string Selected;
    /// <summary>
    /// The name argument is ignored; Selected starts null.
    /// </summary>
    public PlayerForamtions(string name)
    {
    }
}

public class PlayerTeams
{
    public List<string> Teams;
    public string Selected;

    public PlayerTeams(string name)
    {
        // Teams starts empty; name is ignored and Selected stays null until assigned.
        Teams = new List<string>();
    }
}
