/*
 * Opens and closes a social panel with a UIPlayTween and opens social pages through IntentManager.
 * isPanelOpen remembers the last direction played so that the toggle alternates.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialNetWorkManager : MonoBehaviour
{
    /// <summary>
    /// Starts false, so the first toggle opens the panel.
    /// </summary>
    private bool isPanelOpen;
    public UIPlayTween socialPanel;

    public void ToggleSocialPanel()
    {
        if (isPanelOpen)
        {
            CloseSoacialNetworkPanel();
        }
        else
        {
            OpenSoacialNetworkPanel();
        }
    }

    public void OpenSoacialNetworkPanel()
    {
        socialPanel.Play(true);
        isPanelOpen = true;
    }

    public void CloseSoacialNetworkPanel()
    {
        socialPanel.Play(false);
        isPanelOpen = false;
    }


    public void OpenTelegramPage()
    {
        IntentManager.JoinTelegramChannel("EXAMPLE_CHANNEL_ID");
    }

    public void OpenInstagramPage()
    {
        IntentManager.OpenInstagramPage("example_page");
    }
}
