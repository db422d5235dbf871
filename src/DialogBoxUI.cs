using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The message box: Show puts the text on the panel with the buttons of the given kind; the
/// positive button (Ok, Yes, Send) answers true, the negative one (Cancel, No, Later, Return)
/// false. A Show while a box is open waits until that one is answered.
/// </summary>
public class DialogBoxUI : MonoBehaviour
{
    public static DialogBoxUI Instance;
    public static bool isShown;

    public GameObject panel;
    public UILabel messageLabel;
    public UIButton positiveButton;
    public UILabel positiveLabel;
    public UIButton negativeButton;
    public UILabel negativeLabel;

    class Request
    {
        public string message;
        public DialogBoxButton buttons;
        public Action<bool> onResult;
        public bool keepOpen;
    }

    readonly Queue<Request> waiting = new Queue<Request>();
    Request current;

    void Awake()
    {
        Instance = this;
        isShown = false;
        panel.SetActive(false);
    }

    /// <summary>
    /// keepOpen leaves the box on screen after an answer, for a caller that closes it itself.
    /// </summary>
    public static void Show(string message, DialogBoxButton buttons, Action<bool> onResult = null, bool keepOpen = false)
    {
        Instance.waiting.Enqueue(new Request { message = message, buttons = buttons, onResult = onResult, keepOpen = keepOpen });
        if (!isShown) Instance.ShowNext();
    }

    void ShowNext()
    {
        if (waiting.Count == 0) return;
        current = waiting.Dequeue();
        messageLabel.text = current.message;
        ButtonTexts(current.buttons, out string positive, out string negative);
        positiveLabel.text = Localization.Get(positive);
        negativeLabel.text = negative == null ? string.Empty : Localization.Get(negative);
        negativeButton.gameObject.SetActive(negative != null);
        panel.SetActive(true);
        isShown = true;
    }

    /// <summary>
    /// The localization keys of the two buttons; a null negative key means a single button.
    /// </summary>
    public static void ButtonTexts(DialogBoxButton buttons, out string positive, out string negative)
    {
        switch (buttons)
        {
            case DialogBoxButton.OkCancel: positive = "Ok"; negative = "Cancel"; break;
            case DialogBoxButton.Yes: positive = "Yes"; negative = null; break;
            case DialogBoxButton.YesNo: positive = "Yes"; negative = "No"; break;
            case DialogBoxButton.Send: positive = "Send"; negative = null; break;
            case DialogBoxButton.SendLater: positive = "Send"; negative = "Later"; break;
            case DialogBoxButton.SendReturn: positive = "Send"; negative = "Return"; break;
            case DialogBoxButton.OkLater: positive = "Ok"; negative = "Later"; break;
            default: positive = "Ok"; negative = null; break;
        }
    }

    public void OnPositiveClick()
    {
        Answer(true);
    }

    public void OnNegativeClick()
    {
        Answer(false);
    }

    void Answer(bool result)
    {
        var answered = current;
        if (answered == null) return;
        if (!answered.keepOpen) HidePanel();
        if (answered.onResult != null) answered.onResult(result);
    }

    public void HidePanel()
    {
        current = null;
        panel.SetActive(false);
        isShown = false;
        ShowNext();
    }
}
