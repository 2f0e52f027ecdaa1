/*
 * Runs a quick-seat filter page with three rows of tab buttons: table type, player count and
 * speed. The chosen positions are kept in static indices, so they survive closing and reopening
 * the page. OpenQuickSeatPage must be called to wire the button listeners and subscribe to the
 * disconnect event. It then either asks the lobby for quick-seat info or, when cached info matches
 * the game id, runs _calPlayerLimitIndex. That method hides player and speed buttons the info does
 * not offer and moves any unavailable selection to the lowest offered one. Search sends the three
 * indices to the lobby and is then locked for about one second, and Update unlocks it.
 */
using UnityEngine;

public class UIQuickSeatPage : MonoBehaviour
{
    /// <summary>
    /// A selected tab gets a black label and an unselected tab a white one, set in _setBtnState.
    /// </summary>
    private Color mTextChooseBlack = new Color(0, 0, 0, 1);
    private Color mTextUnChooseWhite = new Color(1, 1, 1, 1);
    [SerializeField]
    UnityEngine.UI.Button mSearchBtn;
    [SerializeField]
    UnityEngine.UI.Button[] mTableLimitTapBar;
    [SerializeField]
    UnityEngine.UI.Button[] mPlayerLimitTapBar;
    [SerializeField]
    UnityEngine.UI.Button[] mSpeedLimitTapBar;
    [SerializeField]
    UnityEngine.UI.Button mCloseButton;
    private string mGameId = string.Empty;//游戏名
    /// <summary>
    /// These are static, so every instance of the page shares them and they keep the last choice
    /// between openings.
    /// </summary>
    public static int sTableLimitIndex = 0;
    public static int sPlayerLimitIndex = 0;
    public static int sSpeedLimitIndex = 0;
    /// <summary>
    /// 快速开房下一次允许可查询
    /// </summary>
    private float mNextShowSearchButtonTime = -1;
    /// <summary>
    /// A different table type can offer different player counts and speeds, so the filtering runs
    /// again after the table row is redrawn.
    /// </summary>
    private void __clickTableLimit(int tableLimit)
    {
        Debug.LogError("onClick:" + tableLimit);
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
        sTableLimitIndex = tableLimit;
        _showTypeChoose();
        _calPlayerLimitIndex();
    }
    /// <summary>
    /// The player choice decides which speeds are offered, so filtering runs again here as well.
    /// </summary>
    private void __clickPlayLimit(int playerLimit)
    {
        Debug.LogError("onClick:" + playerLimit);
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
        sPlayerLimitIndex = playerLimit;
        _showPlayerLimitChoose();
        _calPlayerLimitIndex();
    }
    private void _showSpeedChoose()
    {
        for (int i = 0; i < mSpeedLimitTapBar.Length; ++i)
        {
            _setBtnState(mSpeedLimitTapBar[i], i == sSpeedLimitIndex);
        }
    }
    void Start()
    {
    }

    /// <summary>
    /// Only the speed row is redrawn, because the speed choice does not affect which other options
    /// are offered.
    /// </summary>
    private void __clickSpeed(int speed)
    {
        Debug.LogError("onClick:" + speed);
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
        sSpeedLimitIndex = speed;
        _showSpeedChoose();
    }
    private void _showPlayerLimitChoose()
    {
        Debug.LogError("UIQuickSeatPage.sPlayerLimitIndex" + sPlayerLimitIndex);
        for (int i = 0; i < mPlayerLimitTapBar.Length; ++i)
        {
            _setBtnState(mPlayerLimitTapBar[i], i == sPlayerLimitIndex);
        }
    }
    private void __initView()
    {

    }
    void OnEnable()
    {
    }
    void OnDisable()
    {

    }
    private void _showTypeChoose()
    {
        for (int i = 0; i < mTableLimitTapBar.Length; ++i)
        {
            _setBtnState(mTableLimitTapBar[i], i == sTableLimitIndex);
        }
    }
    /// <summary>
    /// When the disconnect event fires, the options are filtered again from the cached info;
    /// nothing happens if no info is cached.
    /// </summary>
    private void __onDisconnect(int nEvtID, object param)
    {
        ClientProto.SC_CMD_QUICKSEAT_INFO_body info = LMMonoSingleton<LobbyManager>.GetInstance().GetQuickSeatInfo();
        if (info != null)
        {
            _calPlayerLimitIndex();
        }
    }
    /// <summary>
    /// The button is locked for one second of real time, which Time.timeScale does not affect.
    /// Table and player indices are sent with 2 added, matching the roomType and maxPlayer values
    /// used in filtering. Speed is sent as-is, where 1 means fast.
    /// </summary>
    private void __clickSearch()
    {
        mSearchBtn.enabled = false;
        mNextShowSearchButtonTime = Time.realtimeSinceStartup + 1;
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
        LMMonoSingleton<LobbyManager>.GetInstance().ReqCanSeatTable(mGameId, sTableLimitIndex + 2, sPlayerLimitIndex + 2, sSpeedLimitIndex);
    }
    private void __clickClose()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CLOSE_BUTTON);
        UIPageManager.PopPage(UIPageManager.QuickSeatPagePath);
    }
    void OnDestroy()
    {
        // The event is only removed when GetInstanceWithoutCreate returns an instance.
        if (GlobalEventNotify.GetInstanceWithoutCreate() != null)
        {
            LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEvent((int)GlobalEventNotify.EVENT_TYPE.NET_ON_DISCONNECT, __onDisconnect);
        }
    }
    public void OpenQuickSeatPage(string gameId)
    {
        mGameId = gameId;
        //注册断线重连事件，以控制
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEvent((int)GlobalEventNotify.EVENT_TYPE.NET_ON_DISCONNECT, __onDisconnect);
        //添加点击响应
        for (int i = 0; i < mTableLimitTapBar.Length; ++i)
        {
            UnityEngine.UI.Button btn = mTableLimitTapBar[i];
            // Each button's GameObject name must parse as an integer index, or int.Parse throws on
            // click. The per-iteration local btn makes each delegate read its own button.
            btn.onClick.AddListener(delegate () { __clickTableLimit(int.Parse((btn.gameObject.name)));});
        }
        for (int i = 0; i < mPlayerLimitTapBar.Length; ++i)
        {
            UnityEngine.UI.Button btn = mPlayerLimitTapBar[i];
            btn.onClick.AddListener(delegate () { __clickPlayLimit(int.Parse(btn.gameObject.name)); });
        }
        for (int i = 0; i < mSpeedLimitTapBar.Length; ++i)
        {
            UnityEngine.UI.Button btn = mSpeedLimitTapBar[i];
            btn.onClick.AddListener(delegate () { __clickSpeed(int.Parse(btn.gameObject.name)); });
        }
        mSearchBtn.onClick.AddListener(__clickSearch);
        mCloseButton.onClick.AddListener(__clickClose);

        Debug.LogError("OpenQuickSeatPage");
        _showTypeChoose();
        _showPlayerLimitChoose();
        _showSpeedChoose();
        ClientProto.SC_CMD_QUICKSEAT_INFO_body info = LMMonoSingleton<LobbyManager>.GetInstance().GetQuickSeatInfo();
        // A request is sent only when nothing is cached or the cache belongs to another game;
        // otherwise the cached info is filtered at once.
        if(info == null || LMMonoSingleton<LobbyManager>.GetInstance().GetQuickSeatInfoGameID().CompareTo(gameId) != 0)
        {
            LMMonoSingleton<LobbyManager>.GetInstance().ReqQuickSeatInfo(gameId);
            LMMonoSingleton<LobbyManager>.GetInstance().ReqChickenInfo(mGameId);
        }
        else
        {
            _calPlayerLimitIndex();
        }

    }
    /// <summary>
    /// Child objects named "Image" and "Text" are looked up, and a missing child is skipped. A
    /// selected button shows its Image and has black text.
    /// </summary>
    private void _setBtnState(UnityEngine.UI.Button btn, bool choose)
    {
        UnityEngine.Transform imgTf = btn.transform.Find("Image");
        if (imgTf != null)
        {
            if (choose)
            {
                imgTf.gameObject.SetActive(true);
            }
            else
            {
                imgTf.gameObject.SetActive(false);
            }
        }
        UnityEngine.Transform textTf = btn.transform.Find("Text");
        if (textTf != null)
        {
            if (choose)
            {
                textTf.GetComponent<UnityEngine.UI.Text>().color = mTextChooseBlack;
            }
            else
            {
                textTf.GetComponent<UnityEngine.UI.Text>().color = mTextUnChooseWhite;
            }
        }
    }
    void Update()
    {
        // The button is re-enabled once the deadline set in __clickSearch has passed, and the
        // timer is reset to -1 so this runs only once.
        if (mNextShowSearchButtonTime > 0 && Time.realtimeSinceStartup > mNextShowSearchButtonTime)
        {
            mNextShowSearchButtonTime = -1;
            mSearchBtn.enabled = true;
        }
    }
    /// <summary>
    /// For example, with sTableLimitIndex 1, only entries with roomType 3 count. If those have
    /// maxPlayer 4 and 6, player buttons 2 and 4 are shown. If sPlayerLimitIndex was 0, it falls
    /// back to 2.
    /// </summary>
    private void _calPlayerLimitIndex()
    {
        ClientProto.SC_CMD_QUICKSEAT_INFO_body info = LMMonoSingleton<LobbyManager>.GetInstance().GetQuickSeatInfo();
        if (info != null)
        {
            bool choose = false;
            int minOpenPlayer = 10000;
            //重置控件
            for (int i = 0; i < mPlayerLimitTapBar.Length; ++i)
            {
                // Every player and speed button is hidden first, and only options found in the
                // info are shown again.
                mPlayerLimitTapBar[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < mSpeedLimitTapBar.Length; ++i)
            {
                mSpeedLimitTapBar[i].gameObject.SetActive(false);
            }
            //两两一个人数
            for (int i = 0; i < info.openThings.Length; ++i)
            {
                if (UIQuickSeatPage.sTableLimitIndex + 2 == info.openThings[i].roomType)
                {
                    // Only maxPlayer values from 2 to 9 are used, giving indices 0 to 7.
                    // mPlayerLimitTapBar must hold enough buttons for each index that occurs.
                    if (info.openThings[i].maxPlayer < 10 && info.openThings[i].maxPlayer > 1)
                    {
                        if (info.openThings[i].maxPlayer - 2 == UIQuickSeatPage.sPlayerLimitIndex)
                        {
                            choose = true;
                        }
                        // Keeps the smallest open index, used as the fallback.
                        if (minOpenPlayer > info.openThings[i].maxPlayer - 2)
                        {
                            minOpenPlayer = info.openThings[i].maxPlayer - 2;
                        }
                        if (mPlayerLimitTapBar[info.openThings[i].maxPlayer - 2].gameObject.activeSelf == false)
                        {
                            mPlayerLimitTapBar[info.openThings[i].maxPlayer - 2].gameObject.SetActive(true);
                        }
                    }
                }
            }
            Debug.LogError("player:" + sPlayerLimitIndex + ":" + choose + ":" + minOpenPlayer);

            if (choose == false)
            {
                // If minOpenPlayer is still at its 10000 start value, no entry matched this table
                // type, and the index resets to 0.
                if (minOpenPlayer > 100)
                   UIQuickSeatPage.sPlayerLimitIndex =  0;
                else
                    UIQuickSeatPage.sPlayerLimitIndex = minOpenPlayer;
            }

            //两两一个速度
            bool speedChoose = false;
            int minOpenSpeed = 10000;
            for (int i = 0; i < info.openThings.Length; ++i)
            {
                // This pass uses the player index after any fallback above, so it must run after
                // the player pass.
                if (UIQuickSeatPage.sTableLimitIndex + 2 == info.openThings[i].roomType && UIQuickSeatPage.sPlayerLimitIndex + 2 == info.openThings[i].maxPlayer)
                {
                    // isFast maps to button 1 and normal speed to button 0, so mSpeedLimitTapBar
                    // needs at least two buttons.
                    int speed = info.openThings[i].isFast ? 1 : 0;
                    if (UIQuickSeatPage.sSpeedLimitIndex == speed)
                    {
                        speedChoose = true;
                    }
                    if (minOpenSpeed > speed)
                    {
                        minOpenSpeed = speed;
                    }
                    if(mSpeedLimitTapBar[speed].gameObject.activeSelf == false)
                    {
                        mSpeedLimitTapBar[speed].gameObject.SetActive(true);
                    }
                }
            }
            if (speedChoose == false)
            {
                // If no entry matched, the speed index resets to 0; otherwise it takes the lowest
                // offered speed.
                if (minOpenSpeed > 100)
                    UIQuickSeatPage.sSpeedLimitIndex = 0;
                else
                    UIQuickSeatPage.sSpeedLimitIndex = minOpenSpeed;
            }
            // Both rows are redrawn because their indices may have changed; the table index is
            // never changed here.
            _showPlayerLimitChoose();
            _showSpeedChoose();
        }
    }
}
