/// <summary>
/// What a new sound does when its channel is already playing one.
/// </summary>
public enum PlayStatus
{
    PlayAfterPlayingSound,
    StopPlayingSoundAndPlay
}
