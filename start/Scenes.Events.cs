// The events part of the menu: EventController with its event rows, the event welcome and fan selection, the leaderboards and the tournament; and the news rows.
using UnityEngine;

public static partial class Scenes
{
    static EventController BuildEvents(GameObject menu, MainMenuHUDContoroller hud)
    {
        var events = Node("EventController", menu).AddComponent<EventController>();
        events.MainMenuHUD = hud;
        return events;
    }
}
