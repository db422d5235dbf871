using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// An event, match or club picture sent by the server as a Base64 PNG. The decoded sprite is kept
/// out of the JSON, so a cached banner is decoded again after loading.
/// </summary>
public class EncodedBanner
{
    public EventImageType type;
    /// <summary>
    /// The built-in art this banner is drawn on; the cards place their pucks by it.
    /// </summary>
    public BannerDefaultImage defaultImage;
    /// <summary>
    /// Base64 of the PNG bytes.
    /// </summary>
    public string image;

    [JsonIgnore]
    public Sprite sprite;

    /// <summary>
    /// Builds the sprite once; a banner without image data keeps a null sprite.
    /// </summary>
    public void Decode()
    {
        if (sprite != null || string.IsNullOrEmpty(image))
        {
            return;
        }

        // LoadImage resizes the 1x1 placeholder to the decoded picture, which is used whole with a
        // centred pivot.
        Texture2D texture = new Texture2D(1, 1);
        texture.LoadImage(Convert.FromBase64String(image));
        sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Decodes every banner of a list; a null list does nothing.
    /// </summary>
    public static void DecodeAll(List<EncodedBanner> banners)
    {
        if (banners == null)
        {
            return;
        }

        foreach (var banner in banners)
        {
            banner.Decode();
        }
    }
}
