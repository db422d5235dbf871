/*
 * Shows one achievement: the entry's name selects the sprite and its info text fills the label.
 */
using UnityEngine;

public class AchievmetnRow : MonoBehaviour {


    public UISprite achivement;
    public UILabel info;

    public void SetRow(AchievmentData data)
    {
        achivement.spriteName = data.name;
        info.text = data.info;
    }
}
