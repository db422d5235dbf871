/*
 * Shows one room in the monitor list as a label and a 20-second countdown. Below 10 seconds it
 * turns red and pulses once. At zero it sets Remove, which PhotonReporter checks to destroy the
 * row and hide that room.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PhotonReporterRow : MonoBehaviour
{

    public Text MatchType;
    public Text Timer;
    [HideInInspector]
    public bool Remove = false;
    Image Background;
    bool ColorCheck = false;
    /// <summary>
    /// Countdown in seconds, starting at 20 for every row.
    /// </summary>
    float TimeLeft = 20;


    /// <summary>
    /// creating one row
    /// </summary>
    public void FillOnInit(int matchType)
    {
        MatchType.text = GetGameType(matchType);
        Background = GetComponent<Image>();
    }
    void Update()
    {
        // A finished row stops updating and waits for PhotonReporter to destroy it.
        if (Remove)
            return;

        if (TimeLeft > 0)
        {
            TimeLeft -= Time.deltaTime;
            // The int cast truncates, so 9.7 seconds shows as "9".
            Timer.text = ((int)TimeLeft).ToString();
            SetColor();
        }
        else
        {
            OnTimeFinish();
        }
    }

    void SetColor()
    {
        // Runs once per row: the background fades to red over 1 second, and the timer scales to
        // 1.5 and back every half second with no end.
        if (!ColorCheck && TimeLeft < 10)
        {
            ColorCheck = true;
            Background.DOColor(Color.red, 1);
            Timer.transform.DOScale(1.5f, 0.5f).SetLoops(-1, LoopType.Yoyo);
            Timer.color = Color.white;
            MatchType.color = Color.white;
        }
    }

    /// <summary>
    /// Maps known type ids to display labels. Any other id returns an empty string.
    /// </summary>
    private string GetGameType(int leageId)
    {
        string type = string.Empty;

        switch (leageId)
        {
            case 1:
                type = "Dubai - 100";
                break;
            case 2:
                type = "Turkey - 500";
                break;
            case 3:
                type = "Iran - 1000";
                break;
            case 4:
                type = "France - 5000";
                break;
            case 5:
                type = "Italy - 15000";
                break;
            case 6:
                type = "Germany - 50000";
                break;
            case 7:
                type = "England - 500000";
                break;
            case 8:
                type = "Germany - 1500000";
                break;
            case 11:
                type = "Event 1 - 200";
                break;
            case 12:
                type = "Event 2 - 1000";
                break;
            case 13:
                type = "Event 3 - 5000";
                break;
        }

        return type;
    }

    void OnTimeFinish()
    {
        Remove = true;
    }



}
