/*
 * Shows one news item; ShowNews shrinks and recolours the title as read and, unless the item is
 * forced, saves its ID so later fetches drop it.
 */
using Newtonsoft.Json;
using UIController.Controller;
using UnityEngine;

public class NewsRow : MonoBehaviour
{
    public UILabel title;
    public UILabel body;

    public GameObject buttonParent;

    public News newsData;


    public void ShowNews(News news)
    {
        title.fontSize = 50;
        title.color = NewsController.Instance.iconStructToColor(NewsController.iconEnum.readed);
        if (!newsData.Force)
        {

            NewsController.Instance.SaveShowedNews(news.NewsID);
        }
    }

}
