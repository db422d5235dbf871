using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The event's club points bar (mini and full). MatchController lays out the items; this holds
/// the bar's settings and the items of the last drawing.
/// </summary>
public class LeagueBartar : MonoBehaviour
{
    /// <summary>
    /// Items are created under parent from prefab, one per club (plus "Others").
    /// </summary>
    public UIWidget parent;
    public GameObject prefab;
    public List<LeagueBartarItem> leagueBartarItems = new List<LeagueBartarItem>();

    public ArrangementType arrangementType;
    /// <summary>
    /// Groups the clubs past teamCount into one "Others" item.
    /// </summary>
    public bool showOther;
    /// <summary>
    /// Shows the frame (score and badge marker) of each item.
    /// </summary>
    public bool hasIndicator = true;
    /// <summary>
    /// Share of the bar kept for each item's marker, e.g. 0.05.
    /// </summary>
    public float teamIndoicatorSpace;
    public int teamCount;
    /// <summary>
    /// Depth of the first item's progress bar; each next item is one lower.
    /// </summary>
    public int depthStart;

    /// <summary>
    /// Side of the bar the next marker goes to: 1 above, -1 below.
    /// </summary>
    public int flip = 1;
    /// <summary>
    /// 0 or 180 degrees, following flip.
    /// </summary>
    public int rotateAround;
}
