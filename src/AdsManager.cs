/*
 * Shows ad sprites and an ad URL for the current match, using PublicManager's ad data and match
 * state. ActiveAds finds the match's entry, stores its AdsId list, writes its URL to both text
 * meshes and activates this object. If the object was inactive, activating it makes Unity run
 * OnEnable, which fills the renderers. Outside AdPractice, OnEnable relies on AdsId having been
 * set by an earlier ActiveAds call.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdsManager : MonoBehaviour
{

    public SpriteRenderer[] AdsSpritesRendrer;
    public Sprite DefaultAds;
    public TextMesh AdsUrlLeft;
    public TextMesh AdsUrlRight;
    /// <summary>
    /// Indexes into ADSData.AdsSprites, one per renderer slot; filled only by ActiveAds.
    /// </summary>
    private List<int> AdsId;

    public void ActiveAds()
    {

        if (PublicManager.Instance.AdsData != null)
        {
            foreach (var item in PublicManager.Instance.AdsData.AdsInMatch)
            {
                // FindIndex returns -1 when the current match id is absent from this entry's
                // MatchId list, so only entries listing the match are used.
                if (item.MatchId.FindIndex(x => x == PublicManager.Instance.matchData.id) != -1)
                {
                    AdsId = item.AdsId;
                    AdsUrlLeft.text = item.AdsUrl;
                    AdsUrlRight.text = item.AdsUrl;
                    gameObject.SetActive(true);
                    // Stops at the first matching entry, so if a match id appears in several
                    // entries, the earliest one decides the ads and URL.
                    break;
                }
            }
        }
    }


    void OnEnable()
    {
        if (PublicManager.Instance.AdsData != null)
        {
            if (PublicManager.Instance.matchType == MatchType.AdPractice)
            {
                // In AdPractice matches, every one of the four renderers shows sprite 0.
                // DefaultAds is used only when that sprite reference is null.
                for (int i = 0; i < 4; i++)
                {
                    if (PublicManager.Instance.AdsData.AdsSprites[0] != null)
                    {
                        AdsSpritesRendrer[i].sprite = PublicManager.Instance.AdsData.AdsSprites[0];

                    }
                    else
                    {
                        AdsSpritesRendrer[i].sprite = DefaultAds;

                    }

                }
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    // Maps slot to sprite through AdsId. For example, AdsId [2,0,1,3] puts sprite
                    // 2 on renderer 0 and sprite 0 on renderer 1. Exactly the first four AdsId
                    // entries are read.
                    AdsSpritesRendrer[i].sprite = PublicManager.Instance.AdsData.AdsSprites[AdsId[i]];
                }
            }
        }
        else
        {
            // With no ad data, every renderer in the array gets DefaultAds, not just the first
            // four used by the other branches.
            for (var i = 0; i < AdsSpritesRendrer.Length; i++)
            {
                AdsSpritesRendrer[i].sprite = DefaultAds;
            }
        }


    }
}
