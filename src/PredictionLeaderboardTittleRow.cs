/*
 * Holds the four header labels of a prediction leaderboard table.
 */
using UnityEngine;

public class PredictionLeaderboardTittleRow : MonoBehaviour
{
	public UILabel fixRank;
	public UILabel fixUserName;
	public UILabel fixPredictionCount;
	public UILabel fixScore;
}
