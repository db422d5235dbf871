/// <summary>
/// One playable match: its entry economy and the rules and stadium it is played with. IsTimeBase
/// decides whether MatchTime (seconds) or GoalsToWin ends the match.
/// </summary>
public class MatchData
{
    public int id;
    /// <summary>
    /// Localization key of the match; also names its banner sprite. Null means an offline match.
    /// </summary>
    public string Name;
    /// <summary>
    /// Entry price; the winner's prize shown on the cards is twice economy.price.
    /// </summary>
    public Economy economy;
    public int prize;
    public bool IsTimeBase;
    /// <summary>
    /// Match length in seconds, read only when IsTimeBase is true.
    /// </summary>
    public float MatchTime;
    /// <summary>
    /// Goals needed to win, read only when IsTimeBase is false.
    /// </summary>
    public int GoalsToWin;
    /// <summary>
    /// Folder part of the pitch sprites: "lands/" + StadiumLand + "_HR".
    /// </summary>
    public string StadiumLand;
    /// <summary>
    /// Localization key of the stadium name.
    /// </summary>
    public string StadiumName;
    public WeatherEnum Weather;
    /// <summary>
    /// Texture-based cards load Resources/Events/Name instead of the atlas banner and labels.
    /// </summary>
    public bool isTextureBase;
    public bool isBotActive;
    public bool isCoachActive;
}
