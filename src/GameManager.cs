/*
 * Holds session-wide state for the GameManager singleton (first-login flag, CDN SN, player info,
 * JSON config and bundle data, base wager, auto-spin flag) behind plain getters and setters, and
 * chooses the machine check list for the running app. Init starts the localization, login and
 * lobby managers and then resolves the check list from Application.identifier, so isCheckList and
 * getGameNameParameter rely on Init having run. GetLocalizedMessage and ShowMessage turn message
 * values into text the same way: numeric strings become localized text keys, other strings pass
 * through, and "0" yields empty text. ShowMessage closes an open page of the requested type before
 * opening a box or tip page with the new text.
 */
using System;
using UnityEngine;

public partial class GameManager : LMMonoSingleton<GameManager>
{
    /// <summary>
    /// Public field; GetFirstLogin and SetFirstLogin read and write this same value.
    /// </summary>
    public bool mFirstLogin;
    string m_sCdnSn = string.Empty;    //本次连线的CDNSN码，可能是domain，可能是IP，取决于服务器的相关配置
    PlayerInfo m_playerInfo;
    JosnConfigData m_jsonConfigData;
    AssetBundleJson m_jsonBundleData;
    /// <summary>
    /// Base wager returned by GetBaseWager; it starts at 2 until SetBaseWager changes it.
    /// </summary>
    int mWager = 2;
    bool m_bAutoSpinState = true;  //是否处于自动播放

    /// <summary>
    /// Assigned only by applyCheckGameList, so it stays null until Init has run.
    /// </summary>
    string[] mCheckNameArray;  //機台列表
    string[] mCheckModelArray;//機台模式列表

    internal string[] getGameNameParameter()//機台列表
    {
        return mCheckNameArray;
    }

    /// <summary>
    /// The three managers are initialized in this order before the check list is chosen.
    /// </summary>
    public void Init()
    {
        LocManager.GetInstance().Init();
        LoginManager.GetInstance().Init();
        LobbyManager.GetInstance().Init();

        initCheckGameList();
    }

    /// <summary>
    /// Searches four package tables in a fixed order (Dragon Android, Dragon iOS, XiYou Android,
    /// XiYou iOS), and the first match returns at once. The matching index selects the same row of
    /// that platform's mCheckGameList, so each package table must line up row for row with it.
    /// Example: if the identifier equals PlatDragonConfig.mPackageIOS[2], the list becomes
    /// PlatDragonConfig.mCheckGameList[2].
    /// </summary>
    private void initCheckGameList()
    {
        string appIdentifier = Application.identifier;
        for (int i = 0; i < PlatDragonConfig.mPackageID.Length; i++)
        {
            if (PlatDragonConfig.mPackageID[i].CompareTo(appIdentifier) == 0)
            {
                applyCheckGameList(i, PlatDragonConfig.mCheckGameList);
                return;
            }
        }
        for (int i = 0; i < PlatDragonConfig.mPackageIOS.Length; i++)
        {
            if (PlatDragonConfig.mPackageIOS[i].CompareTo(appIdentifier) == 0)
            {
                applyCheckGameList(i, PlatDragonConfig.mCheckGameList);
                return;
            }
        }
        for (int i = 0; i < PlatXiYouConfig.mPackageID.Length; i++)
        {
            if (PlatXiYouConfig.mPackageID[i].CompareTo(appIdentifier) == 0)
            {
                applyCheckGameList(i, PlatXiYouConfig.mCheckGameList);
                return;
            }
        }
        for (int i = 0; i < PlatXiYouConfig.mPackageIOS.Length; i++)
        {
            if (PlatXiYouConfig.mPackageIOS[i].CompareTo(appIdentifier) == 0)
            {
                applyCheckGameList(i, PlatXiYouConfig.mCheckGameList);
                return;
            }
        }
        // No table matched, so row 0 of the XiYou list serves as the default.
        applyCheckGameList(0, PlatXiYouConfig.mCheckGameList);
    }

    private void applyCheckGameList(int index, string[][] newArr)
    {
        // Stores a reference to the row itself, so later changes to that row show up here too.
        mCheckNameArray = newArr[index];
    }

    /// <summary>
    /// Linear search for an exact match. It returns false when nothing matches and logs the result
    /// on every call.
    /// </summary>
    internal bool isCheckList(string gameName)
    {
        bool isCheck = false;
        for (int i = 0; i < mCheckNameArray.Length; i++)
        {
            if (mCheckNameArray[i].CompareTo(gameName) == 0)
            {
                isCheck = true;
                break;
            }
        }
        Debug.Log("----------------have game --------" + isCheck);
        return isCheck;
    }

    /// <summary>
    /// Checks membership in the list from getGameMode using Equals. A null list gives false rather
    /// than an exception.
    /// </summary>
    internal bool isCheckMode(string gameName)
    {
        string[] gameList = getGameMode();
        bool isCheck = false;
        if (gameList != null)
        {
            for (int i = 0; i < gameList.Length; i++)
            {
                if (gameList[i].Equals(gameName))
                {
                    isCheck = true;
                    break;
                }
            }
        }
        return isCheck;
    }
    ///////////////////////////////////////////////////////////////////
    // 域名Get Set
    ///////////////////////////////////////////////////////////////////

    public JosnConfigData GetJosnConfig()
    {
        return m_jsonConfigData;
    }

    public void SetJosnConfig(JosnConfigData jsonData)
    {
        m_jsonConfigData = jsonData;
    }

    public void SetJsonBundle(AssetBundleJson jsonData)
    {
        m_jsonBundleData = jsonData;
    }

    public AssetBundleJson GetJsonBundle()
    {
        return m_jsonBundleData;
    }

    public bool GetFirstLogin()
    {
        return mFirstLogin;
    }

    public void SetFirstLogin(bool firstOpen)
    {
        mFirstLogin = firstOpen;
    }

    public void SetCDNSN(string cdnsn)
    {
        m_sCdnSn = cdnsn;
    }

    public string GetCDNSN()
    {
        return m_sCdnSn;
    }

    public PlayerInfo GetPlayerInfo() { return m_playerInfo; }
    public void SetPlayerInfo(PlayerInfo value) { m_playerInfo = value; }

    public int GetBaseWager() { return mWager; }
    public void SetBaseWager(int value) { mWager = value; }

    public bool GetAutoSpinState() { return m_bAutoSpinState; }
    public void SetAutoSpinState(bool value) { m_bAutoSpinState = value; }

    //Dialog类型
    public enum EnDialogType { enType_Box, enType_Tip }

    /// <summary>
    /// Null, empty and "0" all give an empty string. A value that parses as an int, e.g. "15", is
    /// cast to KEY and looked up through LocManager. Any other text, e.g. "Timeout", is returned
    /// unchanged.
    /// </summary>
    public static string GetLocalizedMessage(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return string.Empty;
        }
        string node_message = string.Empty;
        if (value != "0")
        {
            int nMsgCode = 0;
            if (int.TryParse(value, out nMsgCode))
            {
                node_message = LocManager.GetInstance().GetText((global::KEY)nMsgCode);
            }
            else
            {
                node_message = value;
            }
        }
        return node_message;
    }

    /// <summary>
    /// 弹出对话框
    /// </summary>
    public static void ShowMessage(string value, EnDialogType enType_, string sPlus = "")
    {
        switch (enType_)
        {
            case EnDialogType.enType_Box:
                // If the same dialog type is already open it is closed first, then opened again
                // below with the new text.
                if (UIPageManager.IsPageOpen(UIPageManager.MessageBoxPagePath))
                {
                    UIPageManager.PopPage(UIPageManager.MessageBoxPagePath);
                }
                break;
            case EnDialogType.enType_Tip:
                if (UIPageManager.IsPageOpen(UIPageManager.TipsPagePath))
                {
                    UIPageManager.PopPage(UIPageManager.TipsPagePath);
                }
                break;
            default:
                break;
        }

        // The title is always the localized notice title, and only the message box uses it.
        string strTitle = LocManager.GetInstance().GetText(global::KEY.KEY_NOTICE_TITLE);
        string node_message = string.Empty;

        // Same conversion as GetLocalizedMessage: "0" leaves the text empty, numeric strings are
        // looked up by KEY, and anything else is shown verbatim.
        if (value != "0")
        {
            int nMsgCode = 0;
            if (int.TryParse(value, out nMsgCode))
            {
                node_message = LocManager.GetInstance().GetText((global::KEY)nMsgCode);
            }
            else
            {
                node_message = value;
            }
        }
        // sPlus is placed in front of the message. For example, sPlus "Code 7: " with value
        // "Failed" shows "Code 7: Failed".
        if (!string.IsNullOrEmpty(sPlus))
        {
            node_message = sPlus + node_message;
        }


        // An enum value outside the two cases closes nothing in the first switch and shows nothing
        // here.
        switch (enType_)
        {
            case EnDialogType.enType_Box:
                ShowMessageBox(strTitle, node_message);
                break;
            case EnDialogType.enType_Tip:
                ShowTipMessage(node_message);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 弹出对话框
    /// </summary>
    /// <param name="message"></param>
    private static void ShowTipMessage(string message)
    {
        GameObject go_tipPage = UIPageManager.OpenPage(UIPageManager.TipsPagePath);
        if (go_tipPage != null)
        {
            var tPage = go_tipPage.GetComponent<UITipsPage>();
            if (tPage != null)
                tPage.ShowTipPage(message, 1f);
        }
    }

    /// <summary>
    /// 弹出对话框
    /// </summary>
    /// <param name="title"></param>
    /// <param name="message"></param>
    private static void ShowMessageBox(string title, string message)
    {
        GameObject go_msgPage = UIPageManager.OpenPage(UIPageManager.MessageBoxPagePath);
        if (go_msgPage != null)
        {
            UIMessageBoxPage messageBox = go_msgPage.GetComponent<UIMessageBoxPage>();
            if (messageBox != null)
            {
                messageBox.ShowMessageBox(UIMessageBoxPage.enMessageBoxType.enMessageBoxType_OK, title, message, o => {
                    onMessageBoxConfirm();
                });
            }
        }
    }
    /// <summary>
    /// Pops the message box page by path, which closes the box opened by ShowMessageBox.
    /// </summary>
    private static void onMessageBoxConfirm()
    {
        UIPageManager.PopPage(UIPageManager.MessageBoxPagePath);
    }
}
