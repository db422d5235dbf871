/*
 * Handles the news fetch result, drops the items the player has already read and rebuilds the
 * scrolling list of news rows. NewsServerRespond parses the response and loads the read IDs saved
 * under ShownNews in PlayerPrefs. It records the total count and then calls removeFromList to
 * build the rows. When isTrying is set, it also opens the news prompt, updates the counter label
 * and hides the loading panel. SaveShowedNews adds IDs to the same saved list, and the static
 * flags carry the fetch state between calls.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using System;
using UIController.Controller;

public class NewsController : MonoBehaviour
{
    static NewsController instance;
    /// <summary>
    /// Looked up once from PublicManager's news panel and then cached.
    /// </summary>
    public static NewsController Instance
    {
        get
        {
            if (instance == null)
                instance = PublicManager.Instance.newsPanel.GetComponent<NewsController>();
            return instance;
        }
    }

    public GameObject newsBriefPrefab;

    public GameObject tableOfScrollView;
    public List<News> newsListFromServer;
    public NewsWithArrayIndexStruct CurrentShowedNews;
    public List<int> listofShowedNewsID;
    public List<News> newsRow;
    public int allNewsCount;
    public string serverURL;
    public static bool isNewsLoaded;
    public static bool isTrying;

    public static bool newsPanelShowed = false;

    public enum iconEnum
    {
        info, warning, error, readed
    }
    public enum ActionTypeEnum
    {
        OpenURL,
    }

    /// <summary>
    /// Every call first clears the previous list, so after a failed fetch newsListFromServer is
    /// null and the counter shows 0.
    /// </summary>
    public static void NewsServerRespond(bool status, string response, string message, int code)
    {
        Instance.newsListFromServer = null;
        if (status)
        {
            Instance.newsListFromServer = Zipper<List<News>>.LoadData(response);
            // If this yields null, removeFromList replaces it with an empty list.
            Instance.listofShowedNewsID = JsonConvert.DeserializeObject<List<int>>(PlayerPrefs.GetString("ShownNews"));
            // Counted before read items are removed.
            Instance.allNewsCount = Instance.newsListFromServer.Count;
            Instance.removeFromList();

            if (isTrying)
            {
                PromptContorller.Instance.ShowNews();
                Instance.setCounterOfUIIcon(SimpleContorller.Instance.newsCountLabel);
                LoaingPanel.Instance.HideLoading();

                // Sends OnClick to the news button so the panel opens as if the player had tapped
                // it.
                SimpleContorller.Instance.NewsOut.SendMessage("OnClick");
            }
            isNewsLoaded = true;
        }
        else if (isTrying && !status)
        {
            // Choosing retry shows the loading panel again and refetches with this same method as
            // the callback, so the dialog can appear again on each further failure. Cancelling
            // hides the loading panel and clears the loaded flag.
            DialogBoxUI.Show(Localization.Get("SyncFail"), DialogBoxButton.OkCancel, (statButton) =>
            {
                if (statButton)
                {
                    LoaingPanel.Instance.ShowLoading();
                    TordeLix.Singleton<TordeLix.VelroraKit>.Instance.GetFile<string>(Market.mymarket.newsFetchURL, NewsServerRespond);
                }
                else
                {
                    LoaingPanel.Instance.HideLoading();
                    isNewsLoaded = false;
                }
            });
            PromptContorller.Instance.Hide();
        }
        else if (!status)
        {
            isNewsLoaded = false;

        }


    }
    /// <summary>
    /// Skips IDs that are already stored; each new ID rewrites the whole list to PlayerPrefs as
    /// JSON.
    /// </summary>
    public void SaveShowedNews(int newsIndex)
    {
        if (!listofShowedNewsID.Contains(newsIndex))
        {
            listofShowedNewsID.Add(newsIndex);
            PlayerPrefs.SetString("ShownNews", JsonConvert.SerializeObject(listofShowedNewsID));
        }
    }
    public void setCounterOfUIIcon(UILabel label)
    {
        // Counts only current items whose IDs are not saved as read, so IDs of items no longer sent
        // are ignored.
        label.text = newsListFromServer == null ? (0).ToString() : newsListFromServer.FindAll(n => !listofShowedNewsID.Contains(n.NewsID)).Count.ToString();
    }
    /// <summary>
    /// Each 0–255 channel of a custom colour is divided by 255, because Color takes components from
    /// 0 to 1.
    /// </summary>
    public Color iconStructToColor(iconEnum icon)
    {
        Color color = new Color();
        switch (icon)
        {
            case iconEnum.info:
                color = Color.white;
                break;
            case iconEnum.warning:
                color = new Color(219f / 255, 166f / 255, 27f / 255);
                break;
            case iconEnum.error:
                color = Color.red;
                break;
            case iconEnum.readed:
                color = new Color(128f / 255, 163f / 255, 180f / 255);
                break;
            default:
                color = Color.white;
                break;
        }
        return color;
    }
    public void removeFromList()
    {
        if (Instance.listofShowedNewsID != null)
        {
            // For each saved ID, removes the first item that has that ID. An ID with no matching
            // item leaves the list unchanged.
            Instance.listofShowedNewsID.ForEach(x => Instance.newsListFromServer.Remove(Instance.newsListFromServer.Find(y => y.NewsID == x)));

        }
        else
        {

            Instance.listofShowedNewsID = new List<int>();
        }

        // Old rows are destroyed first, so repeated fetches do not stack duplicate rows.
        NGUITools.DestroyChildren(Instance.tableOfScrollView.transform);
        for (int i = 0; i < Instance.newsListFromServer.Count; i++)
        {
            var newsRow = NGUITools.AddChild(Instance.tableOfScrollView, Instance.newsBriefPrefab);
            NewsRow newsTemp = newsRow.GetComponent<NewsRow>();

            newsTemp.title.fontSize = 52;

            newsTemp.title.text = Instance.newsListFromServer[i].Message.title;
            newsTemp.newsData = Instance.newsListFromServer[i];

            // The body preview keeps at most the first three parts split at '>', each followed by
            // a newline, so "a>b>c>d" shows a, b and c on separate lines.
            var splitedBody = Instance.newsListFromServer[i].Message.body.Split('>');

            newsTemp.body.text = string.Empty;
            for (int j = 0; j < (splitedBody.Length < 3 ? splitedBody.Length : 3); j++)
            {
                newsTemp.body.text += splitedBody[j] + "\n";
            }
            // Action type 0 opens a URL: the row's Btn1_Back button gets the action and the button
            // group is shown. A missing or other type leaves the buttons as the prefab has them.
            if (newsTemp.newsData.Action.type != null && int.Parse(newsTemp.newsData.Action.type) == 0)
            {

                var btn = newsTemp.buttonParent.transform.Find("Btn1_Back").GetComponent<UIButton>();

                EventDelegate.Set(btn.onClick, () =>
                {
                    Application.OpenURL(newsTemp.newsData.Action.action);
                });
                newsTemp.buttonParent.gameObject.SetActive(true);

            }

            newsTemp.title.color = Instance.iconStructToColor((iconEnum)newsTemp.newsData.Message.icon);
        }
        Instance.tableOfScrollView.GetComponent<UITable>().repositionNow = true;
    }
}
