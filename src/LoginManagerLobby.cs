using UnityEngine;

public sealed partial class LoginManager
{
    private const string LastGameKey = "LastGame";

    /// <summary>
    /// Store skins of the new bank API; this build has none.
    /// </summary>
    internal bool showSkin3 = false;

    /// <summary>
    /// This build sells chips through the store, which the bank page path leads to.
    /// </summary>
    private bool m_IsNewApi = true;
    private bool m_ShowSkin2 = false;
    private bool m_IsWebui = false;
    private int[] m_PurchasedList = null;

    /// <summary>
    /// Set for an account the server bars from buying.
    /// </summary>
    public bool IsCanNotBuy { get; set; }

    /// <summary>
    /// This build sells chips through the store, so the take-in page may offer to buy more.
    /// </summary>
    public bool IsShopAppUserOrIAP3Open()
    {
        return true;
    }

    /// <summary>
    /// True on the skin-6 server, which counts chips in hundreds; this build has none.
    /// </summary>
    public bool IsSkin6Server()
    {
        return false;
    }

    /// <summary>
    /// Skin 6, variant 2; this build has none.
    /// </summary>
    public static bool IsSkin6_2()
    {
        return false;
    }

    /// <summary>
    /// The game title that replaces "PF" in renamed product ids; null keeps the default ids.
    /// </summary>
    public string GetTransGameName()
    {
        return null;
    }

    internal bool isNewApi()
    {
        return m_IsNewApi;
    }

    internal bool showSkin2()
    {
        return m_ShowSkin2;
    }

    /// <summary>
    /// True when the program runs as a web page, which plays the downloaded title music.
    /// </summary>
    public bool GetIsWebui()
    {
        return m_IsWebui;
    }

    /// <summary>
    /// Game ids the player bought, as the login reply lists them; null when it lists none.
    /// </summary>
    internal int[] GetPurchasedList()
    {
        return m_PurchasedList;
    }

    /// <summary>
    /// The game the player entered last.
    /// </summary>
    internal int GetLastGame()
    {
        return PlayerPrefs.GetInt(LastGameKey, 0);
    }

    internal static void SetLastGame(int gameId)
    {
        PlayerPrefs.SetInt(LastGameKey, gameId);
    }

    /// <summary>
    /// The account belongs to a group: its tables show no cashier.
    /// </summary>
    public bool IsInGroup()
    {
        return mAccountBaseInfo != null && mAccountBaseInfo.isInGroup;
    }

    /// <summary>
    /// The server has accepted a login.
    /// </summary>
    public bool IsLogined()
    {
        return mAccountBaseInfo != null;
    }

    /// <summary>
    /// Logged in as a guest: no account of one's own is saved on this device (a registered
    /// account is saved and fills the login page).
    /// </summary>
    public bool IsLoginGuest()
    {
        return IsLogined() && string.IsNullOrEmpty(PlayerPrefs.GetString(Macro.USER_NAME));
    }
}
