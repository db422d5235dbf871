using System;
using UnityEngine;

/// <summary>
/// The phone-number page of the login: its input, and the state mark shown once a number is typed.
/// </summary>
public class IntegratedLogin : MonoBehaviour
{
    [Serializable]
    public class PhonePanel
    {
        public UIInput Input;
        public UIWidget State;
    }

    public static IntegratedLogin Instance;

    public PhonePanel LoginPanel;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        bool filled = !string.IsNullOrEmpty(LoginPanel.Input.value);
        if (LoginPanel.State.gameObject.activeSelf != filled)
            LoginPanel.State.gameObject.SetActive(filled);
    }

    /// <summary>
    /// A phone number is eleven digits, as 09121234567.
    /// </summary>
    public bool CheckValidationPhone()
    {
        return ValidatorHelper.checkPhone(LoginPanel.Input.value);
    }

    public static void Hide()
    {
        Instance.gameObject.SetActive(false);
    }
}
