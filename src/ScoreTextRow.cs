/*
 * Sets the texts of a fixed and a changing score label.
 */
using UnityEngine;

public class ScoreTextRow : MonoBehaviour {

	public UILabel ScoreFix;
	public UILabel ScoreFloat;

	public void SetFixedTittles(string _scoreFix)
	{
		ScoreFix.text = _scoreFix;
	}

	public void SetFloatTittles(string _scoreFloat)
	{
		ScoreFloat.text = _scoreFloat;
	}
}
