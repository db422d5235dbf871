// The friends part of the menu: the friends list, adding friends, requests, the block list, friendly matches and invitations.
using UnityEngine;

public static partial class Scenes
{
    static void BuildFriends(GameObject menu)
    {
    }
}
