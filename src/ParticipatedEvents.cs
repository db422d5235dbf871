/*
 * Serializable per-event record; Newtonsoft.Json maps most fields to short uppercase keys, so
 * stored or received JSON must use those keys, not the field names.
 */
using System;
using Newtonsoft.Json;

[Serializable]
public class ParticipatedEvents
{
    /// <summary>
    /// Id has no JsonProperty attribute, so it serializes under its own name.
    /// </summary>
    public int Id;

    [JsonProperty("FTI")]
    public int FanTeamIndex;

    [JsonProperty("GGT")]
    public bool IsGiftGiven;

    [JsonProperty("IAV")]
    public bool IsActive;

    [JsonProperty("URK")]
    public int UserRank;

    [JsonProperty("TWC")]
    public int TotalWinCoin;

    [JsonProperty("TWN")]
    public int TotalWin;

    [JsonProperty("WNC")]
    public int WinCycle;

    [JsonProperty("TGF")]
    public int TotalGoalFor;

    [JsonProperty("TGA")]
    public int TotalGoalAgainst;

    [JsonProperty("LMC")]
    public int LeftMatchCount;

    [JsonProperty("MC")]
    public int MatchCount;

    /// <summary>
    /// The JSON key is IPS, so renaming this field leaves serialized data unchanged.
    /// </summary>
    [JsonProperty("IPS")]
    public bool isPurchased;
}
