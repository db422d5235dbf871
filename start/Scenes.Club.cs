// The club part of the menu: teams, team upgrades and formations.
using UnityEngine;

public static partial class Scenes
{
    static void BuildClub(GameObject menu)
    {
    }
}
