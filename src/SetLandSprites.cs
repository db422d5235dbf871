/*
 * Puts land sprites onto the landSprites renderers. The sprites are loaded from a Resources folder
 * that the current match chooses, and the land is adjusted for weather and side.
 */
using UnityEngine;

public class SetLandSprites : MonoBehaviour
{
    public SpriteRenderer[] landSprites;

    [ContextMenu("set")]
    public void set()
    {
        // The context-menu version always uses the offline set. It needs at least six sprites and
        // six renderers.
        var sprites = Resources.LoadAll<Sprite>("lands/offline_HR");

        for (int i = 0; i < 6; i++)
        {
            landSprites[i].sprite = sprites[i];
        }
    }

    void OnEnable()
    {
        Sprite[] sprites;
        // A null match name means the offline set. Otherwise the folder is "lands/" + StadiumLand
        // + "_HR".
        if (PublicManager.Instance.matchData.Name == null  )
        {
            sprites = Resources.LoadAll<Sprite>("lands/offline_HR");
        }
        else
        {
            sprites = Resources.LoadAll<Sprite>("lands/" + PublicManager.Instance.matchData.StadiumLand + "_HR");   
        }


        // When the weather is not sunny, renderer 0 is swapped for renderer 6, so landSprites
        // needs at least seven entries.
        if (PublicManager.Instance.matchData.Weather != WeatherEnum.Sunny)
        {
            this.landSprites[0].gameObject.SetActive(false);
            this.landSprites[6].gameObject.SetActive(true);
            this.landSprites[6].sprite = sprites[0];
            this.landSprites[1].sortingOrder = -4;
        }

        for (int i = 0; i < 6; i++)
        {
            landSprites[i].sprite = sprites[i];
        }

        // Offline away players get a z-mirrored land.
        if (PublicManager.Instance.matchType != MatchType.Online && PublicManager.Instance.MySide == Side.AwayTeam)
        {
            this.transform.localScale = new Vector3(1, 1, -1);
        }
    }


    [System.Serializable]
    public struct Land
    {
        public string name;
        public Sprite[] sprites;
    }
}
