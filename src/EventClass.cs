/*
 * Loads event configurations saved in per-event folders under the app's persistent data path, then
 * asks the server for the event list and merges the results into events. Each saved event gets
 * banner and player-data requests queued on the request bundle. Ended events, and running events
 * with no full info, also get a full-info request. Running events that have full info instead get
 * an economy built for each match. ForceGetAllEvents deletes every saved folder before making the
 * same server request.
 */
using Sirenix.OdinInspector;
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;
using System.IO;
using System.Security.Cryptography;
using UnityEngine.SceneManagement;
using TordeLix;

#region events model

/// <summary>
/// Holds events loaded from the device and from the server; a server event replaces a saved event
/// with the same id.
/// </summary>
public class EventManager
{
    public List<EventResponseBase> events = new List<EventResponseBase>();

    private string EventDataDir()
    {
        // The folder is created on demand, so callers can enumerate it without checking that it
        // exists first.
        var data = Path.Combine(Application.persistentDataPath, "events/");

        if (!Directory.Exists(data))
        {
            Directory.CreateDirectory(data);
        }

        return data;
    }

    private EventResponseBase GetEvenMainCacheData(string eventDir)
    {
        var main = Path.Combine(eventDir, "configuration.json");
        // A folder without configuration.json yields null, and GetEvents skips it.
        if (File.Exists(main))
        {
            // Null JSON values leave field initializers in place, and unknown members are ignored
            // rather than throwing.
            var info = JsonConvert.DeserializeObject<EventResponseBase>(File.ReadAllText(main),
                new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore, MissingMemberHandling = MissingMemberHandling.Ignore
                });

            if (info != null)
            {
                info.SetTodayMatchQuota();
            }

            return info;
        }

        return null;
    }

    public void GetEvents(RequestBundleClass rbc)
    {
        foreach (var directory in Directory.GetDirectories(EventDataDir()))
        {
            var cache = GetEvenMainCacheData(directory);
            if (cache != null)
            {
                cache.GetBannersTexture(rbc, cache.SaveIntoCache);
                rbc.Put(cache.GetPlayerData(null, true));

                // An event counts as running up to and including its EndedAt time.
                if (PublicManager.Instance.NowTime <= cache.EndedAt)
                {
                    if (cache.fullInfo != null)
                    {
                        foreach (var match in cache.fullInfo.Matchs)
                        {
                            match.GetBannersTexture(rbc, cache.SaveIntoCache);
                            // The economy key joins the event and match ids; for example, eventId
                            // 7 and match Id 3 give "e7_m3".
                            match.economy = new Economy("e" + match.eventId + "_m" + match.Id,
                                Economy.EconomyServerTypeToEconomy(match.PriceSourceId), match.Price);
                        }

                        foreach (var club in cache.fullInfo.Clubs)
                        {
                            club.GetBannersTexture(rbc, cache.SaveIntoCache);
                        }
                    }
                    else
                    {
                        rbc.Put(cache.GetFullInfo(rbc, false));
                    }
                }
                else
                {
                    rbc.Put(cache.GetFullInfo(rbc, true));
                }

                // The saved event is listed at once; a server copy with the same Id replaces it
                // later in GetEventsData.
                events.Add(cache);
            }
        }



        // The server request is queued after the saved events are processed. Its callback merges
        // only on success, so a failed request leaves the saved events in place.
        rbc.Put(Singleton<VelroraKit>.Instance.GetAllEvent(0, 10, (status, response, message, code) =>
        {
            if (status)
            {
                GetEventsData(rbc, response);

            }
        }, false, false, true));
    }

    public void ForceGetAllEvents(RequestBundleClass rbc)
    {
        foreach (var directory in Directory.GetDirectories(EventDataDir()))
        {
            Directory.Delete(directory, true);
        }

        rbc.Put(Singleton<VelroraKit>.Instance.GetAllEvent(0, 10, (status, response, message, code) =>
        {
            if (status)
            {
                GetEventsData(rbc, response);
            }
        }, true, false, true));
    }

    private void GetEventsData(RequestBundleClass rbc, List<EventResponseBase> soccerEvents)
    {
        if (soccerEvents != null)
        {
            foreach (var soccerEvent in soccerEvents)
            {
                // Server data sets eventId equal to Id, as saved events carry it.
                soccerEvent.eventId = soccerEvent.Id;
                // The economy is built from good, which must be present in every server event.
                soccerEvent.economy = new Economy(soccerEvent.good.Key,
                    Economy.EconomyServerGoodTypeToEconomy(soccerEvent.good.TypeId, soccerEvent.good.CashSourceId),
                    soccerEvent.good.Cash);
                soccerEvent.SetTodayMatchQuota();
                // The event is saved before banners are fetched, and the banner callback saves it
                // again.
                soccerEvent.SaveIntoCache();
                soccerEvent.GetBannersTexture(rbc.ChildRBC, soccerEvent.SaveIntoCache);
                rbc.PutIntoChild(soccerEvent.GetFullInfo(rbc.ChildRBC, false));
                rbc.PutIntoChild(soccerEvent.GetPlayerData(null, true));
                // Any earlier entry with the same Id is dropped first, so each Id appears once;
                // for example, a saved event with Id 5 is replaced by the server's event 5.
                events.RemoveAll(e => Equals(e.Id, soccerEvent.Id));
                events.Add(soccerEvent);
            }
        }
    }
}

public class EventParametersClass
{
    public string Title;
    public string Key;
    public string Tag;

    public List<EventLeaderboardClass> LeaderBoards = new List<EventLeaderboardClass>();
}

public class EventResponseClass : EventResponseBase
{
    public List<EventClubClass> Clubs = new List<EventClubClass>();
    public List<EventMatchClass> Matchs = new List<EventMatchClass>();
    public List<EventParametersClass> Parameters = new List<EventParametersClass>();
    public List<EventParametersClass> SharedParameters = new List<EventParametersClass>();
}

#endregion
