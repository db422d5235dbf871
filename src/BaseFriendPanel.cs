/*
 * Shared base for paged friend lists shown in an NGUI table. A subclass adds its fetch method to
 * Request, and Update calls it again for the next page whenever the scroll bar reaches the bottom.
 * Each fetch calls OnRequestStart before its web call and OnResponse in its callback. The
 * Requesting flag these toggle keeps a second request from starting. StopRequest halts paging
 * until OnStartMenu resets it along with the page counter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TordeLix;

public class BaseFriendPanel : MonoBehaviour
{
    public Transform LoadingRow;
    public UITable Table;
    public UIScrollBar ScrollBar;
    public GameObject RowObj;

    [HideInInspector]
    public int CurPage;

    [HideInInspector]
    public bool Requesting = false, StopRequest = false;

    /// <summary>
    /// Subclasses add their fetch here; Update and ShowError's retry both reuse it with the current
    /// CurPage.
    /// </summary>
    public System.Action Request;

    public void ClearGrid(List<Transform> grid, System.Action callback)
    {
        for (int i = 0; i < grid.Count; i++)
        {
            // The loading row sits in the same table and is kept, so it can be shown again for
            // later pages.
            if (LoadingRow != grid[i])
            {
                NGUITools.Destroy(grid[i].gameObject);
            }
        }
        ScrollBar.value = 0;
        // Destroy only takes effect after the current frame's update, so the callback waits for
        // the end of the frame, when the old rows are gone.
        StartCoroutine(Clear(callback));
    }

    public void DeleteRow(GameObject row)
    {
        Destroy(row);
        Table.Reposition();
    }

    IEnumerator Clear(System.Action callback)
    {
        yield return new WaitForEndOfFrame();

        if (callback != null)
        {
            callback();
        }
    }

    public void ShowError(string error_message)
    {
        DialogBoxUI.Show(Localization.Get("ConnectionLost"), DialogBoxButton.YesNo, (bool state) =>
        {
            if (state)
            {
                Request();
            }
            else
            {
                Debug.logger.Log(error_message);
            }
        });
    }

    public T AddRow<T>()
    {
        return NGUITools.AddChild(Table.gameObject, RowObj).GetComponent<T>();
    }


    void Update()
    {
        // Example: page 0 is loaded; scrolling to the bottom sets the value to 1, so CurPage
        // becomes 1 and page 1 is requested. Requesting then blocks further calls until the
        // response arrives.
        if (ScrollBar.value == 1 && !StopRequest && !Requesting)
        {
            CurPage++;

            if (LoadingRow != null)
            {
                // Moves the loading row below the existing rows so it shows at the end of the
                // list.
                LoadingRow.SetAsLastSibling();
            }

            Request();
        }
    }

    public void OnRequestStart()
    {
        if (LoadingRow != null)
        {
            LoadingRow.gameObject.SetActive(true);
        }
        Table.Reposition();
        Requesting = true;
    }

    public void OnResponse()
    {
        // For the first page, the scroll bar is put back at the top and refreshed at once.
        if (CurPage == 0)
        {
            ScrollBar.value = 0;
            ScrollBar.ForceUpdate();
        }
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
