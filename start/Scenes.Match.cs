// The match selection part of the menu: the one-by-one matches (MatchController, MatchRow) and the matchmaking screen.
using UnityEngine;

public static partial class Scenes
{
    static void BuildMatchSelection(GameObject menu)
    {
    }
}
