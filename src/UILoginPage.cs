/*
 * Fills the account and password fields from the values saved in PlayerPrefs, which come back
 * empty when nothing is saved, and hands the typed pair to LoginManager when the login button is
 * pressed; the register button opens the register page.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Login page: account and password, the login button and the way to the register page.
/// </summary>
public class UILoginPage : MonoBehaviour
{
    [SerializeField]
    private InputField mAccountInput;
    [SerializeField]
    private InputField mPasswordInput;
    [SerializeField]
    private Button mLoginButton;
    [SerializeField]
    private Button mRegisterButton;

    /// <summary>
    /// Set in Awake, so Instance returns the page that woke last, through which other code can
    /// refill the fields with LoadAccountAndPass.
    /// </summary>
    private static UILoginPage _instance;

    public static UILoginPage Instance()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
        mLoginButton.onClick.AddListener(HandlerLoginEvent);
        mRegisterButton.onClick.AddListener(OnClickRegister);
        LoadAccountAndPass(PlayerPrefs.GetString(Macro.USER_NAME), PlayerPrefs.GetString(Macro.USER_PSD));
    }

    public void LoadAccountAndPass(string account, string password)
    {
        mAccountInput.text = account;
        mPasswordInput.text = password;
    }

    public void HandlerLoginEvent()
    {
        LoginManager.GetInstance().LoginAccount(mAccountInput.text, mPasswordInput.text);
    }

    void OnClickRegister()
    {
        UIPageManager.OpenPage(UIPageManager.RegisterPagePath);
    }
}
