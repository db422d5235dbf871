// The ads part of the menu: ADSController with its networks and packages, and the rewarded-video button.
using UnityEngine;

public static partial class Scenes
{
    static void BuildAds(GameObject menu)
    {
    }
}
