using UnityEngine;

/// <summary>
/// On a menu panel: when the panel is shown it becomes the panel the menu returns to (through its
/// activator), and the market may show the event welcome when an event is open.
/// </summary>
public class SetThisLastPanel : MonoBehaviour
{
    public UIPlayTween activator;

    void OnEnable()
    {
        if (activator != null)
        {
            SimpleContorller.Instance.SetLastPanel(activator);
        }

        Market.mymarket.SetThisLastPanel_OnEnable(PublicManager.Instance.VersionDataEventIndex != -1);
    }
}
