/*
 * A singleton front for two popup rows. ShowGamePrompt and ShowCoachPrompt pass the message and
 * auto-hide seconds to GamePrompts or CoachPrompts, which queue the message if they are already
 * showing one.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PopupController : MonoBehaviour
{
    public PopupRow GamePrompts;
    public PopupRow CoachPrompts;
    public static PopupController Instance;
    /// <summary>
    /// Reads this controller's own cbList, not the queues held inside the PopupRow objects.
    /// </summary>
    public bool PopupsStatus
    {
        get
        {
            return cbList.Count == 0;
        }
    }
    void Awake()
    {
        // Instance is set in Awake, so other components can use it from their Start.
        Instance = this;
    }

    PopUpContent Content;

    List<Action> cbList = new List<Action>();
    public void ShowGamePrompt(string message, int autoHide = 5)
    {
        GamePrompts.Show(message, autoHide);
    }

   

    public void ShowCoachPrompt(string message, int autoHide = 5)
    {
        CoachPrompts.Show(message, autoHide);
    }

    public void HidePanel()
    {
    }
}

public class PopUpContent
{

}
