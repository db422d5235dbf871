using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using TordeLix;

/// <summary>
/// An event as the event list sends it. fullInfo (clubs, matches, leaderboards) and playerData
/// are fetched separately; the whole object is cached under
/// persistentDataPath/events/&lt;Id&gt;/configuration.json, which EventManager reads back.
/// </summary>
public class EventResponseBase : GoodEconomy
{
    public int Id;
    /// <summary>
    /// Copied from Id when the event arrives; match economy keys are built from it.
    /// </summary>
    public int eventId;
    /// <summary>
    /// Localization key prefix, e.g. Title + "_Title", Title + "_Info".
    /// </summary>
    public string Title;
    /// <summary>
    /// Unix seconds, compared with PublicManager.NowTime.
    /// </summary>
    public long StartedAt;
    public long EndedAt;
    public long CreatedAt;
    /// <summary>
    /// Club the player joined with; 0 means not joined.
    /// </summary>
    public int MyClubId;
    /// <summary>
    /// Only events with a true status get a row in the menu.
    /// </summary>
    public bool status;
    public EventExtra extra = new EventExtra();
    /// <summary>
    /// Null until GetFullInfo succeeds.
    /// </summary>
    public EventResponseClass fullInfo;
    public List<EncodedBanner> banners = new List<EncodedBanner>();

    /// <summary>
    /// Parameters cannot be rebuilt from JSON, so they are kept out of the cache and fetched by
    /// GetPlayerData.
    /// </summary>
    [JsonIgnore]
    public EventPlayerData playerData = new EventPlayerData();

    /// <summary>
    /// Matches allowed up to today: MaximumDailyMatch for each day from StartDate, today included,
    /// stopping at EndDate. A MaximumDailyMatch of 0 means no limit (Int32.MaxValue).
    /// </summary>
    public void SetTodayMatchQuota()
    {
        if (extra.MaximumDailyMatch == 0)
        {
            extra.TodayMatchQuota = Int32.MaxValue;
            return;
        }

        DateTime now = DateTimeUtility.UnixTimeStampToDateTime(PublicManager.Instance.NowTime);
        TimeSpan span = now > extra.EndDate ? extra.EndDate - extra.StartDate : now - extra.StartDate;
        extra.TodayMatchQuota = extra.MaximumDailyMatch * (span.Days + 1);
    }

    /// <summary>
    /// Writes this event, with its full info and encoded banners, to its configuration.json.
    /// </summary>
    public void SaveIntoCache()
    {
        string dir = Path.Combine(Application.persistentDataPath, "events", Id.ToString());
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        File.WriteAllText(Path.Combine(dir, "configuration.json"), JsonConvert.SerializeObject(this));
    }

    /// <summary>
    /// A request (not yet sent) for the event's clubs, matches and leaderboards. On success the
    /// match prices become economies keyed "e&lt;eventId&gt;_m&lt;matchId&gt;", the banners are decoded
    /// and the event is cached again. force is passed to the server as is.
    /// </summary>
    public IRequest GetFullInfo(RequestBundleClass rbc, bool force)
    {
        return Singleton<VelroraKit>.Instance.GetEvent(Id, (status, response, message, code) =>
        {
            if (status && response != null)
            {
                fullInfo = response;
                foreach (var match in fullInfo.Matchs)
                {
                    match.eventId = Id;
                    match.economy = new Economy("e" + Id + "_m" + match.Id,
                        Economy.EconomyServerTypeToEconomy(match.PriceSourceId), match.Price);
                    match.GetBannersTexture(rbc, null);
                }

                foreach (var club in fullInfo.Clubs)
                {
                    club.GetBannersTexture(rbc, null);
                }

                SaveIntoCache();
            }
        }, force, false, true);
    }

    /// <summary>
    /// A request (not yet sent) for the player's rank, win cycle and match count in this event;
    /// callback, when given, gets whether it succeeded.
    /// </summary>
    public IRequest GetPlayerData(Action<bool> callback, bool forceRetry)
    {
        return ParameterHelper.Instance.GetParameters(callback, Id, false, forceRetry,
            playerData.Rank, playerData.WinCycle, playerData.MatchCount);
    }

    /// <summary>
    /// The banners arrive inside the event data, so they are decoded at once and onDone runs before
    /// this returns; the bundle is not needed.
    /// </summary>
    public void GetBannersTexture(RequestBundleClass rbc, Action onDone)
    {
        EncodedBanner.DecodeAll(banners);
        if (onDone != null)
        {
            onDone();
        }
    }
}
