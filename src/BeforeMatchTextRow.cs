/*
 * Shows an upcoming match's two score labels and its date; the date string goes to
 * MatchDateTextRow, which parses it as a Unix timestamp, and enabling this object resets the date
 * row's fixed caption.
 */
using UnityEngine;

public class BeforeMatchTextRow : MonoBehaviour
{
    public MatchDateTextRow matchDateTextRow;
    public UILabel MatchDateFix;
    public UILabel HomeScoreFloat;
    public UILabel AwayScoreFloat;

    void OnEnable()
    {
        matchDateTextRow.SetFixedTittles("زمان برگزاری مسابقه");
    }

    public void SetFloatTittles(string _homeScoreFloat, string _awayScoreFloat, string _matchDateTextRow)
    {
        matchDateTextRow.SetFloatTittles(_matchDateTextRow);
        HomeScoreFloat.text = _homeScoreFloat;
        AwayScoreFloat.text = _awayScoreFloat;
    }
}
