/*
 * Requests the user's own predictions for the current page and event and builds one PredictionRow
 * per entry. It then selects the first row and fills the title row with per-category counts and a
 * total score. The callback clears the rows, optionally swaps in offline test data, reverses the
 * list, adds rows and then groups the scored entries by point value. The inherited row list is
 * shared with SelectDefaultRow and ResetMenu and is emptied on disable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using TordeLix;
using PredictionModels;
using Soccer;
using UnityEngine;

namespace PredictionSystem
{
	public class MyPredictionLeaderboardManager : BaseLeaderboardPrediction
	{
		public GameObject predictionRowPrefab;
		public MyPredictionSelectedMatch predictionNewMatch;
		public MyPredictionTittleRow myPredictionTabTitle;
		public Material homeMaterial;
		public Material awayMaterial;
		public BeforeMatchTextRow beforeMatchTextRow;
		public AfterMatchTextRow afterMatchTextRow;

		void OnDisable()
		{
			rows.Clear();
		}

		public void GetPredictionList()
		{
			OnRequestStart();
			// The page index and event id come from the inherited state, and the result arrives in
			// GetMinePredictionsCallback.
			VelroraKit.Instance.GetMinePredictions(CurPage, eventID, this.GetMinePredictionsCallback, true, true);
		}

		/// <summary>
		/// A failed call only hides the loading panel, unless offline test mode is on, in which case
		/// local test data is shown.
		/// </summary>
		void GetMinePredictionsCallback(bool status, List<PredictionMineModel> response, string error_message, int code)
		{
			OnResponse();
			try
			{
				// With offline test mode on, a failed status is ignored and the response is
				// replaced by local data.
				if (status || PredictionManager.Instance.offlineModeTest)
				{
					rows.Clear();
					if (PredictionManager.Instance.offlineModeTest)
					{
						response = FillJsonOffline.fillListJson(FillJsonOffline.PredictionModelType.Mine).Cast<PredictionMineModel>().ToList();
					}
					// An empty page after the first sets StopRequest, while an empty first page
					// leaves it unset.
					if (CurPage != 0)
					{
						if (response.Count == 0)
							StopRequest = true;
					}
					// Reversing puts the last entry of the response at row 0, which is the row
					// selected by default.
					if (response.Count > 0)
						response.Reverse();
					foreach (var prediction in response)
					{
						var row = AddRow<PredictionRow>();
						rows.Add(row);
						// The index passed to Fill is the row's position in rows, starting at 0.
						rows[rows.Count - 1].Fill(prediction, prediction.HomeClubId, prediction.AwayClubId, this, this, rows.Count - 1);
						predictionsIds.Add(prediction.HomeClubId);
					}
					if (rows.Count > 0)
					{
						Table.Reposition();
						SelectDefaultRow();
						var teamData = new List<PredictionDataForCalculatingScore>();
						response.ForEach(x =>
						{
							// Entries whose Point is -1 are left out of the tally. The match id
							// concatenates names and predicted scores, so A, 2, B, 1 gives A2B1.
							if (x.Point != -1)
								teamData.Add(new PredictionDataForCalculatingScore($"{x.HomeClubName}{x.HomeClubPredictedScore}{x.AwayClubName}{x.AwayClubPredictedScore}",
									new PredictionDataForCalculatingScore.PredictionData(new PredictionDataForCalculatingScore.PredictionTeamData(HomeAway.Home, x.HomeClubPredictedScore), new PredictionDataForCalculatingScore.PredictionTeamData(HomeAway.Away, x.AwayClubPredictedScore)),
									new PredictionDataForCalculatingScore.PredictionData(new PredictionDataForCalculatingScore.PredictionTeamData(HomeAway.Home, x.HomeClubResultScore), new PredictionDataForCalculatingScore.PredictionTeamData(HomeAway.Away, x.AwayClubResultScore)),
									x.Point)
								);
						});
						CalculatingScores(teamData);
					}
					// Repositioning and default selection run here whether or not they ran above.
					// With no rows, the main view is hidden instead.
					if (rows.Count > 0)
					{
						Table.Reposition();
						SelectDefaultRow();
					}
					else
					{
						MainView.SetActive(false);
					}
					LoaingPanel.Instance.HideLoading();
				}		
				else
				{
					Debug.LogWarning(error_message);
					LoaingPanel.Instance.HideLoading();
				}
			}
			catch
			{
				// Any exception during handling, including one from a null response, only hides
				// the loading panel.
				LoaingPanel.Instance.HideLoading();
			}
			
		}
		
		private void CalculatingScores(List<PredictionDataForCalculatingScore> _teamData)
		{
			// Entries are grouped by the exact point values 10, 7, 5, 3 and 2. Any other value
			// falls in no group and adds nothing to the total.
			var fixedConductobe = _teamData.Where(x => x.totalPoint == 10).Select(x => x);
			var fixConductOnSide = _teamData.Where(x => x.totalPoint == 7).Select(x => x);
			var floatConductobe = _teamData.Where(x => x.totalPoint == 5).Select(x => x);
			var floatConductOnSide = _teamData.Where(x => x.totalPoint == 3).Select(x => x);
			var fixTotalScore = _teamData.Where(x =>  x.totalPoint == 2).Select(x => x);
			// Each sum is the group size times its fixed value, so three 10-point entries give 30,
			// and an empty group gives 0.
			var winnerFix = fixedConductobe.Any() ? fixedConductobe.Sum(x => x.totalPoint) : 0;
			var winnerConduct = fixConductOnSide.Any() ? fixConductOnSide.Sum(x => x.totalPoint) : 0;
			var deltGoalFix = floatConductobe.Any() ? floatConductobe.Sum(x => x.totalPoint) : 0;
			var deltGoalConduct = floatConductOnSide.Any() ? floatConductOnSide.Sum(x => x.totalPoint) : 0;
			// For example, one entry in each group gives 10 + 7 + 5 + 3 + 2 = 27.
			var totalScore = deltGoalConduct + deltGoalFix + winnerConduct + winnerFix + (fixTotalScore != null ? fixTotalScore.Sum(x => x.totalPoint) : 0);
			// The 10-point count goes to the correct label, the 3-point count to one-side correct,
			// 7 to goal difference, 5 to win and loss, and 2 to wrong, followed by the total.
			myPredictionTabTitle.SetFloatTittles(fixedConductobe.Count().ToString(), floatConductOnSide.Count().ToString(), fixConductOnSide.Count().ToString(), floatConductobe.Count().ToString(), fixTotalScore.Count().ToString(), totalScore.ToString());
			
		}

		public void SelectDefaultRow()
		{
			// The view is made visible even with no rows. Clicking row 0 shows its details.
			MainView.SetActive(true);
			if (rows.Count > 0)
				rows[0].OnClick();
		}

		private void ResetMenu(Action callback)
		{
			// Clears the rows and stored club ids and passes the grid's children to ClearGrid
			// along with the callback.
			rows.Clear();
			ClearGrid(Table.GetChildList(), callback);
			predictionsIds.Clear();
		}

		/// <summary>
		/// Pairs the predicted and real score of one match with the points it earned, and each
		/// nested struct tags a score with its side.
		/// </summary>
		public struct PredictionDataForCalculatingScore
		{
			public string matchID;
			public PredictionData PredictionScore;
			public PredictionData ResultScore;
			public int totalPoint;
			public PredictionDataForCalculatingScore(string _matchID,PredictionData _predictionScore,PredictionData _resultScore,int _totalPoint)
			{
				matchID = _matchID;
				PredictionScore = _predictionScore;
				ResultScore = _resultScore;
				totalPoint = _totalPoint;
			}
			
			public struct PredictionTeamData
			{
				public HomeAway side;
				public int score;

				public PredictionTeamData(HomeAway _side,int _score)
				{
					side = _side;
					score = _score;
				}
			}
			public struct PredictionData
			{
				public PredictionTeamData Home;
				public PredictionTeamData Away;
				public PredictionData(PredictionTeamData _home,PredictionTeamData _away)
				{
					Home = _home;
					Away = _away;
				}
			}
		}
		
	}
}
