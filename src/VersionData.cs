using System.Collections.Generic;

/// <summary>
/// The version settings the server gives with the version check: where a forced update goes, and
/// the order in which the video-ad networks are tried.
/// </summary>
public class VersionData
{
    public string ForceUpdateUrl;
    public List<AdsNetworkType> VideoAdsNetworkOrder;
}
