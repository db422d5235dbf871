/*
 * Plays the shared touch sound whenever NGUI reports a click.
 */
using UnityEngine;

public class AddAudioToNguiComponent : MonoBehaviour
{
    protected virtual void OnClick()
    {
        AudioManager.instance.onTouchSound();
    }
}
