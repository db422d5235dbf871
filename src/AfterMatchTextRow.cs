/*
 * Shows a finished match's score labels under a date row whose fixed caption is reset to a
 * constant string each time this object is enabled. SetTittels copies five caller-formatted
 * strings straight onto the labels.
 */
using UnityEngine;

public class AfterMatchTextRow : MonoBehaviour
{
    public MatchDateTextRow matchDateTextRow;
    public UILabel FinalHomeScoreFloat;
    public UILabel FinalAwayScoreFloat;
    public UILabel MyHomeScoreFloat;
    public UILabel MyAwayScoreFloat;
    public UILabel ScoreFloat;

    void OnEnable()
    {
        matchDateTextRow.SetFixedTittles("مسابقه برگزار شده");
    }

    public void SetTittels(string _finalHomeScoreFloat, string _finalAwayScoreFloat, string _myHomeScoreFloat,
        string _myAwayScoreFloat, string _scoreFloat)
    {
        FinalHomeScoreFloat.text = _finalHomeScoreFloat;
        FinalAwayScoreFloat.text = _finalAwayScoreFloat;
        MyHomeScoreFloat.text = _myHomeScoreFloat;
        MyAwayScoreFloat.text = _myAwayScoreFloat;
        ScoreFloat.text = _scoreFloat;
    }
}
