/*
 * Represents one match row in a prediction list. Fill stores the owning manager and the club IDs,
 * and for a PredictionMatchModel or PredictionMineModel it gives each flag its own material copy
 * with a texture loaded from Resources by lowercase club name. OnClick branches on the manager's
 * runtime type. Ahead-match rows load this match into the shared PredictionNewMatch, restart the
 * deadline countdown and request the most-predicted score; my-prediction rows show either the
 * before-match or the after-match panel. Every click then marks the row selected and passes it to
 * the manager's rowsManager.
 */
namespace PredictionSystem
{
    using System;
    using System.Linq;
    using UnityEngine;
    using TordeLix;
    using PredictionModels;

    public class PredictionRow : MonoBehaviour
    {
        public UIAtlas flagAtlas;
        /// <summary>
        /// Used for the type check in OnClick and for rowsManager; Panel is the reference that gets
        /// cast. PredictionManager's callback passes the same object for both.
        /// </summary>
        private BaseLeaderboardPrediction rowManager;

        /// <summary>
        /// Holds the model given to Fill; OnClick casts it to the type that matches its branch.
        /// </summary>
        public PredictionBaseModel BaseRowItems;

        /// <summary>
        /// Templates only: Fill copies each one with new Material, so setting a row's flag texture
        /// leaves the shared asset unchanged.
        /// </summary>
        public Material HomeMaterialPrefab;

        public Material AwayMaterialPrefab;

        public int listIndex;
        public int homeClubeId;
        public int awayClubeId;
        private BaseLeaderboardPrediction Panel;
        public FlagData home;
        public FlagData away;
        public GameObject selectionHighlight;
        public GameObject deselection;
        /// <summary>
        /// Set only for PredictionMatchModel rows; OnClick copies it into PredictionNewMatch and
        /// starts the countdown with it.
        /// </summary>
        public long deadLineTime;

        /// <summary>
        /// The model type is compared exactly with GetType, so a subclass of either model matches
        /// neither branch, and only the managers and club IDs get set.
        /// </summary>
        public void Fill(PredictionBaseModel predictionBase, int _homeClubeId, int _awayClubeId,
            BaseLeaderboardPrediction panel, BaseLeaderboardPrediction _rowManager, int _listIndex)
        {
            rowManager = _rowManager;
            Panel = panel;
            homeClubeId = _homeClubeId;
            awayClubeId = _awayClubeId;

            if (predictionBase.GetType() == typeof(PredictionModels.PredictionMatchModel))
            {
                BaseRowItems = (PredictionMatchModel) predictionBase;

                var BaseManager = (PredictionMatchModel) predictionBase;
                home.flagMaterial = new Material(HomeMaterialPrefab);
                away.flagMaterial = new Material(AwayMaterialPrefab);
                // The path is "Textures/Flags/" plus the lowercased club name, so "Spain" loads
                // "Textures/Flags/spain". Resources.Load gives null when no such asset exists,
                // which leaves the flag without a texture.
                home.flagMaterial.mainTexture =
                    (Texture) Resources.Load("Textures/Flags/" + BaseManager.HomeClubName.ToLower(), typeof(Texture));
                away.flagMaterial.mainTexture =
                    (Texture) Resources.Load("Textures/Flags/" + BaseManager.AwayClubName.ToLower(), typeof(Texture));
                home.flagTexure.material = home.flagMaterial;
                away.flagTexure.material = away.flagMaterial;
                home.name = BaseManager.HomeClubName;
                away.name = BaseManager.AwayClubName;

                deadLineTime = BaseManager.PredictionDeadline;

                listIndex = _listIndex;
                
            }
            else if (predictionBase.GetType() == typeof(PredictionModels.PredictionMineModel))
            {
                BaseRowItems = (PredictionModels.PredictionMineModel) predictionBase;

                var BaseManager = (PredictionMineModel) predictionBase;
                home.flagMaterial = new Material(HomeMaterialPrefab);
                away.flagMaterial = new Material(AwayMaterialPrefab);
                home.flagMaterial.mainTexture =
                    (Texture) Resources.Load("Textures/Flags/" + BaseManager.HomeClubName.ToLower(), typeof(Texture));
                away.flagMaterial.mainTexture =
                    (Texture) Resources.Load("Textures/Flags/" + BaseManager.AwayClubName.ToLower(), typeof(Texture));
                home.flagTexure.material = home.flagMaterial;
                away.flagTexure.material = away.flagMaterial;
                home.name = BaseManager.HomeClubName;
                away.name = BaseManager.AwayClubName;

                listIndex = _listIndex;
            }
        }

        /// <summary>
        /// If the manager is neither ahead-match nor my-prediction, only the selection visuals and
        /// rowsManager run.
        /// </summary>
        public void OnClick()
        {
            if (rowManager.GetType() == typeof(AheadMatchPredictionManager))
            {
                Debug.Log(string.Empty);
                var RowManager = (AheadMatchPredictionManager) Panel;
                // Stops the previous countdown before starting one for this row's deadline. The
                // coroutine is started and stopped on the panel, so any row can stop it.
                if (RowManager.PredictionTimer != null)
                {
                    RowManager.StopCoroutine(RowManager.PredictionTimer);
                    RowManager.PredictionTimer = null;
                }

                // Copies this match's ID, club IDs, flag textures and localized team names into
                // the shared PredictionNewMatch so SubmitNewPrediction sends this match.
                var matchid = ((PredictionMatchModel) BaseRowItems).id;
                ((AheadMatchPredictionManager) Panel).predictionNewMatch.currentMatchID = matchid;
                RowManager.predictionNewMatch.homePredictionRow.id =
                    ((PredictionMatchModel) BaseRowItems).HomeClubId;
                RowManager.predictionNewMatch.awayPredictionRow.id =
                    ((PredictionMatchModel) BaseRowItems).AwayClubId;
                RowManager.predictionNewMatch.homePredictionRow.flagUITexture.mainTexture =
                    home.flagTexure.mainTexture;
                RowManager.predictionNewMatch.awayPredictionRow.flagUITexture.mainTexture =
                    away.flagTexure.mainTexture;
                RowManager.predictionNewMatch.homePredictionRow.teamName.text = Localization.Get(home.name);
                RowManager.predictionNewMatch.awayPredictionRow.teamName.text = Localization.Get(away.name);
                // Clears any numbers picked for the previously selected match.
                RowManager.predictionNewMatch.homePredictionRow.numberDisk.resetDisk();
                RowManager.predictionNewMatch.awayPredictionRow.numberDisk.resetDisk();
                RowManager.predictionNewMatch.deadLineTime = deadLineTime;
                Debug.Log("<color=#0F0F0F>" +
                          RowManager.predictionNewMatch.deadLineTime + "</color>");
                // The handle is stored on the panel so the next click can stop this countdown.
                RowManager.PredictionTimer =
                    RowManager.StartCoroutine(RowManager.ChangeLeaderBoardTimer(deadLineTime));

                VelroraKit.Instance.MostPredicted(matchid, (status, response, error_message, code) =>
                {
                    if (status || PredictionManager.Instance.offlineModeTest)
                    {
                        int tempResponseIndex = 0;
                        if (PredictionManager.Instance.offlineModeTest)
                        {
                            response = PredictionModels.FillJsonOffline.fillListJson((PredictionModels.FillJsonOffline.PredictionModelType.Most)).Cast<PredictionModels.MostPredictionModel>().ToList();
                            // Offline mode picks a random entry index from 0 to 2, because
                            // Random.Range with int arguments excludes the maximum; online it
                            // always uses the first entry.
                            tempResponseIndex = UnityEngine.Random.Range(0, 3);
                        }
                        
                        
                        if (response.Count > 0)
                        {
                            // Shows the score as "home - away"; for example, scores 2 and 1 give
                            // "2 - 1". An empty list shows "-".
                            RowManager.mostPredictionTextRow.MostPredictionFloat.text = response[tempResponseIndex].HomeClubScore + " - " + response[tempResponseIndex].AwayClubScore;
                        }
                        else
                        {
                            RowManager.mostPredictionTextRow.MostPredictionFloat.text = "-";
                        }
                        
                    }
                    else
                    {
                        // On failure the most-predicted label keeps whatever text it had before.
                        DialogBoxUI.Show(Localization.Get("ConnectionError"),
                            DialogBoxButton.OkCancel,
                            stat =>
                            {
                            });
                    }
                }, true, true);
            }
            else if (rowManager.GetType() == typeof(MyPredictionLeaderboardManager))
            {
                var RowManager = (MyPredictionLeaderboardManager) Panel;
                RowManager.predictionNewMatch.homePredictionRow.id =
                    ((PredictionModels.PredictionMineModel) BaseRowItems).HomeClubId;
                RowManager.predictionNewMatch.awayPredictionRow.id =
                    ((PredictionModels.PredictionMineModel) BaseRowItems).AwayClubId;
                RowManager.predictionNewMatch.homePredictionRow.flagUITexture.mainTexture =
                    home.flagTexure.mainTexture;
                RowManager.predictionNewMatch.awayPredictionRow.flagUITexture.mainTexture =
                    away.flagTexure.mainTexture;
                RowManager.predictionNewMatch.homePredictionRow.teamName.text = Localization.Get(home.name);
                RowManager.predictionNewMatch.awayPredictionRow.teamName.text = Localization.Get(away.name);

                // A Point of -1 means the match has no result yet, so the before-match panel shows
                // the predicted scores and the date. Any other value shows the after-match panel
                // with predicted and final scores, the date and the points.
                if (((PredictionModels.PredictionMineModel) BaseRowItems).Point == -1)
                {
                    RowManager.beforeMatchTextRow.gameObject.SetActive(true);
                    RowManager.afterMatchTextRow.gameObject.SetActive(false);
                    RowManager.beforeMatchTextRow.HomeScoreFloat.text =
                        ((PredictionModels.PredictionMineModel) BaseRowItems).HomeClubPredictedScore.ToString();
                    RowManager.beforeMatchTextRow.AwayScoreFloat.text =
                        ((PredictionModels.PredictionMineModel) BaseRowItems).AwayClubPredictedScore.ToString();
					
                    RowManager.beforeMatchTextRow.SetFloatTittles(
                        ((PredictionModels.PredictionMineModel) BaseRowItems).HomeClubPredictedScore.ToString()
                        ,
                        ((PredictionModels.PredictionMineModel) BaseRowItems).AwayClubPredictedScore.ToString(),
                        ((PredictionModels.PredictionMineModel) BaseRowItems).OccurrenceDate.ToString());
                }
                else
                {
                    RowManager.afterMatchTextRow.MyHomeScoreFloat.text =
                        ((PredictionModels.PredictionMineModel) BaseRowItems).HomeClubPredictedScore.ToString();
                    RowManager.afterMatchTextRow.FinalHomeScoreFloat.text =
                        ((PredictionModels.PredictionMineModel) BaseRowItems).HomeClubResultScore.ToString();
                    RowManager.afterMatchTextRow.MyAwayScoreFloat.text =
                        ((PredictionModels.PredictionMineModel) BaseRowItems).AwayClubPredictedScore.ToString();
                    RowManager.afterMatchTextRow.FinalAwayScoreFloat.text =
                        ((PredictionModels.PredictionMineModel) BaseRowItems).AwayClubResultScore.ToString();
                    RowManager.afterMatchTextRow.matchDateTextRow.SetFloatTittles(
                        ((PredictionModels.PredictionMineModel) BaseRowItems).OccurrenceDate.ToString());
                    RowManager.afterMatchTextRow.ScoreFloat.text =
                        ((PredictionModels.PredictionMineModel) BaseRowItems).Point.ToString();
                    RowManager.beforeMatchTextRow.gameObject.SetActive(false);
                    RowManager.afterMatchTextRow.gameObject.SetActive(true);
                }
            }

            // Shows this row as selected, then hands it to the manager's rowsManager.
            selectionHighlight.SetActive(true);
            deselection.SetActive(false);
            rowManager.rowsManager(this);
        }
    }
}
