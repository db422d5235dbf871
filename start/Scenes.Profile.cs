// The profile part of the menu: ProfileController, ProfileDrawer, the avatar choice, the subscription slides.
using UnityEngine;

public static partial class Scenes
{
    static void BuildProfile(GameObject menu)
    {
    }
}
