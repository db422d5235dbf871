/// <summary>
/// Side of a predicted match.
/// </summary>
public enum HomeAway
{
    Home,
    Away
}
