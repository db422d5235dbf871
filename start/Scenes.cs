// The scene builders: the root objects at the paths the code looks up, carrying the game's real components (Unity reads these from scene files).
using UnityEngine;

public static class Scenes
{
    /// <summary>The main scene: the menu root, the match root under SceneActivator and the managers.</summary>
    public static void BuildMerged()
    {
        var activator = new GameObject("SceneActivator").AddComponent<SceneActivator>();
        activator.SoccerMenu = new GameObject("SoccerMenu");
        activator.SoccerField = new GameObject("SoccerField");
        new GameObject("InstanceManager").AddComponent<InstanceManager>();
        new GameObject("PanelsManager").AddComponent<PanelsManager>();
        new GameObject("CoroutineAgent").AddComponent<CoroutineAgent>();
    }
}
