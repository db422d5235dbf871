/*
 * Runs a step-by-step tutorial panel: it shows one sprite per entry in imageIndices together with
 * a localized caption. Paging is either by the Next button or, with autoSwipe, by a repeating
 * timer. OnNextClicked moves currentIndex forward. SetImage draws the entry at the current index
 * or, past the end, closes the panel or reveals Close. OnCloseClicked stops the timer, sets the
 * static isSeen flag, hides the panel and runs the optional callback.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class SubscriptionTutorialManager : MonoBehaviour
{
    [HideInInspector]
    public List<int> imageIndices = new List<int>();
    List<int> LablesIndex = new List<int>();
    public int currentIndex;
    public static bool isSeen = false;

    public bool autoSwipe = false;
    public int autoSwipeSecound;
    public GameObject close;
    public GameObject next;
    public UISprite image;
    public UILabel imageLabel;
    public Action callback = null;
    public string keyPrefix;

    /// <summary>
    /// Every time the panel is enabled it goes back to the first image, with Next shown and Close
    /// hidden.
    /// </summary>
    public void OnEnable()
    {
        currentIndex = 0;
        SetImage();
        next.SetActive(true);
        close.SetActive(false);
    }

    private void Start()
    {
        Market.mymarket.SubscriptionTutorialManager_start();
        LoaingPanel.Instance.HideLoading();
        if (imageIndices != null)
        {
            close.SetActive(autoSwipe);
            next.SetActive(!autoSwipe);

            SetImage();

            if (autoSwipe)
            {
                // The first call comes after autoSwipeSecound seconds, then one every
                // autoSwipeSecound seconds until OnCloseClicked cancels it.
                InvokeRepeating("OnNextClicked", autoSwipeSecound, autoSwipeSecound);
            }
        }
        else
        {
            OnCloseClicked();
        }
    }

    private void SetImage()
    {
        if (currentIndex < imageIndices.Count)
        {
           
            // The caption key is offset by one from the index: at currentIndex 2 the key ends in
            // "Subs_Tut_01".
            string key = Localization.Get(keyPrefix + "Subs_Tut_0" + (currentIndex-1).ToString());
            
            image.spriteName = "SubsTut_0" + imageIndices[currentIndex];

            // If the lookup returns the key string itself, the caption is left empty instead of
            // showing the raw key.
            imageLabel.text = keyPrefix + "Subs_Tut_0" + (currentIndex-1).ToString() == key ? string.Empty : key ;
        }
        else if (autoSwipe)
        {
            OnCloseClicked();
        }
        else
        {
            close.SetActive(true);
        }
    }

    public void OnCloseClicked()
    {
        if (autoSwipe)
        {
            CancelInvoke("OnNextClicked");
        }

        isSeen = true;
        gameObject.SetActive(false);
        if (callback != null)
        {
            callback();
        }
    }

    public void OnNextClicked()
    {
        currentIndex++;
        if (currentIndex < imageIndices.Count)
        {
            if (currentIndex == imageIndices.Count - 1)
            {
                close.SetActive(true);
                next.SetActive(false);
            }

            SetImage();
        }
        else if (autoSwipe)
        {
            // With autoSwipe, the next timer tick raises -1 to 0 and shows the first image again,
            // so the slides loop.
            currentIndex = -1;
        }
    }

}
