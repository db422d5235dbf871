using System;

namespace AssetLocalizer.DataTypes
{
    /// <summary>
    /// One team's entry in ItemsInfo.teamInfo; no member of it is read.
    /// </summary>
    [Serializable]
    public struct TeamInfo
    {
    }
}
