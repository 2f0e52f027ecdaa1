/*
 * Sends the four typed fields to LoginManager.Register when confirm is pressed and pops the page
 * when close is pressed; the page itself checks none of the fields.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register page: a new account's name, password, e-mail and phone.
/// </summary>
public class UIRegisterPage : MonoBehaviour
{
    [SerializeField]
    private InputField mAccountInput;
    [SerializeField]
    private InputField mPasswordInput;
    [SerializeField]
    private InputField mEmailInput;
    [SerializeField]
    private InputField mPhoneInput;
    [SerializeField]
    private Button mConfirmButton;
    [SerializeField]
    private Button mCloseButton;

    void Awake()
    {
        mConfirmButton.onClick.AddListener(OnClickConfirm);
        mCloseButton.onClick.AddListener(OnClickClose);
    }

    void OnClickConfirm()
    {
        // The fields go as typed, empty ones included, and what follows the reply is up to
        // LoginManager.
        LoginManager.GetInstance().Register(mAccountInput.text, mPasswordInput.text, mEmailInput.text, mPhoneInput.text);
    }

    void OnClickClose()
    {
        UIPageManager.PopPage(UIPageManager.RegisterPagePath);
    }
}
