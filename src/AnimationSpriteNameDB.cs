/*
 * Collects, when Start runs, the names of the sprites in the attached UISprite's atlas that begin
 * with mPrefix into mSpriteNames, sorted. An empty or null mPrefix takes every sprite, and
 * ExecuteInEditMode lets this also run in the editor.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UISprite))]
public class AnimationSpriteNameDB : MonoBehaviour
{
    // Fields
    private UISprite mSprite;

    public string mPrefix;

    [HideInInspector]
    public List<string> mSpriteNames = new List<string>();

    // Methods
    private void Start()
    {
        if (mSprite == null)
        {
            mSprite = GetComponent<UISprite>();
        }
        // The list is cleared first so it holds only this run's matches, and it stays empty when
        // there is no sprite or no atlas.
        mSpriteNames.Clear();
        if (mSprite != null && mSprite.atlas != null)
        {
            List<UISpriteData> spriteList = mSprite.atlas.spriteList;
            int i = 0;
            for (int count = spriteList.Count; i < count; i++)
            {
                UISpriteData spriteData = spriteList[i];
                if (string.IsNullOrEmpty(mPrefix) || spriteData.name.StartsWith(mPrefix))
                {
                    mSpriteNames.Add(spriteData.name);
                }
            }
            mSpriteNames.Sort();
        }
    }
}
