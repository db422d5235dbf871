/*
 * Holds the home and away rows of the match the user is predicting, and sends the prediction.
 * PredictionRow.OnClick fills currentMatchID, the row IDs, flags, names and deadLineTime before
 * SubmitNewPrediction runs. After a successful submit and the dialog's OK, the match's entry is
 * removed from the current page's rows. refreshTable then destroys the selected row's GameObject,
 * repositions the table and selects a default row.
 */
namespace PredictionSystem
{
    using System.Collections;
    using TordeLix;
    using UnityEngine;

    public class PredictionNewMatch : MonoBehaviour
    {
        /// <summary>
        /// Match ID sent with the submit; PredictionRow.OnClick sets it when an ahead-match row is
        /// clicked.
        /// </summary>
        public int currentMatchID;

        [SerializeField] public AheadPredictionRow homePredictionRow;

        [SerializeField] public AheadPredictionRow awayPredictionRow;

        /// <summary>
        /// Compared against PublicManager.NowTime, so it uses the same time units;
        /// PredictionRow.OnClick copies it from the row.
        /// </summary>
        public long deadLineTime;
        private static PredictionNewMatch instance;

        /// <summary>
        /// Lazy scene lookup cached on first access, as in PredictionManager.Instance.
        /// </summary>
        public static PredictionNewMatch Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<PredictionNewMatch>();
                }
                    
                return instance;
            }
            set { instance = value; }
        }

        /// <summary>
        /// Home writes the home row; any other HomeAway value writes the away row.
        /// </summary>
        public void setPredictionNumber(HomeAway homeAway, int number)
        {
            if (homeAway == HomeAway.Home)
                homePredictionRow.predictionData.predictNumber = number;
            else
                awayPredictionRow.predictionData.predictNumber = number;
        }

        public void setTeamName(HomeAway homeAway, string name)
        {
            if (homeAway == HomeAway.Home)
                homePredictionRow.teamName.text = name;
            else
                awayPredictionRow.teamName.text = name;
        }

        /// <summary>
        /// Shows loading before checking the deadline. When the deadline has already passed,
        /// nothing is sent and loading is hidden again.
        /// </summary>
        public void SubmitNewPrediction()
        {
            LoaingPanel.Instance.ShowLoading();
            Debug.logger.Log(string.Format(
                "MatchId:{0} - HomeClubId:{1} - HomeClubScore:{2} - AwayClubId:{3} - AwayClubScore:{4} ",
                currentMatchID, homePredictionRow.id, homePredictionRow.numberDisk.selectedNumber,
                awayPredictionRow.id, awayPredictionRow.numberDisk.selectedNumber));
            if (deadLineTime > PublicManager.Instance.NowTime)
            {
                // Sends each row's club ID with the number currently selected on its numberDisk.
                VelroraKit.Instance.PredictedSubmit(currentMatchID, homePredictionRow.id,
                    homePredictionRow.numberDisk.selectedNumber, awayPredictionRow.id,
                    awayPredictionRow.numberDisk.selectedNumber, null, null, (status, response, error_message, code) =>
                    {
                        if (status || PredictionManager.Instance.offlineModeTest)
                        {
                            if (PredictionManager.Instance.offlineModeTest)
                            {
                                response = "Fake Response";
                            }

                            // Finds the submitted match among the current page's rows by its home
                            // and away club IDs; FindIndex gives -1 when no row matches.
                            var rowIndex = PredictionManager.Instance.currentPageManager.rows.FindIndex(
                                (x) => x.homeClubeId == homePredictionRow.id && x.awayClubeId == awayPredictionRow.id);
                            UnityEngine.Debug.Log(response);
                            LoaingPanel.Instance.HideLoading();
                            // The row is removed from rows and the table is refreshed only after
                            // the user presses OK.
                            DialogBoxUI.Show(Localization.Get("PredictionSubmit"), DialogBoxButton.Ok, delegate(bool button)
                            {
                                PredictionManager.Instance.currentPageManager.rows.RemoveAt(rowIndex);
                                StartCoroutine(refreshTable());
                            }, false);
                        }
                        else
                        {
                            // On failure the loading panel stays up until the dialog's button is
                            // pressed.
                            DialogBoxUI.Show(Localization.Get("HaveProblem"), DialogBoxButton.Ok, clickedButton =>
                            {
                                LoaingPanel.Instance.HideLoading();
                            },
                                false);
                        }
                    }, true, true);
            }
            else
            {
                LoaingPanel.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Unity's Destroy takes effect at the end of the current frame, so the wait lets
        /// Reposition lay out the table without the destroyed row. The cast requires the current
        /// page to be the ahead-match manager.
        /// </summary>
        IEnumerator refreshTable()
        {
            Destroy(PredictionManager.Instance.currentPageManager.selectedRow.gameObject);

            yield return new WaitForEndOfFrame();

            PredictionManager.Instance.currentPageManager.Table.Reposition();
            PredictionManager.Instance.currentPageManager.ScrollView.ResetPosition();
            ((AheadMatchPredictionManager) PredictionManager.Instance.currentPageManager).SelectDefaultRow();

            yield return null;
        }
    }
}
