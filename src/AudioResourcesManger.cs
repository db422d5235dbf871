using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the sound lists of each section; AudioManager finds its sounds here.
/// </summary>
public class AudioResourcesManger : MonoBehaviour
{
    public static AudioResourcesManger instance;

    public List<SoundStruct> InGameSoundList;
    public List<SoundStruct> MenuSoundList;
    public List<SoundStruct> InGameAnnouncerSoundList;
    public List<SoundStruct> TutorialSoundList;

    void Awake()
    {
        instance = this;
    }
}
