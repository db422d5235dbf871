/*
 * Holds the UI parts of one team's prediction row: flag texture, team name, predicted and final
 * score labels, and a PredictionData whose predictNumber MyPredictionSelectedMatch sets by side.
 */
using PredictionModels;
using UnityEngine;
using TordeLix;


namespace PredictionSystem
{
	public class MyPredictionRow : MonoBehaviour
	{
		[HideInInspector] public int id;
		MyPredictionLeaderboardManager Panel;
		
		public UITexture flagUITexture;
		public UILabel teamName;
		public PredictionData predictionData;
		public UILabel predictedScore;
		public UILabel finalScore;

		public int EventRefreshSecound = 1;
		private Coroutine LeaderBoardTimer;
		public UIAtlas uiatlas;
		private UISpriteData uiSpritedata;
		
		public struct TeamsFlag
		{
			public int ID;
			public string Name;
		}
		
	}
}
