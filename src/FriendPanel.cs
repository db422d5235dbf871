/*
 * Each time the panel is enabled, it selects the start toggle and flags the add-friend menu to
 * reset.
 */
using UnityEngine;
using System.Collections;

public class FriendPanel : MonoBehaviour
{
    public UIToggle StartBtn;
    public AddFriendMenu AddFriendMenu;

    void OnEnable()
    {
        StartCoroutine(Reset());
    }

    IEnumerator Reset()
    {
        // The changes wait until the end of the frame after enabling instead of running inside
        // OnEnable.
        yield return new WaitForEndOfFrame();
        StartBtn.value = true;
        AddFriendMenu.Reset = true;
    }
}
