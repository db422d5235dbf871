/*
 * Shared base for paged prediction lists built in an NGUI table. Subclasses call OnRequestStart
 * before a request and OnResponse in its callback; these toggle the loading row and the Requesting
 * flag, while CurPage and StopRequest track paging and OnStartMenu resets them. Rows are spawned
 * from RowObj through AddRow, and rowsManager keeps a single visual selection among them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TordeLix;
using Networking;
using PredictionModels;
using PredictionSystem;
using UI;
using UnityEngine;

public class BaseLeaderboardPrediction : MonoBehaviour
{
    public delegate void PredictionManagersOnEnable();

    public event PredictionManagersOnEnable onEnableEvent;

    [SerializeField]
    public List<PredictionRow> rows = new List<PredictionRow>();

    [SerializeField]
    public List<int> predictionsIds = new List<int>();

    public int eventID;
    public Transform LoadingRow;
    public UITable Table;
    public UIScrollView ScrollView;
    public GameObject MainView;
    public PredictionRow selectedRow;
    public GameObject RowObj;
    [HideInInspector] public int CurPage;
    [HideInInspector] public bool Requesting;
    [HideInInspector] public bool StopRequest;
    public Action Request;

    /// <summary>
    /// Raises onEnableEvent only when it has subscribers; the first enable while the ahead-match
    /// tab is selected clears the static first-time flag and skips the event that once.
    /// </summary>
    public void OnEnable()
    {
        if (onEnableEvent != null)
        {
            if (PredictionManager.showPredictionForFirstTime && PredictionManager.Instance.aheadMatchTab.value)
            {
                PredictionManager.showPredictionForFirstTime = false;
                return;
            }

            onEnableEvent();
        }
    }


    /// <summary>
    /// Destroys every grid entry except the loading row, then defers the callback to the end of the
    /// frame through Clear.
    /// </summary>
    public void ClearGrid(List<Transform> grid, Action callback)
    {
        for (var i = 0; i < grid.Count; i++)
        {
            if (LoadingRow != grid[i])
            {
                NGUITools.Destroy(grid[i].gameObject);
            }
        }

        StartCoroutine(Clear(callback));
    }

    public void DeleteRow(GameObject row)
    {
        Destroy(row);
        Table.Reposition();
    }

    IEnumerator Clear(Action callback)
    {
        yield return new WaitForEndOfFrame();
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Answering yes calls Request, so Request must be assigned before any error can be shown.
    /// </summary>
    public void ShowError(string error_message)
    {
        DialogBoxUI.Show(
            Localization.Get("ConnectionLost"),
            DialogBoxButton.YesNo,
            state =>
            {
                if (state)
                {
                    Request();
                }
                else
                {
                    Debug.logger.Log(error_message);
                }
            }
        );
    }

    /// <summary>
    /// Instantiates RowObj under the table and returns its T component, which is null when the
    /// prefab has none.
    /// </summary>
    public T AddRow<T>()
    {
        var obj = NGUITools.AddChild(Table.gameObject, RowObj);
        return obj.GetComponent<T>();
    }

    /// <summary>
    /// Records the new selection and switches every other row to its deselected look; the selected
    /// row's own highlight is left to the caller.
    /// </summary>
    public void rowsManager(PredictionRow _selectRow)
    {
        selectedRow = _selectRow;
        rows.ForEach(x =>
        {
            if (x != _selectRow)
            {
                x.deselection.SetActive(true);
                x.selectionHighlight.SetActive(false);
            }
        });
    }


    public void OnRequestStart()
    {
        if (LoadingRow != null)
        {
            LoadingRow.gameObject.SetActive(true);
        }

        // Repositioning here lays out the loading row that was just shown.
        Table.Reposition();

        Requesting = true;
    }

    public void OnResponse()
    {
        if (LoadingRow != null)
        {
            LoadingRow.gameObject.SetActive(false);
        }

        Requesting = false;
    }

    public void OnStartMenu()
    {
        CurPage = 0;
        StopRequest = false;
    }
}
