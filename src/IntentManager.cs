using UnityEngine;

/// <summary>
/// Opens the game's social pages by their public web address; on the phone the system hands the
/// link to the Telegram or Instagram app when it is installed.
/// </summary>
public static class IntentManager
{
    public static void JoinTelegramChannel(string channelId)
    {
        Application.OpenURL("https://t.me/" + channelId);
    }

    public static void OpenInstagramPage(string page)
    {
        Application.OpenURL("https://www.instagram.com/" + page + "/");
    }
}
