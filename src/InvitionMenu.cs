/*
 * Runs the invite screen: it picks the coin graphic by language, shares a fixed text through
 * Telegram or SMS, and submits an entered invite code through VelroraKit. When a submit succeeds,
 * the Invited parameter is saved through PublicManager.UpdateParameter, and after that returns the
 * code-entry section is hidden and the other section moved up. Start applies the same hiding when
 * Invited is already set.
 */
using TordeLix;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class InvitionMenu : MonoBehaviour
{
    public UIInput InviteCode;
    public GameObject FarsiCoin;
    public GameObject EnCoin;
    public GameObject InvitionSection;
    public GameObject InviteSection;
    void Start()
    {
        PrepareLabel();
        if (PublicManager.Instance.Parameters2.Invited.LocalValue)
        {
            DisableInvitionSection();
        }
    }

    /// <summary>
    /// Exactly one of the two coin objects is active, chosen by whether the current language is
    /// "Farsi".
    /// </summary>
    void PrepareLabel()
    {
        FarsiCoin.SetActive(Localization.language == "Farsi");
        EnCoin.SetActive(Localization.language != "Farsi");
    }

    /// <summary>
    /// The same fixed text is used for both the Telegram and the SMS share.
    /// </summary>
    string GetShareText()
    {
        return "تست متن";
    }

    public void OnTelegramClick()
    {
        Debug.Log("InvShareMsg");
        ShareText(GetShareText());
    }

    public void OnSmsClick()
    {
        Debug.Log("InvShareMsg");
        Sms(GetShareText());
    }

    public void OnMoreDetailClick()
    {
        PromptContorller.Instance.ShowInviteRows();
    }

    /// <summary>
    /// An empty code returns before the loading panel is shown. Otherwise the panel stays up until
    /// InviteCallback runs.
    /// </summary>
    public void OnSubmitInviteCodeClick()
    {
        if (string.IsNullOrEmpty(InviteCode.value))
            return;

        LoaingPanel.Instance.ShowLoading();
        VelroraKit.Instance.SetMyInviteCode(InviteCode.value,InviteCallback);
    }

    /// <summary>
    /// Moves the remaining section to y = -165 to fill the space left by the hidden input.
    /// </summary>
    void DisableInvitionSection()
    {
        InviteSection.SetActive(false);
        InvitionSection.transform.localPosition = new Vector3(0,-165,0);
    }

    void SaveInvitedState()
    {
        LoaingPanel.Instance.ShowLoading();
        // The same callback is passed for success and failure, so the section is hidden whichever
        // way the save ends.
        PublicManager.Instance.UpdateParameter(PublicManager.Instance.Parameters2.Invited.SetUpdateValue(true, ParameterOperationEnum.Replace), OnDataCallback, OnDataCallback);
    }

    /// <summary>
    /// A failure with code 400 shows nothing. Any other failure offers a retry, which resubmits the
    /// current input value.
    /// </summary>
    void InviteCallback(bool status, string response,string message, int code)
    {
        if (status)
        {
           SaveInvitedState();
        }
        else
        {
            if(code != 400)
                DialogBoxUI.Show(Localization.Get("ConnectionLost"), DialogBoxButton.YesNo, (state) =>
                {
                    if (state)
                    {
                        OnSubmitInviteCodeClick();
                    }
                    else
                    {
                        Debug.Log(message);
                    }
                });
        }

        LoaingPanel.Instance.HideLoading();
    }

    void OnDataCallback()
    {
        LoaingPanel.Instance.HideLoading();
        DisableInvitionSection();
    }

    /// <summary>
    /// Any url is appended on a new line, and the result becomes the body of an sms: URI opened by
    /// the platform.
    /// </summary>
    private void Sms(string message, string url = null)
    {
        if (url != null)
        {
            message += "\n" + url;
        }
        url = string.Format("sms:?body={0}", message);

        Application.OpenURL(url);
    }

    /// <summary>
    /// Builds an Android ACTION_SEND intent of type text/plain aimed at the Telegram package and
    /// starts it from Unity's current activity. This relies on AndroidJavaClass, so it only runs on
    /// Android.
    /// </summary>
    private void ShareText(string message, string url = null)
    {
        if (url != null)
        {
            message += "\n" + url;
        }

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);
        intentObject.Call<AndroidJavaObject>("setPackage", "org.telegram.messenger");//TelegramPackageName
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    /// <summary>
    /// Deactivates the whole menu object.
    /// </summary>
    public void OnFinishTween()
    {
        this.gameObject.SetActive(false);
    }

}
