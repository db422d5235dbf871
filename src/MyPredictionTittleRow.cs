/*
 * Holds two parallel columns of score-category labels, a fixed set and a float set, each with
 * correct, one-side correct, goal difference, win and loss, wrong and total score. Each setter
 * writes one whole column from caller-supplied strings and leaves the other column untouched.
 */
using UnityEngine;

public class MyPredictionTittleRow : MonoBehaviour
{
	public UILabel fixCorrect;
	public UILabel floatCorrect;
	public UILabel onSideCorrectFix;
	public UILabel onSideCorrectFloat;
	public UILabel fixDeffrentGoal;
	public UILabel floatDeffrentGoal;
	public UILabel fixWinAndLoose;
	public UILabel floatWinAndLoose;
	public UILabel fixWrong;
	public UILabel floatWrong;
	public UILabel fixTotalScore;
	public UILabel floatTotalScore;


	public void SetFixedTittles(string _fixCorrect, string _onSideCorrectFix, string _fixDeffrentGoal, string _fixWinAndLoose, string _fixWrong, string _fixTotalScore)
	{
		fixCorrect.text = _fixCorrect;
		onSideCorrectFix.text = _onSideCorrectFix;
		fixDeffrentGoal.text = _fixDeffrentGoal;
		fixWinAndLoose.text = _fixWinAndLoose;
		fixWrong.text = _fixWrong;
		fixTotalScore.text = _fixTotalScore;
	}
	/// <summary>
	/// MyPredictionLeaderboardManager calls this setter with category counts and a summed total
	/// converted to strings, so only the float column reflects the player's results.
	/// </summary>
	public void SetFloatTittles(string _floatCorrect, string _onSideCorrectFloat, string _floatDeffrentGoal, string _floatWinAndLoose, string _floatWrong, string _floatTotalScore)
	{
		floatCorrect.text = _floatCorrect;
		onSideCorrectFloat.text = _onSideCorrectFloat;
		floatDeffrentGoal.text = _floatDeffrentGoal;
		floatWinAndLoose.text = _floatWinAndLoose;
		floatWrong.text = _floatWrong;
		floatTotalScore.text = _floatTotalScore;
	}
}
