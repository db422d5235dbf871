using UnityEngine;

/// <summary>
/// One club's segment of a LeagueBartar: a progress bar filled from fillAmountStart to
/// fillAmountEnd, with a marker frame holding the badge and score.
/// </summary>
public class LeagueBartarItem : MonoBehaviour
{
    public UI2DSprite badge;
    public UISprite frame;
    public UISprite progressBar;
    public UILabel scoreLable;

    public float fillAmountStart;
    public float fillAmountEnd;
    public Color teamColor;
    /// <summary>
    /// Club id, or -1 for the "Others" item.
    /// </summary>
    public int teamId;
}
