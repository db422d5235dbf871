/*
 * Plays alarm icons for match rows while a Photon room exists whose "C0" custom property equals
 * one of that row's ids. Each frame, Update starts the first registered entry matching each room's
 * tag. It then resets and pauses every playing icon that no room matched this frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class AlarmItemClass
{
    public UISpriteAnimation Icon;
    public List<string> RelatedMatchTagIds = new List<string>();

    public AlarmItemClass(UISpriteAnimation icon, List<string> relatedGameIds)
    {
        Icon = icon;
        RelatedMatchTagIds = relatedGameIds;
    }
}

[System.Serializable]
public class MatchRequestListener : MonoBehaviour
{
    public List<AlarmItemClass> OneByOne = new List<AlarmItemClass>();
    
    /// <summary>
    /// Cleared and refilled every frame with the icons matched to a room, so the second pass knows
    /// which icons to stop.
    /// </summary>
    List<UISpriteAnimation> ActiveIcons = new List<UISpriteAnimation>();

    void Update()
    {
        ActiveIcons.Clear();
        for (int i = 0; i < PhotonNetwork.GetRoomList().Length; i++)
        {
            string matchTagId = PhotonNetwork.GetRoomList()[i].CustomProperties["C0"].ToString();
            AlarmItemClass relatedIcon = OneByOne.Find(x => x.RelatedMatchTagIds.Contains(matchTagId));
            if (relatedIcon != null)
            {
                if (!relatedIcon.Icon.isPlaying)
                {
                    relatedIcon.Icon.Play();
                }

                ActiveIcons.Add(relatedIcon.Icon);
            }
        }

        for (int i = 0; i < OneByOne.Count; i++)
        {
            if (!ActiveIcons.Contains(OneByOne[i].Icon) && OneByOne[i].Icon.isPlaying)
            {
                OneByOne[i].Icon.ResetToBeginning();
                OneByOne[i].Icon.Pause();
            }
        }
    }
}
