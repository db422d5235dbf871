/*
 * Writes one leaderboard entry into a row's labels, either from a model or from separate values.
 * Both paths show ranks 1 to 3 as an avatar sprite with an empty rank label, rank 0 as a dash, and
 * any other rank as its number. The row passed by ref, not necessarily this one, receives the
 * text, and the two managers are only stored.
 */
using UnityEngine;

namespace PredictionSystem
{
    public class LeaderboardPredictionRow : MonoBehaviour
    {
        private BaseLeaderboardPrediction rowManager;

        private BaseLeaderboardPrediction Panel;

        public PredictionRankManager controller;

        public UILabel
            ranklable,
            NickNameLable,
            predictionCountLable,
            scoreLable;

        public UISprite AvatarSprite;

        /// <summary>
        /// Does nothing unless the model's runtime type is exactly PredictionLeaderboardModel; an
        /// instance of a subclass fails the GetType comparison.
        /// </summary>
        public void Fill(PredictionModels.PredictionBaseModel predictionBase, ref LeaderboardPredictionRow leaderBoardRow,
            BaseLeaderboardPrediction panel, BaseLeaderboardPrediction _rowManager)
        {
            rowManager = _rowManager;
            Panel = panel;

            if (predictionBase.GetType() == typeof(PredictionModels.PredictionLeaderboardModel))
            {
                PredictionModels.PredictionLeaderboardModel model = (PredictionModels.PredictionLeaderboardModel)predictionBase;


                if (model.Rank > 0 && model.Rank <= 3)
                {
                    leaderBoardRow.ranklable.text = string.Empty;
                    // Rank 2, for example, selects the sprite LeaderBoard_avatar_2.
                    leaderBoardRow.AvatarSprite.spriteName = "LeaderBoard_avatar_" + model.Rank;
                    leaderBoardRow.AvatarSprite.gameObject.SetActive(true);
                }
                else
                {
                    if (model.Rank == 0)
                    {
                        leaderBoardRow.ranklable.text = "-";
                    }
                    else
                    {
                        // Negative ranks also end up here and show as their number.
                        leaderBoardRow.ranklable.text = model.Rank.ToString();
                    }

                    leaderBoardRow.AvatarSprite.gameObject.SetActive(false);
                }

                leaderBoardRow.NickNameLable.text = model.NickName;
                leaderBoardRow.predictionCountLable.text = model.PredictionCount.ToString();
                leaderBoardRow.scoreLable.text = model.Point.ToString();
            }
        }

        /// <summary>
        /// Applies the same display rules as Fill, with rank, name, count and points passed in
        /// directly.
        /// </summary>
        public void FillMyRank(int rank, string nickName, int predictionCount, int point,
            ref LeaderboardPredictionRow leaderBoardRow,
            BaseLeaderboardPrediction panel, BaseLeaderboardPrediction _rowManager)
        {
            rowManager = _rowManager;
            Panel = panel;

            if (rank > 0 && rank <= 3)
            {
                leaderBoardRow.ranklable.text = string.Empty;
                leaderBoardRow.AvatarSprite.spriteName = "LeaderBoard_avatar_" + rank;
                leaderBoardRow.AvatarSprite.gameObject.SetActive(true);
            }
            else
            {
                if (rank == 0)
                {
                    leaderBoardRow.ranklable.text = "-";
                }
                else
                {
                    leaderBoardRow.ranklable.text = rank.ToString();
                }

                leaderBoardRow.AvatarSprite.gameObject.SetActive(false);
            }

            leaderBoardRow.NickNameLable.text = nickName;
            leaderBoardRow.predictionCountLable.text = predictionCount.ToString();
            leaderBoardRow.scoreLable.text = point.ToString();
        }
    }
}
