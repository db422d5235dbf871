/*
 * Defines the serializable profile and settings records for a player. PlayerTeamData and
 * PlayerData use short Newtonsoft JSON keys. ParameterPlayerDataClass holds the same profile
 * values wrapped in Parameter and ListParameter objects, each keyed by a ParameterNameEnum value,
 * and callers read them through LocalValue. OpponentDataClass describes the other side of a match
 * and can be built from a local profile. PlayerData is saved through Util.Write, and UserSettings
 * through PlayerPrefs.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;

/// <summary>
/// Stats for one of the player's teams, stored as a TeamsData entry. The short JsonProperty strings
/// are the stored keys, so changing them stops older saved data from reading back. id has no
/// attribute and is written as "id".
/// </summary>
[System.Serializable]
public class PlayerTeamData
{
    public int id;
    [JsonProperty("AM")]
    public int aimMin;
    [JsonProperty("AL")]
    public int aimLevel;
    [JsonProperty("TM")]
    public int timeMin;
    [JsonProperty("TL")]
    public int timeLevel;
    [JsonProperty("FM")]
    public int forceMin;
    [JsonProperty("FL")]
    public int forceLevel;
    [JsonProperty("DL")]
    public int dominanceLevel;
    [JsonProperty("PP")]
    public int popularityParameter;
    [JsonProperty("TW")]
    public int totalWin;
    [JsonProperty("TMa")]
    public int totalMatch;

    /// <summary>
    /// An empty public constructor that leaves every field at zero.
    /// </summary>
    public PlayerTeamData()
    {
    }
}

/// <summary>
/// داده های حاصل از دریافت اطلاعات یک بازیکن از سرور
/// </summary>
[System.Serializable]
public class OpponentDataClass
{
    public string UserId;
    public int AvatarId;
    public string NickName;
    public int WinStreak;
    public int WinPercentage;
    public int TotalWining;
    public int TournamentWons;
    public int TotalMatches;
    public int TotalSkillsWon;
    public float TurnDuration;
    public bool IsStarter;
    public int SelectedTeamId;
    public int AimLevel;
    public int TimeLevel;
    public int ForceLevel;
    public int SelectedFormationId;
    public int Level;
    public bool IsBot;
    public int TotalCoin;
    public int FanTeamId;
    public bool FriendActive;
    public string UserName;

    /// <summary>
    /// Builds a second local player from the given profile's counters. The nickname is the
    /// localized "Player" plus " 2", the win percentage is fixed at 100, and the ids are 0. Fields
    /// not assigned here, such as AimLevel, TurnDuration, FanTeamId and IsBot, keep their defaults
    /// of 0, false or null.
    /// </summary>
    public OpponentDataClass(ParameterPlayerDataClass playerData)
    {
        UserId = "0";
        AvatarId = 0;
        NickName = Localization.Get("Player") + " 2";
        WinStreak = playerData.WinCycle.LocalValue;
        WinPercentage = 100;
        TotalWining = playerData.TotalWin.LocalValue;
        TournamentWons = playerData.TorWin.LocalValue;
        TotalMatches = playerData.TotalMatch.LocalValue;
        TotalSkillsWon = playerData.TotalSkillsWon.LocalValue;
        IsStarter = false;
        SelectedTeamId = 0;
        SelectedFormationId = 0;
    }

    /// <summary>
    /// Leaves every field at its default, for code that fills the object itself.
    /// </summary>
    public OpponentDataClass() { }
}
/// <summary>
/// دسترسی به کلاس کپسوله شده داده های کاربر
/// </summary>
[System.Serializable]
public class ParameterPlayerDataClass
{
    /// <summary>
    /// Each value is created with its ParameterNameEnum key and flags interpreted by Parameter and
    /// ListParameter. Player.cs reads SelectedTeam through LocalValue, and the OpponentDataClass
    /// constructor reads the win and match counters the same way.
    /// </summary>
    public ListParameter<int> FormationData = new ListParameter<int>(ParameterNameEnum.FD, false, true);
    public ListParameter<int> Teams = new ListParameter<int>(ParameterNameEnum.TS, false, true);
    public ListParameter<int> ChatPackages = new ListParameter<int>(ParameterNameEnum.CP, false, true);
    public ListParameter<PlayerTeamData> TeamsData = new ListParameter<PlayerTeamData>(ParameterNameEnum.TD, true, false);
    public Parameter<int> SelectedTeam = new Parameter<int>(ParameterNameEnum.ST, false);
    public Parameter<int> SelectedFormation = new Parameter<int>(ParameterNameEnum.SF, false);
    public Parameter<int> AvatarId = new Parameter<int>(ParameterNameEnum.AI, false);
    public Parameter<string> LevelName = new Parameter<string>(ParameterNameEnum.LN, false);
    public Parameter<int> Level = new Parameter<int>(ParameterNameEnum.LVL, false);
    public ListParameter<int> AchievemetnsData = new ListParameter<int>(ParameterNameEnum.AD, false, true);
    public Parameter<int> CoachId = new Parameter<int>(ParameterNameEnum.CI, false);
    public Parameter<int> CoachMatchesUsed = new Parameter<int>(ParameterNameEnum.CMU, false);
    public Parameter<float> SkillPointCounter = new Parameter<float>(ParameterNameEnum.SPC, false);
    public Parameter<int> popularityParameter = new Parameter<int>(ParameterNameEnum.PP, false);
    public Parameter<int> TotalCoin = new Parameter<int>(ParameterNameEnum.TC, false);
    public Parameter<int> TotalSkillsWon = new Parameter<int>(ParameterNameEnum.TSW, false);
    public Parameter<int> TotalWin = new Parameter<int>(ParameterNameEnum.TW, false);
    public Parameter<int> TotalMatch = new Parameter<int>(ParameterNameEnum.TM, false);
    public Parameter<int> TorWin = new Parameter<int>(ParameterNameEnum.TWi, false);
    public Parameter<int> WinCycle = new Parameter<int>(ParameterNameEnum.WC, false);
    public Parameter<int> TotalGoal = new Parameter<int>(ParameterNameEnum.TG, false);
    public ListParameter<List<BanOpponentClass>> BanOpponents = new ListParameter<List<BanOpponentClass>>(ParameterNameEnum.BO, true, true);
    public Parameter<int> LastMatchState = new Parameter<int>(ParameterNameEnum.LMS, false);
    public Parameter<long> LastTimeChecked = new Parameter<long>(ParameterNameEnum.LTC, false);
    public Parameter<long> LastTimeGetVideoSource = new Parameter<long>(ParameterNameEnum.LTGVS, false);
    public Parameter<bool> isTutorialDone = new Parameter<bool>(ParameterNameEnum.ITD, false);
    public Parameter<bool> isTextTutorialDone = new Parameter<bool>(ParameterNameEnum.ITTD, false);
    public Parameter<bool> HaveSubscription = new Parameter<bool>(ParameterNameEnum.HS, false);

    public Parameter<string> GameVersion = new Parameter<string>(ParameterNameEnum.GV, false);

    public Parameter<bool> isUpdateTutorialDone = new Parameter<bool>(ParameterNameEnum.IUTD, false);
    public Parameter<bool> isPredictionAuthenticate = new Parameter<bool>(ParameterNameEnum.IPA, false);


    public Parameter<int> LastTimeCheckedTorvevanSubscription = new Parameter<int>(ParameterNameEnum.LTIS, false);
    public Parameter<int> TorvevanSubscriptionToken = new Parameter<int>(ParameterNameEnum.IST, false);

    public Parameter<bool> Invited = new Parameter<bool>(ParameterNameEnum.INV, false);
    public Parameter<string> DeviceId = new Parameter<string>(ParameterNameEnum.DeviceId, false);
}
/// <summary>
/// دسترسی به کلاس کپسوله شده داده های کاربر
/// </summary>
[System.Serializable]
public class PlayerData
{
    /// <summary>
    /// The plain JSON form of the profile. Each field's stored key is the string in its
    /// JsonProperty attribute, not the field name.
    /// </summary>
    [JsonProperty("FD")]
    public List<int> FormationData;
    [JsonProperty("ST")]
    public int SelectedTeam;
    [JsonProperty("SF")]
    public int SelectedFormation;
    [JsonProperty("AI")]
    public int AvatarId;
    [JsonProperty("LN")]
    public string LevelName;
    [JsonProperty("Lvl")]
    public int Level;
    [JsonProperty("AD")]
    public int[] AchievemetnsData;
    [JsonProperty("CI")]
    public int CoachId;
    [JsonProperty("CMU")]
    public int CoachMatchesUsed;
    [JsonProperty("SPC")]
    public float SkillPointCounter;
    [JsonProperty("PP")]
    public int popularityParameter;
    [JsonProperty("TC")]
    public int TotalCoin;
    [JsonProperty("TSW")]
    public int TotalSkillsWon;
    [JsonProperty("TW")]
    public int TotalWin;
    [JsonProperty("TM")]
    public int TotalMatch;
    [JsonProperty("TWi")]
    public int TorWin;
    [JsonProperty("WC")]
    public int WinCycle;
    [JsonProperty("TG")]
    public int TotalGoal;
    /// <summary>
    /// TeamsData and BanOpponents start empty, so a new object never holds null for them.
    /// BanOpponents maps a string key to a long.
    /// </summary>
    [JsonProperty("TD")]
    public List<PlayerTeamData> TeamsData = new List<PlayerTeamData>();
    [JsonProperty("BO")]
    public Dictionary<string, long> BanOpponents = new Dictionary<string, long>();
    [JsonProperty("LMS")]
    public int LastMatchState;
    [JsonProperty("LTC")]
    public long LastTimeChecked;
    [JsonProperty("ITD")]
    public bool isTutorialDone;
    [JsonProperty("ITTD")]
    public bool isTextTutorialDone;
    [JsonProperty("HS")]
    public bool HaveSubscription;
    [JsonProperty("GV")]
    public string GameVersion;
    [JsonProperty("IUTD")]
    public bool isUpdateTutorialDone;
    /// <summary>
    /// JsonIgnore keeps this flag out of saved JSON, so it comes back false after any reload.
    /// </summary>
    [JsonIgnore]
    public bool playerLevelForCheckLevelUP;

    [JsonProperty("LTIS")]
    public int LastTimeCheckedTorvevanSubscription;
    [JsonProperty("IST")]
    public int TorvevanSubscriptionToken;
    [JsonProperty("INV")]
    public bool Invited;
    [JsonProperty("DI")]
    public string DeviceId;

    /// <summary>
    /// Guarantees non-null lists for FormationData and TeamsData. A JSON payload without "FD" or
    /// "TD" keeps these empty lists, while AchievemetnsData stays null unless "AD" is present.
    /// </summary>
    public PlayerData()
    {
        this.FormationData = new List<int>();
        TeamsData = new List<PlayerTeamData>();
    }
    /// <summary>
    /// Serializes the whole object with Newtonsoft and hands the text to Util.Write under the name
    /// "PlayerData". The JsonIgnore field is left out.
    /// </summary>
    public void SavePlayerLocalData()
    {
        Util.Write("PlayerData", JsonConvert.SerializeObject(this));
    }
}
/// <summary>
/// تنظیمات صدا و موسیسی و لرزش
/// </summary>
[System.Serializable]
public class UserSettings
{
    public bool MusicMute;
    public bool SFXMute;
    public bool AnnouncerMute;
    public bool VibrationActive;
    public long NextTimePrompRegister;
    public long NextTimePromptSubscribe;
    public void Save()
    {
        // Stores the whole settings object as one JSON string under the PlayerPrefs key "Setting".
        PlayerPrefs.SetString("Setting", JsonConvert.SerializeObject(this));
    }
    /// <summary>
    /// خواندن اطلاعات از بانک دیتا
    /// </summary>
    /// <returns></returns>
    public UserSettings Load()
    {
        // Copies the stored values into this instance and returns it, so new UserSettings().Load()
        // yields a filled object. Without the key, the current values are kept. The two prompt
        // times are set to 0 rather than read from storage.
        if (PlayerPrefs.HasKey("Setting"))
        {
            UserSettings data = JsonConvert.DeserializeObject<UserSettings>(PlayerPrefs.GetString("Setting"));
            MusicMute = data.MusicMute;
            SFXMute = data.SFXMute;
            AnnouncerMute = data.AnnouncerMute;
            VibrationActive = data.VibrationActive;
            NextTimePrompRegister = 0;
            NextTimePromptSubscribe = 0;
        }

        return this;
    }
}
