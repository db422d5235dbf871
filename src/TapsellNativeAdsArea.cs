/*
 * Displays a Tapsell native banner ad inside a Unity UI panel. Start shows or hides each child
 * element according to its show flag. SetTapsellNativeAdsAreaData fills only the flagged elements
 * from the ad and wires the click area to the ad's click handler. ShowNativeAd and HideNativeAd
 * toggle the whole panel.
 */
using UnityEngine;

using UnityEngine.UI;


using UnityEngine.EventSystems;

using System.IO;

using TapsellSDK;



public class TapsellNativeAdsArea : MonoBehaviour
{

    [HideInInspector]
    public Text title;
    [HideInInspector]
    public Text description;
    [HideInInspector]
    public Text invite;

    [HideInInspector]
    public Image landscape;
    [HideInInspector]
    public Image portrait;
    [HideInInspector]
    public Image icon;

    [HideInInspector]
    public Button clickArea;

    public bool showTitle;
    public bool showDescription;
    public bool showInvite;
    public bool showLandscape;
    public bool showPortrait;
    public bool showIcon;




    public void SetTapsellNativeAdsAreaData(TapsellNativeBannerAd tapsellNativeAd)
    {

        if (showTitle)
        {
            title.text = System.Collections.Fa.faConvert(tapsellNativeAd.getTitle());
        }


        if (showDescription)
        {
            description.text = System.Collections.Fa.faConvert(tapsellNativeAd.getDescription());
        }




        if (showInvite)
        {
            invite.text = System.Collections.Fa.faConvert(tapsellNativeAd.getCallToAction());
        }

        if (showLandscape)
        {
            landscape.sprite = ConvertToSprite(tapsellNativeAd.getLandscapeBannerImage());
        }


        if (showPortrait)
        {
            portrait.sprite = ConvertToSprite(tapsellNativeAd.getPortraitBannerImage());
        }


        if (showIcon)
        {
            icon.sprite = ConvertToSprite(tapsellNativeAd.getIcon());
        }

        // Listeners are cleared first, so a panel reused for several ads forwards a click only to
        // the latest ad.
        clickArea.onClick.RemoveAllListeners();
        clickArea.onClick.AddListener(tapsellNativeAd.onClicked);

    }

    public void HideNativeAd()
    {
        gameObject.SetActive(false);
        Debug.Log("Action: onHideNativeAdsAction");
    }

    public void ShowNativeAd()
    {
        gameObject.SetActive(true);
        Debug.Log("Action: onShowNativeAdsAction");
    }



    /// <summary>
    /// Builds a sprite covering the whole texture with its pivot at the bottom-left corner. A null
    /// texture throws when its width is read, so every image flag that is set needs the ad to
    /// supply that image.
    /// </summary>
    public Sprite ConvertToSprite(Texture2D texture)
    {
         return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
    }
    
  

    /// <summary>
    /// Visibility is fixed from the flags at start. All six UI references must be assigned even
    /// when their flag is false, since each one is dereferenced here.
    /// </summary>
    void Start()

    {
        title.gameObject.SetActive(showTitle);
        description.gameObject.SetActive(showDescription);
        invite.gameObject.SetActive(showInvite);
        landscape.gameObject.SetActive(showLandscape);
        portrait.gameObject.SetActive(showPortrait);
        icon.gameObject.SetActive(showIcon);
    }


}
