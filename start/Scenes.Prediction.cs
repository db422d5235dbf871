// The predictions part of the menu: the prediction events, matches, the player's predictions and the prediction leaderboard.
using UnityEngine;

public static partial class Scenes
{
    static void BuildPrediction(GameObject menu)
    {
    }
}
