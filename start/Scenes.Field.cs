// The match part of "Merged": the field under SoccerField, woken when a match starts.
using UnityEngine;

public static partial class Scenes
{
    static void BuildField(GameObject field)
    {
    }
}
