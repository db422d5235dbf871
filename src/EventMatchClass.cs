using System;
using System.Collections.Generic;

/// <summary>
/// One match of an event. MatchTypeValue holds seconds for time-based matches and goals to win
/// otherwise; economy is built from Price and PriceSourceId once the event is loaded.
/// </summary>
public class EventMatchClass
{
    public int Id;
    public int eventId;
    public string Title;
    public bool IsTimeBase;
    public int MatchTypeValue;
    public int Price;
    /// <summary>
    /// Server source id of the price (0 free, 1 coin, 2 medal, else store).
    /// </summary>
    public int PriceSourceId;
    public Economy economy;
    public MatchExtra extra = new MatchExtra();
    public List<EncodedBanner> banners = new List<EncodedBanner>();

    public class MatchExtra
    {
        /// <summary>
        /// When set, matchmaking skips rooms of the player's own club.
        /// </summary>
        public bool UseC2;
        public bool isFullBannner;
        public WeatherEnum weather;
        public string stadiumNameLocalizationKey;
        /// <summary>
        /// Room tags this match is matched with; the first one is the tag of rooms it creates.
        /// </summary>
        public List<string> C0Ids = new List<string>();
        public string stadiumLand;
        public bool isBotActive;
        public bool isCoachActive;
    }

    /// <summary>
    /// The "C0" room property of a room created for this match: its first tag, or its id when the
    /// match has no tags.
    /// </summary>
    public string GetMatchC0()
    {
        if (extra != null && extra.C0Ids != null && extra.C0Ids.Count > 0)
        {
            return extra.C0Ids[0];
        }

        return Id.ToString();
    }

    /// <summary>
    /// The banners arrive inside the match data, so they are decoded at once and onDone runs
    /// before this returns; the bundle is not needed.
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
