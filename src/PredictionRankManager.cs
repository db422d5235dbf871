/*
 * Loads the prediction rank leaderboard for eventID and adds one LeaderboardPredictionRow to the
 * table for each returned entry. It then fills the player's own rank row from the response's
 * myPosition. PredictionManager.OnEnablePage starts the load through GetPredictionList and clears
 * the table first.
 */
using System.Collections.Generic;
using TordeLix;
using PredictionSystem;
using UnityEngine;

public class PredictionRankManager : BaseLeaderboardPrediction
{
	public GameObject predictionRowPrefab;
   
	public LeaderboardPredictionRow myRankPredictionRow;

	[HideInInspector]
	public System.Collections.Generic.List<PredictionSystem.LeaderboardPredictionRow> rows = new List<PredictionSystem.LeaderboardPredictionRow>();

	
	public void GetPredictionList()
	{
		VelroraKit.Instance.PredictionLeaderboard(0, 50, eventID,
			GetLeaderboardPredictionsCallback, true, true);
	}

	/// <summary>
	/// Does nothing on failure outside offline mode, so the loading panel shown by OnEnablePage
	/// stays up.
	/// </summary>
	private void GetLeaderboardPredictionsCallback(bool status,
		PredictionModels.MergedPredictionLeaderBoardItemModel response, string error_message, int code)
	{
		 
		if (status || PredictionManager.Instance.offlineModeTest)
		{
			// Clearing the list does not remove row objects; the table's children are destroyed in
			// OnEnablePage before the request.
			rows.Clear();

			if (CurPage == 0)
			{
				if (response.LeaderBoardPoints.Count == 0)
				{
				}
			}
			else
			{
				if (response.LeaderBoardPoints.Count == 0)
				{
					StopRequest = true;
				}
			}

 
			foreach (var id in response.LeaderBoardPoints)
			{
				var temp =
					this.AddRow<LeaderboardPredictionRow
					>();
						
				rows.Add(temp);		
						
				rows[rows.Count - 1].Fill(
					id,                        
					ref temp, this, this);
			}

			if (response != null)
			{
						// Finds the player's entry by matching both Rank and Point against
						// myPosition. If no returned entry matches, the row shows rank 0, the
						// profile Username and zero counts.
						PredictionModels.PredictionLeaderboardModel myRank= 
						response.LeaderBoardPoints.Find(
 
						x =>x.Rank ==response.myPosition.myRank &&  
					x.Point == response.myPosition.myPoint);

				if (myRank != null)
				{
					myRankPredictionRow.FillMyRank(
					 myRank  .Rank,
						myRank .NickName,
						myRank .PredictionCount,
						response.myPosition.myPoint,
						ref myRankPredictionRow,
						this, this);
				}
 
				else
				{
					myRankPredictionRow.FillMyRank(
						0,
						PublicManager.Instance.ProfileData.Username,
						0,
						0,
						ref myRankPredictionRow,
						this, this);
				}
			}

			if (rows.Count > 0)
			{
				Table.Reposition();
			}

			
			if (rows.Count > 0)
			{
				Table.Reposition();
			}
			else
			{
				 // With no rows the main view is hidden.
				 MainView.SetActive(false);
			}
			
			LoaingPanel.Instance.HideLoading();
		}
	}
}
