/*
 * Fills a table row's title, value and avatar; the shorter SetRow overloads update only the
 * leading fields and leave the others as they were.
 */
using UnityEngine;

public class DynamicTableRow : MonoBehaviour
{
    public UILabel title;
    public UILabel value;
    public UI2DSprite avatar;

    public void SetRow(string rowTitle, string rowValue, Sprite rowAvatar)
    {
        title.text = rowTitle;
        value.text = rowValue;
        avatar.sprite2D = rowAvatar;
    }

    public void SetRow(string rowTitle, string rowValue)
    {
        title.text = rowTitle;
        value.text = rowValue;
    }

    public void SetRow(string rowTitle)
    {
        title.text = rowTitle;
    }
}
