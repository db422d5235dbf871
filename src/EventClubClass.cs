using System;
using System.Collections.Generic;

/// <summary>
/// A club taking part in an event, with its logos and colours.
/// </summary>
public class EventClubClass
{
    public int Id;
    /// <summary>
    /// Club name; also the flag sprite name under Resources/Flags.
    /// </summary>
    public string Title;
    /// <summary>
    /// A ClubType value: 1 for clubs fans can join, (int)ClubType.Sponsor for sponsors.
    /// </summary>
    public int ClubTypeId;
    public ClubExtra extra = new ClubExtra();
    public List<EncodedBanner> banners = new List<EncodedBanner>();

    public class ClubExtra
    {
        /// <summary>
        /// HTML colours, e.g. "#FF0000"; lColor paints the bar segments.
        /// </summary>
        public string lColor;
        public string hColor;
        /// <summary>
        /// Team id of the puck this club plays with.
        /// </summary>
        public int puckId;
    }

    /// <summary>
    /// The banners arrive inside the club data, so they are decoded at once and onDone runs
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
