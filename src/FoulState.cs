/// <summary>
/// Foul flag sent with a shoot result; the server answers with a plain bool.
/// </summary>
public enum FoulState
{
    NoFoul,
    Foul
}
