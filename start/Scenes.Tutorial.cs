// The tutorials: the menu's hint bubbles (TextOnlyTutorial, in "Merged") and the playable "Tutorial" scene.
using UnityEngine;

public static partial class Scenes
{
    static void BuildTextTutorial(GameObject menu)
    {
        Node("TextOnlyTutorial", menu).AddComponent<TextOnlyTutorial>();
    }
}
