/*
 * Holds ad data read with Newtonsoft.Json: per-match ad assignments, a version and base64 image
 * strings. On first read it turns the image strings into Unity sprites and then reuses that list.
 * JsonIgnore keeps the sprite list out of serialization.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System;

public class ADSData
{


    public List<AdsInMatches> AdsInMatch;
    public int version;
    public List<String> AdsRowData;
    [JsonIgnore]
    private List<Sprite> adsSprites;

    [JsonIgnore]
    public List<Sprite> AdsSprites {
        get
        {
            // The list is built only while the backing field is null, so each base64 string is
            // decoded once per ADSData instance and later reads return the same list in AdsRowData
            // order.
            if(adsSprites == null) {
                adsSprites = new List<Sprite>();
                for (int i = 0; i < AdsRowData.Count; i++)
                {
                    byte[] imageBytes = Convert.FromBase64String(AdsRowData[i]);
                    Texture2D tex = new Texture2D(1, 1);
                    tex.LoadImage(imageBytes);
                    // Each sprite covers the 92x41 pixel area at the texture origin, with a
                    // centered pivot and 200 pixels per unit, so it is 0.46 by 0.205 world units
                    // whatever the decoded image size.
                    AdsSprites.Add(Sprite.Create(tex,new Rect(0,0,92,41),Vector2.one * 0.5F,200));
                }
            }

            return adsSprites;
        }
        
    }


}

public class AdsInMatches
{
    public List<int> MatchId;
    public List<int> AdsId;
    public string AdsUrl;
}
