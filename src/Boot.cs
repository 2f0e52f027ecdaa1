/*
 * Starts the app and stays alive across scenes. Awake decides whether the screen is wider than
 * 16:9 in landscape or at most 9:16 in portrait. Start then keeps the screen awake, initialises
 * the top state machine, sound, game manager, cached loading and chat network, registers
 * connection callbacks and subscribes to Firebase push topics. Update drives the state machine and
 * chat network every frame and, when the Awake flag is set, re-tunes every CanvasScaler. The
 * connection callbacks branch on the current state name, and GetHuanpiSprites hands out per-game
 * skin sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Messaging;

public partial class Boot : LMMonoSingleton<Boot>
{
    /// <summary>
    /// Holds the push token once TokenReceivedAndroid stores it, and stays empty until then;
    /// deviceToken and deviceTokenEx both read and write this same field.
    /// </summary>
    private string _deviceToken = string.Empty;

    [Header("Special for textas")]
    [SerializeField]
    Sprite m_HuanpiBgTexas;
    [SerializeField]
    Sprite m_HuanpiBgTexasV;
    [SerializeField]
    Sprite m_HuanpiTableTexas;
    [SerializeField]
    Sprite m_HuanpiChairTexas;

    [Header("Special for domino")]
    [SerializeField]
    Sprite m_HuanpiBgDomino;
    [SerializeField]
    Sprite m_HuanpiBgDominoV;
    [SerializeField]
    Sprite m_HuanpiTableDomino5;
    [SerializeField]
    Sprite m_HuanpiTableDomino7;

    /// <summary>
    /// Each value is a slot index in the array from GetHuanpiSprites, and total is that array's
    /// length, so a kind added before total grows the array.
    /// </summary>
    internal enum SPRITE_KIND
    {
        bgImg,
        table0Img,
        table1Img,
        chairImg,
        bgImgV,
        total
    }

    private static Boot _instance;

    // 需要变形
    bool needChangeCanvasScaler = false;

    public string deviceToken
    {
        get { return _deviceToken; }
        set { _deviceToken = value; }
    }

    public string deviceTokenEx
    {
        get { return _deviceToken; }
        set { _deviceToken = value; }
    }

    void Awake()
    {
        _instance = this;

        // Example: 2400x1080 landscape gives 2.22 > 1.78, so the flag is set, while an exact
        // 1920x1080 is not. In portrait the check is inclusive: 1080x2400 (0.45) and an exact 9:16
        // both set it. A square screen falls to the portrait branch and stays unset.
        if (Screen.width > Screen.height)
        {
            if ((float)Screen.width / Screen.height > 16.0f / 9.0f)
            {
                this.needChangeCanvasScaler = true;
            }
        }
        else if ((float)Screen.width / Screen.height <= 9.0f / 16.0f)
        {
            this.needChangeCanvasScaler = true;
        }

    }

    // Use this for initialization

    void Start()
    {
        Debug.Log("streamingAssetsPath " + Application.streamingAssetsPath);
        Debug.Log("persistentDataPath " + Application.persistentDataPath);

        Debug.LogError("AppID:" + Application.identifier);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Keeps this object, its token and its aspect flag through scene loads.
        DontDestroyOnLoad(this.gameObject);

        appTopState.Init();

        LMMonoSingleton<SoundManager>.GetInstance().Init();

        LMMonoSingleton<GameManager>.GetInstance().Init();

        CacheLoading();

        ChatNetMgrController.Init();
        // These callbacks react to the outcome of later ConnectTo calls.
        ChatNetMgrController.Connected(this.ConnectedSucced);
        ChatNetMgrController.ConnectedFailed(this.ConnectedFailed);

        #region FirebaseMassage

        FirebaseMessaging.TokenReceived += TokenReceivedAndroid;
        FirebaseMessaging.MessageReceived += MessageReceivedAndroid;
        FirebaseMessaging.Subscribe("/topics/alluser");
        // The per-app topic comes from appIDString with dots removed, so "com.example.game"
        // subscribes to "/topics/comexamplegame".
        FirebaseMessaging.Subscribe("/topics/" + appIDString());
        FirebaseMessaging.Subscribe("/topics/android");

        #endregion

    }

    void Update()
    {
        appTopState.Update();
        ChatNetMgrController.Update();
        UpdateCanvasScaler();
    }

    void OnDestroy()
    {
    }

    void UpdateCanvasScaler()
    {
        if (!needChangeCanvasScaler)
        {
            return;
        }
        // Runs the scene-wide FindObjectsOfType search on only every third frame.
        if (Time.frameCount % 3 != 0)
        {
            return;
        }

        CanvasScaler[] scalers = FindObjectsOfType<CanvasScaler>();
        if (scalers == null)
        {
            return;
        }

        float aspect = (float)Screen.width / Screen.height;
        foreach (CanvasScaler scaler in scalers)
        {
            // Example: a reference resolution of 1920x1080 counts as landscape and 1080x1920 as
            // portrait.
            bool landscapeReference = scaler.referenceResolution.x > scaler.referenceResolution.y;
            float match;
            // On a wide landscape screen, landscape-reference scalers match height (1) and
            // portrait ones match width (0). On a portrait screen at 9:16 or narrower, every
            // scaler matches width. The other branches cover a screen whose shape changed after
            // Awake, for example after rotation, because the flag itself is never recomputed.
            if (Screen.width > Screen.height)
            {
                if (aspect > 16.0f / 9.0f)
                {
                    match = landscapeReference ? 1f : 0f;
                }
                else
                {
                    match = landscapeReference ? 0f : 1f;
                }
            }
            else if (aspect > 9.0f / 16.0f)
            {
                match = landscapeReference ? 0f : 1f;
            }
            else
            {
                match = 0f;
            }

            // Writes only on change, so an unchanged scaler is left alone.
            if (scaler.matchWidthOrHeight != match)
            {
                scaler.matchWidthOrHeight = match;
            }
        }
    }

    public static string appIDString()
    {
        // On iPhone the first NORMAL_APP_ID entry is used instead of the bundle identifier; dots
        // are stripped in both cases.
        string appIdStr= (Application.platform == RuntimePlatform.IPhonePlayer ? LoginManager.NORMAL_APP_ID[0] : Application.identifier);
        appIdStr = appIdStr.Replace(".", string.Empty);
        Debug.LogError("idSTR:"+ appIdStr);
        return appIdStr;
    }

    public static string appIDStringEx()
    {
        return appIDString();
    }

    public static Boot GetInstance()
    {
        return _instance;
    }

    public static Boot instance()
    {
        return _instance;
    }

    public void TokenReceivedAndroid(object sender, TokenReceivedEventArgs token)
    {
        // Overwrites any earlier token, so the field always has the latest one received.
        _deviceToken = token.Token;
        Debug.LogError("Token:" + token.Token+":" + Boot.GetInstance().deviceToken);
    }

    public void TokenReceivedAndroidEx(object sender, TokenReceivedEventArgs token)
    {
        TokenReceivedAndroid(sender, token);
    }

    public void MessageReceivedAndroid(object sender, MessageReceivedEventArgs e)
    {
        Debug.LogError("Token:" + e.Message.From);
        // Data-only messages have no Notification and are only logged. A popup is opened only for
        // a non-empty body, and nothing is shown if OpenPage returns null.
        if (e.Message.Notification != null)
        {
            if (e.Message.Notification.Body != null && e.Message.Notification.Body != string.Empty)
            {
                GameObject tipsObject = UIPageManager.OpenPage(UIPageManager.NotificationTopTipsPagePath);
                if (tipsObject != null)
                {
                    NotificationTopTipsPage page = tipsObject.GetComponent<NotificationTopTipsPage>();
                    page.SetData(e.Message.Notification.Body);
                } 
            }
        }

    }

    public void MessageReceivedAndroidEx(object sender, MessageReceivedEventArgs e)
    {
        MessageReceivedAndroid(sender, e);
    }

    void ConnectedSucced(bool result)
    {
        // In the login state the domain-name page is popped whether or not the connection
        // succeeded.
        if (appTopState.GetCurStateName() == "CStateLogin")
        {
            UIPageManager.PopPage(UIPageManager.DomainNamePagePath);
        }

        if (result)
        {
            Debug.Log("Connected Success");

            // Asks for the ad URL only once, while still on login and before isGetAdUrl is set.
            if (appTopState.GetCurStateName() == "CStateLogin" && !LoginManager.isGetAdUrl) // 如果已经在登录界面
            {
                LMMonoSingleton<LoginManager>.GetInstance().QueryUrlAd();
            }
        }
    }

    public void ConnectTo(string url,int port)
    {
        Debug.Log("Begin Connet : " + url+":"+port);
        ChatNetMgrController.Connect(url, port);
    }

    public void ConnectToEx(string url, int port)
    {
        ConnectTo(url, port);
    }

    void ConnectedFailed(string msg)
    {
        // Failures during login are ignored here.
        if (appTopState.GetCurStateName() == "CStateLogin")
        {
            return;
        }

        Debug.Log("Connected Failed : " + msg);

        if (!ChatNetMgrController.isServerLocked)
        {
            // Compares the page path's last segment with the current page name, so the domain-name
            // page is not opened twice on top of itself.
            if (!UIPageManager.DomainNamePagePath.EndsWith("/" + UIPageManager.GetCurrentPageName()))
            {
                // 显示域名输入框
                UIPageManager.OpenPage(UIPageManager.DomainNamePagePath);
            }

            // Reconnects only when the server is not locked, after the domain-name page is shown.
            ChatNetMgrController.ReconnectToUsefulnessServer(true);
        }
    }

    public void GetServerAddress()
    {
        // Starts both fetches at once; the two coroutines run side by side rather than one after
        // the other.
        StartCoroutine(TryConnectedUrl("http://203.0.113.10/server.dat"));
        StartCoroutine(TryConnectedUrl("http://203.0.113.11/server.dat"));
    }

    public void GetServerAddressEx()
    {
        GetServerAddress();
    }

    /// <summary>
    /// For "4" the Texas set fills every slot but table1Img. For "5" the Domino set fills every
    /// slot but chairImg. Any other key returns five null slots, and a null key throws on Equals.
    /// </summary>
    internal Sprite[] GetHuanpiSprites(string index)
    {
        Sprite[] result = new Sprite[(int)SPRITE_KIND.total];

        if (index.Equals("4"))
        {
            result[(int)SPRITE_KIND.bgImg] = m_HuanpiBgTexas;
            result[(int)SPRITE_KIND.bgImgV] = m_HuanpiBgTexasV;
            result[(int)SPRITE_KIND.table0Img] = m_HuanpiTableTexas;
            result[(int)SPRITE_KIND.chairImg] = m_HuanpiChairTexas;
        }
        else if (index.Equals("5"))
        {
            result[(int)SPRITE_KIND.bgImg] = m_HuanpiBgDomino;
            result[(int)SPRITE_KIND.bgImgV] = m_HuanpiBgDominoV;
            result[(int)SPRITE_KIND.table0Img] = m_HuanpiTableDomino5;
            result[(int)SPRITE_KIND.table1Img] = m_HuanpiTableDomino7;
        }
        return result;
    }

    internal Sprite[] GetHuanpiSpritesEx(string index)
    {
        return GetHuanpiSprites(index);
    }
}
