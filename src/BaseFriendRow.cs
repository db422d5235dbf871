/*
 * Holds the avatar, name label and button label shared by friend-list rows, with helpers that set
 * the avatar sprite and switch the action button's text and clickability.
 */
using System;
using UnityEngine;
using TordeLix;

[Serializable]
public class FriendRowBaseItemClass
{
    public UISprite Avatar;
    public UILabel NickName;
    public UILabel BtnLabel;
}

public class BaseFriendRow : MonoBehaviour
{
    public FriendRowBaseItemClass BaseRowItems;

    [HideInInspector]
    public int UserId;

    public void FillAvatar(string avatarId)
    {
        // A non-empty id is parsed as an index into AvatarList.AvatarName, and a non-numeric id
        // makes int.Parse throw; a null or empty id uses the default sprite.
        if (!string.IsNullOrEmpty(avatarId))
            BaseRowItems.Avatar.spriteName = AvatarList.AvatarName[int.Parse(avatarId)];
        else
            BaseRowItems.Avatar.spriteName = "Avatar_Player_0";
    }

    public void SetActiveButton(string key, bool active)
    {
        UILocalize BtnLabel = BaseRowItems.BtnLabel.GetComponent<UILocalize>();
        BtnLabel.key = key;
        // Turning the UILocalize off and on again makes it reapply its key, so the label shows the
        // new text at once.
        BtnLabel.enabled = false;
        BtnLabel.enabled = true;
        // The button is looked up on the label's parent, so the label must sit directly under its
        // UIButton.
        UIButton ActionBtn = BaseRowItems.BtnLabel.transform.parent.GetComponent<UIButton>();
        ActionBtn.isEnabled = active;
    }
}
