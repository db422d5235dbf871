// The start's boot: registers the scenes and prefabs that Unity would read from its asset files, then loads "Merged".
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>What the program does when it starts; the tests boot through it too.</summary>
public static class Boot
{
    /// <summary>Clears the engine, registers the scenes and loads "Merged", running its first frame.</summary>
    public static void Start()
    {
        PlayerLoop.Reset();
        SceneManager.Register("Merged", Scenes.BuildMerged);
        PlayerLoop.LoadSceneNow("Merged");
        PlayerLoop.RunFrames(1);
    }
}
