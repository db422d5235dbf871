using System;
using UnityEngine;

/// <summary>
/// A message box with a text input: the answer gives the button's result and the typed text.
/// </summary>
public class InputBoxUI : MonoBehaviour
{
    public static InputBoxUI Instance;

    public GameObject panel;
    public UILabel messageLabel;
    public UIInput input;
    public UIButton negativeButton;
    public UILabel positiveLabel;
    public UILabel negativeLabel;

    Action<bool, string> onResult;
    bool keepOpen, requireText;

    void Awake()
    {
        Instance = this;
        panel.SetActive(false);
    }

    /// <summary>
    /// keepOpen leaves the box on screen after an answer; requireText refuses a positive answer
    /// while the input is empty.
    /// </summary>
    public static void Show(string message, DialogBoxButton buttons, Action<bool, string> onResult, bool keepOpen = false, bool requireText = false)
    {
        Instance.onResult = onResult;
        Instance.keepOpen = keepOpen;
        Instance.requireText = requireText;
        Instance.messageLabel.text = message;
        Instance.input.value = string.Empty;
        DialogBoxUI.ButtonTexts(buttons, out string positive, out string negative);
        Instance.positiveLabel.text = Localization.Get(positive);
        Instance.negativeLabel.text = negative == null ? string.Empty : Localization.Get(negative);
        Instance.negativeButton.gameObject.SetActive(negative != null);
        Instance.panel.SetActive(true);
    }

    public void OnPositiveClick()
    {
        if (requireText && string.IsNullOrEmpty(input.value)) return;
        if (!keepOpen) Hide();
        if (onResult != null) onResult(true, input.value);
    }

    public void OnNegativeClick()
    {
        if (!keepOpen) Hide();
        if (onResult != null) onResult(false, input.value);
    }

    public void Hide()
    {
        panel.SetActive(false);
    }
}
