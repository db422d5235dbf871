using UnityEngine;

/// <summary>
/// One playable sound as set up in the inspector: its clip, channel and lookup keys.
/// </summary>
[System.Serializable]
public class SoundStruct
{
    public string name;
    public AudioClip inputClip;
    public bool Loop;
    public ChannelOfPlay channel;
    public AudioManagerSystem.Type type;
    public Announcer announcerTag;
    public PlayStatus playStatus;
}
