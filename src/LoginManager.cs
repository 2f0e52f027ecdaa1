/*
 * Works out which channel build is running by matching Application.identifier against the known
 * package ids, caches the result in static fields, and sets the skin, layout and iOS flags from
 * it. Init clears session data and attaches the server message handlers. The request methods
 * (login, register, ad URL, fixed room, language) serialize a JSON command and send it through
 * g_netMessage. The handlers then store the server's reply (account, game list, server list,
 * feature switches) or open UI pages and load app states. Init has to run before replies arrive,
 * because that is where the handlers are attached, and OnDestroy detaches the same seven.
 */
using ClientProto;
using UnityEngine;
using DG.Tweening;
using PelriRel.PBCommonProtoESLive;
using System;

/// <summary> 登陆 </summary>
public sealed partial class LoginManager : LMMonoSingleton<LoginManager>
{
    /// <summary>
    /// 渠道包类型
    /// </summary>
    enum TargetApkName
    {
        /// <summary>
        /// None marks the channel as not yet resolved, and GetSysClientType uses it to decide
        /// whether to run the lookup. It is below Huanpi_1, so IsChipsChange treats it as not a
        /// channel build, like Normal and Normal_Live.
        /// </summary>
        None = int.MinValue,

        Normal_Live = -1,         //无修饰，直播越狱
        Normal = 0,
        /// <summary>
        /// Each Huanpi value must equal 1 plus the index of its row in huanpi_names, because
        /// findTargetApkName casts (1 + index) straight to this enum. Inserting or reordering a row
        /// shifts every channel after it; for example, row index 16 is value 17, Huanpi_11_COPY.
        /// </summary>
        Huanpi_1 = 1,
        Huanpi_2 = 2,
        Huanpi_3 = 3,             //菲律宾线
        Huanpi_4 = 4,             //菲律宾线
        Huanpi_5 = 5,
        Huanpi_6 = 6,             //越南
        Huanpi_7 = 7,
        Huanpi_8 = 8,
        Huanpi_9 = 9,
        Huanpi_10 = 10,
        Huanpi_11 = 11,
        Huanpi_12 = 12,
        Huanpi_13 = 13,
        Huanpi_14 = 14,
        Huanpi_15 = 15,
        Huanpi_16 = 16,
        Huanpi_11_COPY = 17,   // 不开平台币
        Huanpi_17 = 18,        //第一代IOS
        Huanpi_18 = 19,        //第二代IOS
        Huanpi_19 = 20,        //第三代IOS
        Huanpi_20 = 21,       //第四代IOS
        Huanpi_21 = 22,       //第五代IOS
        Huanpi_22 = 23,       //复制IOS
        Huanpi_23 = 24,       //复制IOS 免翻墙
        Huanpi_24 = 25,
        /// <summary>
        /// End has the value 26, one past the last channel, and is the exclusive upper bound in
        /// IsChipsChange. A new row in huanpi_names needs a new member placed before End.
        /// </summary>
        End,
    }

    /// <summary>
    /// 是否开启5号主题
    /// </summary>
    public static bool IsSkin5 = false;

    /// <summary>
    /// 是否开启6号主题
    /// </summary>
    public static bool IsSkin6 = false;

    /// <summary>
    /// 是否开启横竖屏切换
    /// </summary>
    public static bool IsVerticalMode = false;

    /// <summary>
    /// 是否开启12号主题
    /// </summary>
    public static bool IsSkin12 = false;

    /// <summary>
    /// 是否开启11号主题
    /// </summary>
    public static bool IsSkin11 = false;

    /// <summary>
    /// 是否需要完成工作量流水流程。true需要
    /// </summary>
    public static bool IsBankRequireRule = true;

    /// <summary>
    /// 是否开启多米诺
    /// </summary>
    public static bool IsOpenDomino = false;

    /// <summary>
    /// 是否开启7扑克
    /// </summary>
    public static bool IsOpen7Poker = false;

    /// <summary>
    /// 是否从广告URL链接进来的
    /// </summary>
    public static bool isGetAdUrl = false;

    /// <summary>
    /// 是否是多米诺地址
    /// </summary>
    public static bool isDuoMiNo = false;
         
    /// <summary>
    /// 版本号
    /// </summary>
    public static int version = 220;

    /// <summary>
    /// 网页下载的包
    /// </summary>
    public static bool isDownLoadFromWebSite = true;
    /// <summary>
    /// APP ID
    /// </summary>
    public static string[] NORMAL_APP_ID = {"com.example.app"};

    /// <summary>
    /// 直播版本APPID
    /// </summary>
    public static string NORMAL_APP_LIVE_ID = "com.example.THGameLive";

    /// <summary>
    /// 渠道包的引用名稱
    /// </summary>
    private static string[] huanpi_names = {  "com.example.skin01a,com.example.skin01b,com.example.skin01c,com.example.skin01d",
                                              "com.example.skin02a,com.example.skin02b,com.example.skin02c,com.example.skin02d",
                                              "com.example.skin03a,com.example.skin03b,com.example.skin03c",
                                              "com.example.skin04a,com.example.skin04b,com.example.skin04c,com.example.skin04d",
                                              "com.example.skin05a,com.example.skin05b",
                                              "com.example.skin06a,com.example.skin06b,com.example.skin06c",
                                              "com.example.skin07a,com.example.skin07b,com.example.skin07c",
                                              "com.example.skin08a,com.example.skin08b",
                                              "com.example.skin09a,com.example.skin09b,com.example.skin09c",
                                              "com.example.skin10a,com.example.skin10b",
                                              "com.example.skin11a",
                                              "com.example.skin12a",
                                              "com.example.skin13a,com.example.skin13b,com.example.skin13c",
                                              "com.example.skin14a,com.example.skin14b",
                                              "com.example.skin15a,com.example.skin15b",
                                              "com.example.skin16a,com.example.skin16b",
                                              "com.example.skin17a",
                                              "com.example.skin18a,com.example.skin18b",
                                              "com.example.skin19a,com.example.skin19b",
                                              "com.example.skin20a,com.example.skin20b,com.example.skin20c",
                                              "com.example.skin21a,com.example.skin21b",
                                              "com.example.skin22a,com.example.skin22b,com.example.skin22c",
                                              "com.example.skin23a,com.example.skin23b,com.example.skin23c",
                                              "com.example.skin24a,com.example.skin24b",
                                              "com.example.skin25a,com.example.skin25b"};

    /// <summary>
    /// 当前APP ID
    /// </summary>
    private static string m_AppID = string.Empty;

    /// <summary>
    /// 客户端类型
    /// </summary>
    private static TargetApkName m_SysClientType = TargetApkName.None;

    /// <summary>
    /// 当前APP ID
    /// </summary>
    public string GetAppID
    {
        // Reading GetSysClientType first runs the lookup when needed, and that lookup is what
        // fills m_AppID, so the field is set before it is returned.
        get
        {
            if (GetSysClientType != TargetApkName.None)
            {
                return m_AppID;
            }
            else
            {
                return string.Empty;
            }
        }
    }

    internal bool m_bSendCmdLogin = false;

    /// <summary>
    /// 背景音乐
    /// </summary>
    public AudioClip AudioClip { get; private set; }

    /// <summary>
    /// 点击按钮音效
    /// </summary>
    public AudioClip AudioButtonClip { get; private set; }

    /// <summary>
    /// 当前账号信息
    /// </summary>
    public AccountBaseInfo mAccountBaseInfo = null;

    /// <summary>
    /// 游戏列表
    /// </summary>
    public SC_CMD_GAMELIST_body mGameListBody = null;
    /// <summary>
    /// 服务器列表
    /// </summary>
    public SC_CMD_SERVERLIST_body mServerListBody = null;

    /// <summary>
    /// Is Control by Server
    /// </summary>
    private bool m_IsShowCashier = true;

    /// <summary>
    /// Is Control by Server
    /// </summary>
    private bool m_IsShowChat = false;
    /// <summary>
    /// Filled from the login reply's isShowChat_game5 and stays false until a login succeeds.
    /// </summary>
    private bool m_IsShowChat_game5 = false;

    private bool m_IsShowService = true;

    /// <summary>
    /// 是否被踢下来
    /// </summary>
    public string mBackLoginReason = string.Empty;

    //切后台时间点
    public float focusTime = -1;

    /// <summary>
    /// 版本更新下载地址
    /// </summary>
    private string download_Url = string.Empty;

    /// <summary>
    /// user and psd are kept between Register and OnRegisterHandler so that a successful reply can
    /// save them and fill in the login page. Init clears both.
    /// </summary>
    private string user;
    private string psd;

    internal bool IsOpenBgm { get; private set; }

    /// <summary>
    /// 申请下载的游戏下载地址
    /// </summary>
    internal string GameDownloadUrlBase { get; set; }

    /// <summary>
    /// 游戏ID列表
    /// </summary>
    public int[] GameIds { get; private set; }

    /// <summary>
    /// 游戏热门推荐（左上角）
    /// </summary>
    internal int[] NewIconGameId { get; private set; }

    /// <summary>
    /// 中奖记录右下游戏角标
    /// </summary>
    internal int CenterGameId { get; private set; }

    /// <summary>
    /// Control by Server
    /// </summary>
    public bool IsChips { get; private set; }

    /// <summary>
    /// 是否是IOS渠道包
    /// </summary>
    internal bool IsIosPackage { get; private set; }

    /// <summary>
    /// 版本更新下载地址
    /// </summary>
    internal string UpdateUrl
    {
        get
        {
            return download_Url;
        }
    }

    /// <summary>
    /// 是否是转换后渠道
    /// </summary>
    public bool IsChipsChange
    {
        get
        {
            // Compares the underlying ints, so it is true for values 1 through 25 (Huanpi_1 to
            // Huanpi_24). For example, Huanpi_6 (6) gives true, while Normal (0) and Normal_Live
            // (-1) give false.
            if ((int)GetSysClientType >= (int)TargetApkName.Huanpi_1 &&
               (int)GetSysClientType < (int)TargetApkName.End)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// 是否欧云定制
    /// </summary>
    public bool IsRendaZoSkin
    {
        get
        {
            return isRendaZoSkin();
        }
    }

    /// <summary>
    /// 控制台获取的按钮定制数据
    /// </summary>
    public bool IsShowCashier()
    {
        return m_IsShowCashier;
    }

    /// <summary>
    /// 控制台获取的按钮定制数据
    /// </summary>
    public bool IsShowCashierInSkin()
    {
        if (m_IsShowCashier && IsRendaZoSkin)
        {
            return true;
        }

        return m_IsShowCashier;
    }
    
    /// <summary>
    /// 是否开启聊天功能
    /// </summary>
    public bool IsShowChat()
    {
        return m_IsShowChat;
    }

    /// <summary>
    /// 是否开启聊天功能
    /// </summary>
    public bool IsShowChat_GAME5()
    {
        return m_IsShowChat_game5;
    }

    public bool IsShowService()
    {
        return m_IsShowService;
    }

    /// <summary>
    /// 当前账号信息
    /// </summary>
    public AccountBaseInfo GetAccountBaseInfo()
    {
        return mAccountBaseInfo;
    }

    /// <summary>
    /// Writes straight into mAccountBaseInfo, which Init sets to null and only a successful
    /// OnLoginHandler fills, so call this only after login.
    /// </summary>
    public void SetAllCoin(long coin)
    {
        Debug.LogError("SetAllCoin:" + coin);
        mAccountBaseInfo.coin = coin;
    }

    /// <summary>
    /// 游戏列表
    /// </summary>
    public SC_CMD_GAMELIST_body GetGameListBody()
    {
        return mGameListBody;
    }

    /// <summary>
    /// 服务器列表
    /// </summary>
    public SC_CMD_SERVERLIST_body GetServerListBody()
    {
        return mServerListBody;
    }

    /// <summary>
    /// 下载背景音乐
    /// </summary>
    public void SetAudioClip(AudioClip a, AudioClip b)
    {
        this.AudioClip = a;
        this.AudioButtonClip = b;
    }

    /// <summary>
	/// 是否是欧云主题
    /// </summary>
    private static bool isRendaZoSkin()
    {
        // Only the single channel Huanpi_11_COPY (value 17) counts here; Huanpi_11 does not.
        return GetSysClientType == TargetApkName.Huanpi_11_COPY;
    }

    public static bool IsHuanpi22Skin()
    {
        return GetSysClientType == TargetApkName.Huanpi_22;
    }

    /// <summary>
    /// 12是新6
    /// </summary>
    private static bool isVerticalChange12()
    {
        return GetSysClientType == TargetApkName.Huanpi_12;
    }

    /// <summary>
    /// 11是新11
    /// </summary>
    private static bool isVerticalChange11()
    {
        return GetSysClientType == TargetApkName.Huanpi_11;
    }

    // 15 是竖版
    private static bool isHuanpi15Skin()
    {
        return GetSysClientType == TargetApkName.Huanpi_15;
    }

    // 16 是竖版
    private static bool isHuanpi16Skin()
    {
        return GetSysClientType == TargetApkName.Huanpi_16;
    }

    private static bool isHuanpi5Skin()
    {
        return GetSysClientType == TargetApkName.Huanpi_5;
    }

    private static bool isHuanpi6Skin()
    {
        return GetSysClientType == TargetApkName.Huanpi_6;
    }

    /// <summary>
    /// 获取系统渠道
    /// </summary>
    private static TargetApkName GetSysClientType
    {
        // Lazy cache: the first read runs findTargetApkName and every later read returns the
        // stored value. Both m_SysClientType and m_AppID are static, so the result is shared
        // across instances and survives repeated Init calls.
        get
        {
            if (m_SysClientType == TargetApkName.None)
            {
                m_SysClientType = findTargetApkName();
            }

            return m_SysClientType;
        }
    }

    /// <summary>
    /// 根据包名获取客户端类型
    /// </summary>
    private static TargetApkName findTargetApkName()
    {
        // The checks run in a fixed order: an exact match in NORMAL_APP_ID gives Normal, then the
        // live id gives Normal_Live, then the first huanpi_names row that contains the identifier
        // gives channel 1+index. Anything else falls back to Normal. Each later step runs only
        // while apkName is still None.
        TargetApkName apkName = TargetApkName.None;
        string identifier = Application.identifier;

        for (int i = 0; i < NORMAL_APP_ID.Length; i++)
        {
            if (identifier.CompareTo(NORMAL_APP_ID[i]) == 0)
            {
                apkName = TargetApkName.Normal;
                m_AppID = NORMAL_APP_ID[i];
                break;
            }
        }

        if (apkName == TargetApkName.None && identifier.CompareTo(NORMAL_APP_LIVE_ID) == 0)
        {
            apkName = TargetApkName.Normal_Live;
            m_AppID = NORMAL_APP_LIVE_ID;
        }

        if (apkName == TargetApkName.None && huanpi_names != null)
        {
            // Array.FindIndex returns -1 when no row matches; the range check then leaves apkName
            // at None so the fallback below applies.
            int index = Array.FindIndex(huanpi_names, isContainAppId);
            if (0 <= index && index < huanpi_names.Length)
            {
                // Example: identifier com.example.skin06b matches row index 5, so the channel is
                // (TargetApkName)6, which is Huanpi_6.
                apkName = (TargetApkName)(1 + index);
                // m_AppID is set to the first id in the matched row, not necessarily the
                // identifier that matched; in the example above it becomes com.example.skin06a.
                m_AppID = huanpi_names[index].Split(new char[] { ',' })[0];
            }
        }

        // An unknown package is treated as the normal build and reports the first normal app id.
        if (apkName == TargetApkName.None)
        {
            apkName = TargetApkName.Normal;
            m_AppID = NORMAL_APP_ID[0];
        }

        Debug.Log("------get huanpi name is :::::  " + (int)apkName + " " + apkName.ToString());
        return apkName;
    }

    /// <summary>
    /// 渠道包名列表中是否包含当前包名
    /// </summary>
    private static bool isContainAppId(string names)
    {
        // Splits one huanpi_names row on commas and compares each entry with the identifier as a
        // whole string. An entry with spaces around a comma would therefore never match.
        string[] ids = names.Split(new char[] { ',' });
        if (ids == null)
        {
            return false;
        }

        for (int i = 0; i < ids.Length; i++)
        {
            if (ids[i].CompareTo(Application.identifier) == 0)
            {
                return true;
            }
        }

        return false;
    }

	public LoginManager()
	{
	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	public void Init() 
	{
		// Session data is cleared before the handlers are registered, so replies arriving from
		// then on start from an empty account, game list and server list.
		user = null;
		psd = null;
		mAccountBaseInfo = null;
		mGameListBody = null;
		mServerListBody = null;		
		registerNetHandler();
        
        // These static skin flags come from the cached channel, so they stay the same for the
        // whole run of the app.
        IsSkin5 = isHuanpi5Skin();
        IsSkin6 = isHuanpi6Skin();

        // 横竖屏
        IsVerticalMode = false;
        if (isHuanpi5Skin() ||
            isHuanpi6Skin() ||
			isVerticalChange12() ||
			isHuanpi15Skin() ||
			isHuanpi16Skin())
        {
            IsVerticalMode = true;
        }
		IsVerticalMode = true;

		// 12主题
		IsSkin12 = false;
		// IsSkin12 is set only for Huanpi_12, and IsSkin11 below only for Huanpi_11;
		// Huanpi_11_COPY does not set IsSkin11.
		if(isVerticalChange12())
		{
			IsSkin12 = true;
		}

		// 11主题
		IsSkin11 = false;
		if(isVerticalChange11())
		{
			IsSkin11 = true;
		}

        // 流水
        IsBankRequireRule = true;

        // IOS 渠道包
        if (GetSysClientType >= TargetApkName.Huanpi_17 &&
            GetSysClientType <= TargetApkName.Huanpi_24)
        {
            // The range is inclusive on both ends and uses the enum's ints, 18 to 25.
            // Huanpi_11_COPY (17) sits just below it and gives false.
            IsIosPackage = true;
        }
        else
        {
            IsIosPackage = false;
        }
    }

    /// <summary>
    /// Records the real time every frame. While the app sits in the background and frames stop,
    /// focusTime keeps the time of the last frame before it left.
    /// </summary>
    private void Update()
    {
        focusTime = Time.realtimeSinceStartup;
    }

    private void OnApplicationFocus(bool focus)
    {
        Debug.LogError("applicationFocus:" + focus + ":" + focusTime + ":" + Time.realtimeSinceStartup);
        // On regaining focus, the waiting state is shown if more than 200 seconds have passed
        // since the last frame and the current state is not CStateLogin. Example: last frame at 50
        // s, return at 300 s, gap 250, so waiting is shown. focusTime > 0 skips the case where no
        // Update has run yet.
        if (focus && focusTime > 0f && Time.realtimeSinceStartup - focusTime > 200f && appTopState.GetCurStateName() != "CStateLogin")
        {
            g_netMessage.ShowWaiting("CStateLogin");
        }
    }

    /// <summary>
    /// 登陆
    /// </summary>
    public void LoginAccount(string account, string password, bool isLoginTwice = false)
	{
        Debug.LogError("APPiD:"+Application.identifier);
		// Clears the lobby's video state and shows waiting before sending. The reply comes back
		// through OnLoginHandler, which Init registers for CMD_LOGIN.
		LMMonoSingleton<LobbyManager>.GetInstance().SetVideoYuleClear(null);
		g_netMessage.ShowWaiting("CStateLogin");

		CS_CMD_LOGIN loginReq = new CS_CMD_LOGIN();
		loginReq.cmd = (int)in_cmd.CMD_LOGIN;
		loginReq.body = new CS_CMD_LOGIN_body();
		loginReq.body.account = account;
		loginReq.body.password = password;
		loginReq.body.version = version;

		// isLoginTwice is passed through unchanged from the caller; it defaults to false.
		loginReq.body.isLoginTwice = isLoginTwice;

        loginReq.body.deviceToken = Boot.GetInstance().deviceToken;
        // On the Windows player the first normal app id is sent instead of the real identifier.
        // QueryUrlAd and Register follow the same rule, so desktop builds report themselves as the
        // normal app.
        loginReq.body.appId = Application.platform == RuntimePlatform.WindowsPlayer ? NORMAL_APP_ID[0] : Application.identifier;
		loginReq.body.website = isDownLoadFromWebSite;
        loginReq.body.media = "android";
        loginReq.body.language = UIDropDown.GetSelectedId();

        Debug.LogError("loginReq.body.deviceToken:" + loginReq.body.deviceToken);

        // JsonUtility serializes the request object's serializable fields, and the resulting text
        // is what g_netMessage sends.
        string json = JsonUtility.ToJson(loginReq);
		g_netMessage.SendMessage(json);
	}

    /// <summary>
    /// 获取广告链接
    /// </summary>
    public void QueryUrlAd()
    {
        LMMonoSingleton<LobbyManager>.GetInstance().SetVideoYuleClear(null);
        g_netMessage.ShowWaiting("CStateLogin");

        CS_GET_URL_AD urlAdReq = new CS_GET_URL_AD();
        // The reply is handled by OnUrlHandler, which hides the waiting indicator shown above.
        urlAdReq.appId = Application.platform == RuntimePlatform.WindowsPlayer ? NORMAL_APP_ID[0] : Application.identifier;
        urlAdReq.cmd = (int)in_cmd.CMD_GET_URL_AD;

        string json = JsonUtility.ToJson(urlAdReq);
        g_netMessage.SendMessage(json);
    }

    public void Register(
                        string _user, string _psd, string _email, string _tel)
    {
        g_netMessage.ShowWaiting("CStateLogin");

        // Saved here so that OnRegisterHandler can store and reuse the credentials once the server
        // confirms the account.
        user = _user;
        psd = _psd;

        CS_CMD_REGISTER registerReq = new CS_CMD_REGISTER();
        registerReq.cmd = (int)in_cmd.CMD_REGISTER;
        registerReq.body = new CS_CMD_REGISTER_body();
        registerReq.body.account = _user;
        registerReq.body.password = _psd;
        registerReq.body.email = _email;
        registerReq.body.phone = _tel;

		registerReq.body.website = isDownLoadFromWebSite;
		registerReq.body.appid = Application.platform == RuntimePlatform.WindowsPlayer ? NORMAL_APP_ID[0] : Application.identifier;
		registerReq.body.version = version;
        registerReq.body.media = "android";
        registerReq.body.language = UIDropDown.GetSelectedId();

        string json = JsonUtility.ToJson(registerReq);
        g_netMessage.SendMessage(json);
    }

    /// <summary>
    /// 查询当前所在房间
    /// </summary>
    public void queryCurrentFixRoom(string gameId)
    {
        // The reply is handled by OnQueryCurrentFixRoom, which hides this waiting indicator and
        // records the room if the player is in one.
        g_netMessage.ShowWaiting("CStateLogin");

        CS_CMD_QUERY_CURRENTFIXROOM fixRoomReq = new CS_CMD_QUERY_CURRENTFIXROOM();
        fixRoomReq.cmd = (int)in_cmd.CMD_QUERY_CURRENTFIXROOM;
        fixRoomReq.body = new CS_CMD_QUERY_CURRENTFIXROOM_body();
        fixRoomReq.body.gameid = gameId;

        string json = JsonUtility.ToJson(fixRoomReq);
        g_netMessage.SendMessage(json);
    }

    /// <summary>
    /// 选择语言
    /// </summary>
    public void SendLanguageChoose()
    {
        CS_LANGUAGE_CHOOSE languageReq = new CS_LANGUAGE_CHOOSE();
        languageReq.cmd = 102;
        // Sends the same dropdown language id that LoginAccount and Register include in their
        // requests.
        languageReq.language = UIDropDown.GetSelectedId();

        string json = JsonUtility.ToJson(languageReq);
        g_netMessage.SendMessage(json);
    }

	/// <summary>
	/// 注册账号成功回调
	/// </summary>
	/// <param name="_msg">_msg.</param>
	void OnRegisterHandler(NetMsg _msg){
		// Hides waiting before checking the message, so the indicator is cleared even when _msg is
		// null. On success it shows a tip, closes the register page, saves the credentials to
		// PlayerPrefs, fills the login page and then calls its login event handler.
		g_netMessage.HideWaiting();

		if (_msg != null)
		{
			SC_CMD_REGISTER registerRes = _msg.Parse<SC_CMD_REGISTER>();
			if (registerRes.body.result)
			{
				GameManager.ShowMessage(
					LMMonoSingleton<LocManager>.GetInstance().GetText(Loc.KEY_REGISTER_SUCCESS), GameManager.EnDialogType.enType_Tip);

				UIPageManager.PopPage(UIPageManager.RegisterPagePath);

				PlayerPrefs.SetString(Macro.USER_NAME, user);
				PlayerPrefs.SetString(Macro.USER_PSD, psd);

				UILoginPage.Instance().LoadAccountAndPass(user, psd);
				UILoginPage.Instance().HandlerLoginEvent ();
			}
			else
			{
				GameManager.ShowMessage(registerRes.body.errmsg, GameManager.EnDialogType.enType_Box);
			}
		}
	}

    //版本过旧，确认后打开下载地址
    private void OnUpdateConfirm(UIMessageBoxPage.CallbackTag buttonCallbackType)
    {
        // The button type is ignored. The box closes and the download_Url that OnLoginHandler
        // stored just before opening this dialog is opened.
        UIPageManager.PopPage(UIPageManager.MessageBoxPagePath);

        Application.OpenURL(download_Url);
    }

    //登陆成功后
    public void OnLoginHandler(NetMsg _msg)
    {
        if (_msg != null)
        {
            // GameDownloadUrlBase is taken from every reply, whether login succeeded or failed.
            // The success branch does not hide waiting; OnEnterGameHandler hides it when the game
            // list arrives.
            SC_CMD_LOGIN loginRes = JsonUtility.FromJson<SC_CMD_LOGIN>(_msg.msg);
			GameDownloadUrlBase = loginRes.body.gameDownloadUrlBase;
            if (loginRes.body.result)
            {
                //登陆成功，进入游戏大厅界面
                this.mAccountBaseInfo = loginRes.body.data;

                m_IsShowCashier = loginRes.body.isShowCashier;
				m_IsShowChat = loginRes.body.isShowChat;
                m_IsShowChat_game5 = loginRes.body.isShowChat_game5;
                GameIds = loginRes.body.gameId;
                m_PurchasedList = loginRes.body.purchasedList;
                IsChips = loginRes.body.isChips;
                NewIconGameId = loginRes.body.newIconGameId;
                CenterGameId = loginRes.body.centerGameId;
                PlayerPrefs.SetString(Macro.PREFS_KEY_LOGO_URL, loginRes.body.logoUrl);
                // The robot setting saved in PlayerPrefs is chosen by the server's IsChips switch.
                PlayerPrefs.SetInt(Macro.PREFS_KEY_IS_ROBOT_CLOSED, IsChips ? Macro.SERVER_IS_ROBOT_CLOSED : Macro.DEFAULT_IS_ROBOT_CLOSED);
            }
            else
            {
                g_netMessage.HideWaiting();

                // The message box page is opened first. For the one error string checked below it
                // stays open as the update prompt, with the server's updateUrl saved for
                // OnUpdateConfirm. For any other error the page is popped again and the message
                // shown through GameManager instead.
                GameObject messgboxObject = UIPageManager.OpenPage(UIPageManager.MessageBoxPagePath);
                if (messgboxObject != null)
                {
                    UIMessageBoxPage pageControl = messgboxObject.GetComponent<UIMessageBoxPage>();
                    if (pageControl != null)
                    {
                        if (loginRes.body.errmsg == "329")
                        {
                            Debug.LogError("loginRes.body.updateUrl:" + loginRes.body.updateUrl);
                            download_Url = loginRes.body.updateUrl;
                            pageControl.ShowMessageBox(UIMessageBoxPage.enMessageBoxType.enMessageBoxType_OK, LMMonoSingleton<LocManager>.GetInstance().GetText(Loc.KEY_NOTICE_TITLE), LMMonoSingleton<LocManager>.GetInstance().GetText(Loc.KEY_VERSION_IS_OLD), OnUpdateConfirm);
                        }
                        else
                        {
                            UIPageManager.PopPage(UIPageManager.MessageBoxPagePath);
                            GameManager.ShowMessage(loginRes.body.errmsg, GameManager.EnDialogType.enType_Box);
                        }
                    }
                }
               
                Debug.LogError("Login Account Failed !!! Error Msg : " + loginRes.body.errmsg);
            }
        }
    }
	
	//跳转进入游戏
	public void OnEnterGameHandler(NetMsg msg)
	{
        //游戏列表请求
        g_netMessage.HideWaiting();

        if (msg != null)
        {
            // Routing after the game list is stored. If the cashier is hidden, or the live package
            // runs on a non-Windows platform, the player goes to a running game when one is set
            // and to home otherwise. Otherwise, IsChips or any of the listed skins goes home, and
            // every other case opens the announcement page. Example: Huanpi_15 with the cashier
            // shown and IsChips false goes home.
            SC_CMD_GAMELIST gameListRes = JsonUtility.FromJson<SC_CMD_GAMELIST>(msg.msg);
			if (gameListRes != null)
			{
                g_netMessage.HideWaiting();

				mGameListBody = gameListRes.body;
                //服务器定制
                if (!IsShowCashier())
                {
                    if (LMMonoSingleton<LobbyManager>.GetInstance().GetCurrentGameID() != null)
                    {
                        // A non-null current game id, such as one stored by OnQueryCurrentFixRoom,
                        // sends the player straight into CStateGame instead of home.
                        appTopState.LoadState("CStateGame", false);
                    }
                    else
                    {
                        LoginManager.GetInstance().OpenGameManager();
                    }
                }
                else
                {
                    if (Application.identifier == NORMAL_APP_LIVE_ID && Application.platform != RuntimePlatform.WindowsPlayer)
                    {
                        if (LMMonoSingleton<LobbyManager>.GetInstance().GetCurrentGameID() != null)
                        {
                            appTopState.LoadState("CStateGame", false);
                        }
                        else
                        {
                            LoginManager.GetInstance().OpenGameManager();
                        }
                    }
                    else if (IsChips || 
                        isVerticalChange12() ||
						isVerticalChange11() ||
						isHuanpi5Skin() ||
						isHuanpi6Skin() ||
						isHuanpi15Skin() ||
						isHuanpi16Skin()) 
                    {
                        LoginManager.GetInstance().OpenGameManager();
                    }
                    else
                    {
						CheckLoadAnnouncement(null);
					}
				}
            }
            else
            {
                Debug.LogError("Actor is not create !!!");
            }
        }
    }

	public void OpenGameManager()
	{
		// Opens the game menu, resets the function type to default and loads CStateHome. It then
		// asks the server for the current fixed room with the id string "4".
		LMMonoSingleton<GameManager>.GetInstance().OpenGameMenu(true);
		LMMonoSingleton<GameManager>.GetInstance().SetCurFuncType (PelriRel.PBCommonProtoESLive.HelperFunc_Type.enFunc_Default);
		appTopState.LoadState("CStateHome", false);

		LoginManager.GetInstance().queryCurrentFixRoom("4");
	}

    /// <summary>
    /// 显示公告
    /// </summary>
    private void CheckLoadAnnouncement(string content)
    {
        // The page is shown only if it opened and has a UIAnnouncementPage component;
        // OnEnterGameHandler passes null as the content.
        GameObject announcementObject = UIPageManager.OpenPage(UIPageManager.AnnouncementPagePath);
        if (announcementObject != null)
        {
            UIAnnouncementPage page = announcementObject.GetComponent<UIAnnouncementPage>();
            if (page != null)
            {
                page.ShowAnnouncement(content);
            }
        }
    }
	
    //服务器列表
    public void OnServerListHandler(NetMsg msg)
    {
        if (msg != null)
        {
            // Only stores the body. Unlike the other handlers it does not hide the waiting
            // indicator.
            SC_CMD_SERVERLIST serverListRes = JsonUtility.FromJson<SC_CMD_SERVERLIST>(msg.msg);
            if (serverListRes != null)
            {
                mServerListBody = serverListRes.body; 
            }
            else
            {
                Debug.LogError("Actor is not create !!!");
            }
        }
    }

	public void OnAssetChangeNotify(NetMsg msg)
	{

	}

	public void OnQueryCurrentFixRoom(NetMsg msg)
	{
		g_netMessage.HideWaiting();

		if (msg != null)
		{
			SC_CMD_QUERY_CURRENTFIXROOM currentFixRoomRes = JsonUtility.FromJson<SC_CMD_QUERY_CURRENTFIXROOM>(msg.msg);
			// The game and room are recorded only when the body is present and isInRoom is true,
			// with -1L as the third argument. Otherwise the lobby's current game info is left as
			// it was.
			if (currentFixRoomRes != null && currentFixRoomRes.body != null
				&& currentFixRoomRes.body.isInRoom)
			{
				string gameId = currentFixRoomRes.body.gameid;
				string roomId = currentFixRoomRes.body.roomid;
				LMMonoSingleton<LobbyManager>.GetInstance().SetCurrentGameInfo(gameId, roomId, -1L);
			}
		}
	}

    //广告链接
    private void OnUrlHandler(NetMsg msg)
    {
        g_netMessage.HideWaiting();

        if (msg != null)
        {
            SC_GET_URL_AD urlAdRes = JsonUtility.FromJson<SC_GET_URL_AD>(msg.msg);
            // isGetAdUrl is set as soon as any reply is parsed, even when no ad is shown. The page
            // opens only when isShow is true and the url is neither null nor empty.
            isGetAdUrl = true;
            if (urlAdRes.isShow && urlAdRes.url != null && urlAdRes.url != string.Empty)
            {
                GameObject urlAdsObject = UIPageManager.OpenPage(UIPageManager.urlAdsPagePath);
                if (urlAdsObject != null)
                {
                    urlAdsObject.GetComponent<UIUrlAds>().ShowUrl(urlAdRes.url);
                }
            }
        }
    }

	private void OnDestroy()
	{
		// Detaches every handler that registerNetHandler attached, so g_netMessage no longer calls
		// into this destroyed object.
		removeNetHandler();
	}

	private void removeNetHandler()
	{
		g_netMessage.RemoveMessageHanlder (in_cmd.CMD_REGISTER, OnRegisterHandler);
		g_netMessage.RemoveMessageHanlder (in_cmd.CMD_LOGIN, OnLoginHandler);
		g_netMessage.RemoveMessageHanlder (in_cmd.CMD_GAMELIST, OnEnterGameHandler);
		g_netMessage.RemoveMessageHanlder (in_cmd.CMD_SERVERLIST, OnServerListHandler);
		g_netMessage.RemoveMessageHanlder (in_cmd.CMD_QUERY_CURRENTFIXROOM, OnQueryCurrentFixRoom);
		g_netMessage.RemoveMessageHanlder (in_cmd.CMD_ASSET_CHG, OnAssetChangeNotify);
		g_netMessage.RemoveMessageHanlder (in_cmd.CMD_GET_URL_AD, OnUrlHandler);
	}

	private void registerNetHandler()
	{
		// Must stay in step with removeNetHandler: seven command/handler pairs, and each one added
		// here must be removed there with the same delegate.
		g_netMessage.AddMessageHandler (in_cmd.CMD_REGISTER, OnRegisterHandler);
		g_netMessage.AddMessageHandler (in_cmd.CMD_LOGIN, OnLoginHandler);
		g_netMessage.AddMessageHandler (in_cmd.CMD_GAMELIST, OnEnterGameHandler);
		g_netMessage.AddMessageHandler (in_cmd.CMD_SERVERLIST, OnServerListHandler);
		g_netMessage.AddMessageHandler (in_cmd.CMD_QUERY_CURRENTFIXROOM, OnQueryCurrentFixRoom);
		g_netMessage.AddMessageHandler (in_cmd.CMD_ASSET_CHG, OnAssetChangeNotify);
		g_netMessage.AddMessageHandler (in_cmd.CMD_GET_URL_AD, OnUrlHandler);
	}
}
