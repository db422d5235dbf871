/*
 * Shows a chat item for 2.5 seconds. ShowData turns a chat type, pack id and item id into either
 * an emoji sprite name or a localized message, then shows the matching widget. Each kind has its
 * own hide coroutine, and a new item of the same kind stops the pending one so the new item gets
 * the full 2.5 seconds. An emoji and a message can be visible at the same time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MessageRow:MonoBehaviour
{

    public UISprite Emoji;

    public UILabel Chat;

    private Coroutine chatCorutine;

    private Coroutine emojiCorutine;
    void Start()
    {
        Emoji.spriteName = String.Empty;
        Chat.gameObject.SetActive(false);

        // The emoji is shown and hidden through its parent object, here and in ShowEmoji and
        // HideEmoji.
        Emoji.transform.parent.gameObject.SetActive(false);
    }

    string Value(ChatTypeEnum type,int packId, int id)
    {
        switch (type)
        {
            case ChatTypeEnum.Emoji:
                // Emoji ids are padded to two digits, e.g. pack 3, id 7 gives "Emoji_03_07_On";
                // messages use unpadded ids as a localization key, e.g. "Chat_3_7".
                return "Emoji_" + packId.ToString("00") + "_" + id.ToString("00") + "_On";
            case ChatTypeEnum.Message:
                return Localization.Get("Chat_" + packId.ToString() + "_" + id.ToString());
            default:
                // Any other type gives null, and ShowData then shows nothing.
                return null;
        }
    }

    public void ShowData(ChatTypeEnum type, int packId, int id)
    {
        string data = Value(type, packId, id);
        switch (type)
        {
            case ChatTypeEnum.Emoji:
                ShowEmoji(data);
                break;
            case ChatTypeEnum.Message:
                ShowChat(data);
                break;
            default:
                break;
        }


    }

    private void ShowEmoji(string data)
    {
        // Stops the earlier hide so it cannot hide this new emoji early.
        if(emojiCorutine!=null)
            StopCoroutine(emojiCorutine);
        Emoji.transform.parent.gameObject.SetActive(true);
        Emoji.spriteName = data;
        emojiCorutine = StartCoroutine(HideEmoji());
    }

    IEnumerator HideEmoji()
    {
        yield return new WaitForSeconds(2.5f);

        Emoji.transform.parent.gameObject.SetActive(false);
    }

    private void ShowChat(string data)
    {
        if (chatCorutine != null)
            StopCoroutine(chatCorutine);
        Chat.gameObject.SetActive(true);
        Chat.text = data;
        chatCorutine = StartCoroutine(HideChat());
    }

    IEnumerator HideChat()
    {
        yield return new WaitForSeconds(2.5f);
        Chat.gameObject.SetActive(false);
    }
}
