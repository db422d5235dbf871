/// <summary>
/// The channel a sound plays on; each has its own list in AudioManager and its own mute flag.
/// </summary>
public enum ChannelOfPlay
{
    AnnouncerSound,
    AudienceSound,
    BackgroundMusic,
    GamePlaySound,
    ItemsSound
}
