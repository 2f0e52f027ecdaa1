/*
 * Runs the table screen of a poker game in Unity. It builds the table from the room snapshot the
 * lobby keeps, turns the server's game messages into credit, bet, card and win displays, and sends
 * the player's call-in, bet, FUL, save, collect and balance requests. Start registers the global
 * events and button listeners, then calls RoomData. Most incoming messages must pass a
 * logic-sequence check before their handler runs; a gap resets the sequence and asks the lobby to
 * re-enter the room. Every handler drives the two card views, mCardPoker and mSprotPoker, side by
 * side, so the view switch only changes which root is shown. Animations are kept as Coroutine
 * fields so StopAllCoroutine can cancel them before each new phase.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using Game6;

/// <summary>
/// Needs every serialized reference assigned in the scene, because MyStart, RoomData and the
/// handlers use them without null checks. Awake publishes this component as the static instance.
/// </summary>
public class UIGame6Root : MonoBehaviour
{
    [SerializeField]
    UnityEngine.UI.Button mRulerButton;
    [SerializeField]
    UnityEngine.UI.Button mExitButton;
    /// <summary>
    /// Switches between the two card views. Its second Image in child search order shows the icon
    /// of the view it will switch to.
    /// </summary>
    [SerializeField]
    UnityEngine.UI.Button mSprotButton;

    [SerializeField]
    UnityEngine.UI.Button mWinEffectButton;

    [SerializeField]
    UnityEngine.UI.Button mCashierButton;

    /// <summary>
    /// Shown only to the seated player while a compare result is on screen. A click goes to
    /// StopWinHandler, which sends the collect request.
    /// </summary>
    [SerializeField]
    UnityEngine.UI.Button mStopWinButoon;

    [SerializeField]
    UnityEngine.UI.Text mRoomIdText;
    [SerializeField]
    UnityEngine.UI.Text mPlayerNameText;
    [SerializeField]
    UnityEngine.UI.Text mUniqueIdText;
    /// <summary>
    /// Made visible only when the seat is empty; a deal or a new round hides it again.
    /// </summary>
    [SerializeField]
    UnityEngine.UI.Text mTishiText;
    /// <summary>
    /// Visible only in Watcher state, set by RoomData and ResetGameView.
    /// </summary>
    [SerializeField]
    UnityEngine.UI.Text mViewModeText;
    [SerializeField]
    UnityEngine.UI.Text mHistoryText;
    /// <summary>
    /// 退出场景动画
    /// </summary>
    [SerializeField]
    Animator mExitAni;
    /// <summary>
    /// Both poker views always get the same cards and calls, so either can be shown at any moment.
    /// </summary>
    [SerializeField]
    UIGame6Poker mCardPoker;

    [SerializeField]
    UIGame6Poker mSprotPoker;

    /// <summary>
    /// Only one of this root and mSprotPokerRoot is active at a time; OnClickSwitchCardButton flips
    /// them together.
    /// </summary>
    [SerializeField]
    GameObject mCardPokerRoot;

    [SerializeField]
    GameObject mSprotPokerRoot;

    /// <summary>
    /// 筹码脚本
    /// </summary>
    [SerializeField]
    UIGame6Chips mGameChips;
    /// <summary>
    /// 用户栏杆脚本
    /// </summary>
    [SerializeField]
    UIGame6UserBar mUserBar;
    /// <summary>
    /// 赢分演示控制脚本
    /// </summary>
    [SerializeField]
    UIGame6ResultControl mGameResulet;

    /// <summary>
    /// 倍数图集
    /// </summary>
    [SerializeField]
    Sprite[] mLYMNumAry;
    /// <summary>
    /// Indexed by the man index that UIGame6Config.GetSportModeImage returns in GetSpriteBorden. An
    /// index outside the array gives a null sprite, not an exception.
    /// </summary>
    [SerializeField]
    Sprite[] mLYMManAry;

    /// <summary>
    /// Put on the switch button while the sprot view is visible, and mLYMBtnManSpt while the card
    /// view is visible.
    /// </summary>
    [SerializeField]
    Sprite mLYMBtnCardSpt;

    [SerializeField]
    Sprite mLYMBtnManSpt;
    /// <summary>
    /// 音效播放器
    /// </summary>
    [SerializeField]
    AudioSource mEffectAudioSource;
    /// <summary>
    /// 4k音效
    /// </summary>
    [SerializeField]
    AudioClip m4kAudioClip;
    /// <summary>
    /// 5k音效
    /// </summary>
    [SerializeField]
    AudioClip m5kAudioClip;
    /// <summary>
    /// 皇室同花顺音效
    /// </summary>
    [SerializeField]
    AudioClip mRoyalFlushAudioClip;
    /// <summary>
    /// 同花顺音效
    /// </summary>
    [SerializeField]
    AudioClip mStrFlushAudioClip;
    /// <summary>
    /// 赢分特效音打开
    /// </summary>
    [SerializeField]
    Sprite mWinEffectBGPlaySprite;

    /// <summary>
    /// 赢分特效音关闭
    /// </summary>
    [SerializeField]
    Sprite mWinEffectBGMuteSprite;
    /// <summary>
    /// 卡牌资源
    /// </summary>
    [SerializeField]
    Sprite[] mAllCardsSpt;

    /// <summary>
    /// Set in Awake. GetInstance returns null before any Awake has run, and the most recent Awake
    /// wins if there are several instances.
    /// </summary>
    static UIGame6Root _instance;

    /// <summary>
    /// 服务器的bonus 奖池累计奖励总值
    /// </summary>
    long mCurBonusCount = 0;
    int mCurState = 0;

    /// <summary>
    /// Idle deal loop started by DisplayDingZhen. It never ends by itself, so only StopAllCoroutine
    /// or OnDestoryReset stops it.
    /// </summary>
    Coroutine WaitAniCor;
    /// <summary>
    /// Deal animations started by WaitAniShow for the two views. WaitAniShow stops the previous
    /// pair before it starts a new one, so two deals never run at once.
    /// </summary>
    Coroutine ShowCardCor;
    Coroutine ShowCardCor2;
    /// <summary>
    /// Win-card highlight coroutines started by StopDingZhenAni for the two views.
    /// </summary>
    Coroutine SelecCardCor;
    Coroutine SelecCardCor2;


    /// <summary>
    /// Win-count sequence started by SC_GAME_SEND_COMPARE_HANDLER through StartCountWin.
    /// </summary>
    Coroutine EndWinCor;


    /// <summary>
    /// 是否在计算赢分
    /// </summary>
    bool IsCountWin;

    /// <summary>
    /// 当前服务器发过来的玩家信息  当前卡牌
    /// </summary>
    Poker7Proto.ChairStatus CurPlayerInfo;

    /// <summary>
    /// Placeholders in the localized scale text. MyStart replaces them with the coin-to-cash ratio
    /// and "1".
    /// </summary>
    readonly string INFO_CASH = "{CASH}";
    readonly string INFO_CHIPS = "{CHIPS}";
    //串注设置
    int CurFulVal = 1;

    /// <summary>
    /// Read only by SC_GAME_CALL_IN_Handler: a call-in that arrives while it is true shows the BF
    /// button. The waiting-bet and deal phases set it true; bets, results and the idle deal set it
    /// false.
    /// </summary>
    bool IsStart = true;


    /// <summary>
    /// Win-effect sound switch, toggled by OnClickPlayWinEffectBtn. PlayBGSoundContinuous checks it
    /// every frame to decide whether background music is muted.
    /// </summary>
    bool IsPlayBGEffectSound = true;

    #region 无归类数据

    /// <summary>
	/// 盲注
	/// </summary>
    private int mBlind;
    public int GetBlind()
    {
        return mBlind;
    }
    void SetBlind(int value)
    {
        mBlind = value;
    }

    /// <summary>
	/// 出金比例（防止后台配置更改）
	/// </summary>
    private int mCoinToCash;
    public int GetCoinToCash()
    {
        return mCoinToCash;
    }
    void SetCoinToCash(int value)
    {
        mCoinToCash = value;
    }

    /// <summary>
	/// 跟注基数
	/// </summary>
    private int mCallInCoin;
    public int GetCallInCoin()
    {
        return mCallInCoin;
    }
    void SetCallInCoin(int value)
    {
        mCallInCoin = value;
    }

    /// <summary>
	/// 当前逻辑序列号
	/// </summary>
    private int mLogicSeq;
    public int GetLogicSeq()
    {
        return mLogicSeq;
    }
    void SetLogicSeq(int value)
    {
        mLogicSeq = value;
    }

    /// <summary>
    /// 当前局号
    /// </summary>
    private int mGameUniqueId;
    public int GetGameUniqueId()
    {
        return mGameUniqueId;
    }
    void SetGameUniqueId(int value)
    {
        mGameUniqueId = value;
    }

    /// <summary>
	/// 当前下注
	/// </summary>
    private long mTotalJetton;
    public long GetTotalJetton()
    {
        return mTotalJetton;
    }
    public void SetTotalJetton(long value)
    {
        mTotalJetton = value;
    }
    /// <summary>
    /// Cash held outside the table. RoomData falls back to the account's coin when the seat reports
    /// 0.
    /// </summary>
    private long mAllPacketJetton;
    public long GetAllPacketJetton()
    {
        return mAllPacketJetton;
    }
    public void SetAllPacketJetton(long value)
    {
        mAllPacketJetton = value;
    }
    /// <summary>
	/// 玩家当前卡牌
	/// </summary>
	public int[] CurCard;

    /// <summary>
    /// 本局中奖的金额
    /// </summary>
    int[] mWinGetList;
    public int[] GetWinGetList()
    {
        return mWinGetList;
    }
    void SetWinGetList(int[] value)
    {
        mWinGetList = value;
    }

    /// <summary>
    /// 当前所压的筹码数值
    /// </summary>
    int[] mBetlist;
    public int[] GetBetlist()
    {
        return mBetlist;
    }
    void SetBetlist(int[] value)
    {
        mBetlist = value;
    }


    /// <summary>
    /// 当前展示的牌
    /// </summary>
    int[] mShowCardList;
    public int[] GetShowCardList()
    {
        return mShowCardList;
    }
    void SetShowCardList(int[] value)
    {
        mShowCardList = value;
    }

    /// <summary>
    /// 当前状态
    /// </summary>
    public enum StateEnum
    {
        /// <summary>
        /// 无玩家
        /// </summary>
        NoPlayer = 0,
        /// <summary>
        /// 玩家
        /// </summary>
        Player = 1,
        /// <summary>
        /// 观察者
        /// </summary>
        Watcher = 2,
    };
    /// <summary>
    /// Decides who may act. RoomData sets it from the seat's player id; ResetGameView and the deal
    /// handler set it to Player or Watcher. StopWinHandler and the stop-win button act only for
    /// Player.
    /// </summary>
    public StateEnum mCurGameState = StateEnum.Player;

    string mGameID;
    public string GetGameID()
    {
        return mGameID;
    }
    void SetGameID(string value)
    {
        mGameID = value;
    }

    /// <summary>
    /// 房间号
    /// </summary>
    string mRoomID;
    public string GetRoomID()
    {
        return mRoomID;
    }
    void SetRoomID(string value)
    {
        mRoomID = value;
    }

    /// <summary>
    /// 等待动画时间
    /// </summary>
    float waitTime = 1;

    //待机发牌动画每次显示的牌数
    int[] idleDealCounts = new int[] { 1, 2, 3, 4, 5, 6, 7, 0 };

    /// <summary>
    /// Keeps the local logic sequence in step with the server. The message's sequence is accepted
    /// when it equals the stored value or is one or two ahead, and it then becomes the stored
    /// value. Example: stored 10, incoming 12 is accepted and stored; incoming 13 returns true and
    /// HandleMessageEvent drops the message. Returning true is the only way the message is blocked.
    /// </summary>
    bool ProcessNeedRevertGame(int logicSeq)
    {
        Debug.LogError("ISEQ:" + logicSeq + ":" + GetLogicSeq());
        if (GetLogicSeq() != logicSeq && GetLogicSeq() != logicSeq - 1 && GetLogicSeq() != logicSeq - 2)//判断有无漏掉的消息
        {
            Debug.LogError("ProcessNeedRevertGame:" + logicSeq + ":" + GetLogicSeq());
            // After the reset to -1, only sequences -1, 0 and 1 pass the check, so most messages
            // are dropped until RoomData stores the server's sequence again. The request time is
            // pushed two seconds ahead before the lobby is asked to re-enter this game and room.
            SetLogicSeq(-1);
            g_netMessage.SetRequestTime(Time.realtimeSinceStartup + 2f);
            LMMonoSingleton<LobbyManager>.GetInstance().SendRoomEnter(GetGameID(), GetRoomID(), 0);
            return true;
        }
        SetLogicSeq(logicSeq);

        return false;
    }

    /// <summary>
    /// Returns the instance Awake stored. Other components reach the table through it.
    /// </summary>
    public static UIGame6Root GetInstance()
    {
        return _instance;
    }

    #endregion


    #region 初始化

    /// <summary>
    /// Runs before Start. If the device is not held in a portrait orientation, the screen is locked
    /// to landscape-left; otherwise only the two landscape rotations are allowed. MyStart then sets
    /// the landscape-only autorotation again.
    /// </summary>
    void Awake()
    {
        _instance = this;


        if (Input.deviceOrientation != DeviceOrientation.Portrait &&
            Input.deviceOrientation != DeviceOrientation.PortraitUpsideDown)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        else
        {
            Screen.orientation = ScreenOrientation.AutoRotation;
            Screen.autorotateToPortrait = false;
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToPortraitUpsideDown = false;
        }
    }

    /// <summary>
    /// Start runs after Awake on every instance, so the orientation, events and table setup in
    /// MyStart find the singleton already set.
    /// </summary>
    void Start()
    {
        MyStart();
    }

    #endregion



    #region 卡牌判断
    /// <summary>
    /// 判断卡牌花色
    /// </summary>
    public static Sprite GetCardTypeImg(int card)
    {
        Sprite img = null;
        int index = 0;
        string extend = string.Empty;

        // Maps a server card number to a sprite under Resources/Poker, named by rank and suit
        // letter. Each suit uses a block of 16 values, and the rank is the value minus the block
        // base. Example: 20 falls in 17..29, so the index is 4 and the suit is H, and "Poker/4H"
        // is loaded.
        if (card >= 1 && card <= 13)
        {
            index = card;
            extend = "D";
        }
        else if (card >= 17 && card <= 29)
        {
            index = card - 16;
            extend = "H";
        }
        else if (card >= 33 && card <= 45)
        {
            index = card - 32;
            extend = "C";
        }
        else if (card >= 49 && card <= 61)
        {
            index = card - 48;
            extend = "S";
        }
        // Values outside the four ranges, such as 0, 14 to 16 or 62, leave the index at 0 and
        // return null without touching Resources.
        if (index == 0 || extend.Length == 0)
        {
            return null;
        }
        img = Resources.Load("Poker/" + index + extend, typeof(Sprite)) as Sprite;

        return img;
    }

    #endregion

    /// <summary>
    /// Must run once per scene load. The result-controller callbacks are wired before RoomData
    /// because RoomData may replay a settlement or compare straight away. The scale tip comes after
    /// RoomData so the coin-to-cash ratio is already set. CurGameType is preset to SPROT and then
    /// toggled, so the table always opens on the card view.
    /// </summary>
    public void MyStart()
    {
        IsPlayBGEffectSound = true;
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortraitUpsideDown = false;

        LMMonoSingleton<SoundManager>.GetInstance().PlayBgMusic(LMMonoSingleton<LocManager>.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_BG));
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_GAME_IN));
        // These three registrations are removed in OnDestroy with the same handlers. Keep both
        // lists in step, or events would reach a destroyed component.
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEvent(6, HandleUpdateRoomDataEvent);
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEvent(LobbyManager.EVENT_GAME_MESSAGE, HandleMessageEvent);
        LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEvent(LobbyManager.EVENT_ROOM_REVERT, RevertGameScene);
        AddAllEventHandler();
        // mGameResulet calls these back while it plays a settlement result set through
        // SC_GAME_SEND_FIXCARD_Handler.
        mGameResulet.mMurniWin = BeginMurniWinMediator;
        mGameResulet.mJpWin = BeginJpWinMediator;
        mGameResulet.mFullWin = BeginFullWinMediator;
        mGameResulet.mOnlyWin = BeginOnlyWinMediator;
        mGameResulet.OnShowCard = ShowCardMediatorBasedServer;
        mGameResulet.mShadowWin = BeginShadowWinMediator;

        // The cashier button is shown when the login manager allows it, but hidden anyway for
        // accounts in a group.
        mCashierButton.gameObject.SetActive(LMMonoSingleton<LoginManager>.GetInstance().IsShowCashier());
        if (LMMonoSingleton<LoginManager>.GetInstance().IsInGroup())
        {
            mCashierButton.gameObject.SetActive(false);
        }
        RoomData();
        LMMonoSingleton<LobbyManager>.GetInstance().GetTempMessageBoxList().Clear();
        OpenTipsPage(LMMonoSingleton<LocManager>.GetInstance().GetText(Game6LangKeys.KEY_GAME6_INFO_SCALE).Replace(INFO_CASH, GetCoinToCash().ToString()).Replace(INFO_CHIPS, "1"));
        CurGameType = GameType.SPROT;
        OnClickSwitchCardButton();
    }

    /// <summary>
    /// Runs every frame. Escape opens the same exit flow as the exit button.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClickExitButton();
        }
        // Only off Windows is the accelerometer read. Past ±0.8 on x the layout switches to
        // VerticalScreen, and past ±0.8 on y to HorizontalScreen. If both pass in the same frame,
        // HorizontalScreen is applied last.
        if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor)
        {
            if (Input.acceleration.x >= 0.8f || Input.acceleration.x <= -0.8f)
            {
                LMMonoSingleton<UIGame6PositionChange>.GetInstance().UIPositionChange(UIGame6PositionChange.enPositionType.VerticalScreen);
            }
            if (Input.acceleration.y >= 0.8f || Input.acceleration.y <= -0.8f)
            {
                LMMonoSingleton<UIGame6PositionChange>.GetInstance().UIPositionChange(UIGame6PositionChange.enPositionType.HorizontalScreen);
            }
        }
        // Called every frame so the background music keeps following the effect audio source after
        // a clip starts or ends.
        PlayBGSoundContinuous();
    }
    /// <summary>
    /// 持续播放背景音效
    /// </summary>
    void PlayBGSoundContinuous()
    {
        // With effects on, a playing effect clip makes a muted music state be refreshed, and an
        // idle effect source makes the music muted. With effects off, music stays muted. Nothing
        // happens without an effect source.
        if (mEffectAudioSource == null) return;
        if (IsPlayBGEffectSound)
        {
            if (mEffectAudioSource.isPlaying)
            {
                if (LMMonoSingleton<SoundManager>.GetInstance().IsMusicMute())
                {
                    LMMonoSingleton<SoundManager>.GetInstance().RefreshBgmMute();
                }
            }
            else
            {
                if (!LMMonoSingleton<SoundManager>.GetInstance().IsMusicMute())
                {
                    LMMonoSingleton<SoundManager>.GetInstance().MuteMusic();
                }
            }
        }
        else
        {
            if (!LMMonoSingleton<SoundManager>.GetInstance().IsMusicMute())
            {
                LMMonoSingleton<SoundManager>.GetInstance().MuteMusic();
            }
        }
    }

    /// <summary>
    /// 直接播放背景音效
    /// </summary>
    /// <param name="clip"></param>
    void PlayBGEffectSound(UnityEngine.AudioClip clip)
    {
        // The clip starts even with effects off. In that case the source was muted by the toggle,
        // so it plays silently.
        if (IsPlayBGEffectSound)
        {
            LMMonoSingleton<SoundManager>.GetInstance().RefreshBgmMute();
        }
        mEffectAudioSource.clip = clip;
        mEffectAudioSource.Play();
    }

    /// <summary>
    /// 停止背景音效
    /// </summary>
    void StopBGEffectSound()
    {
        // Mutes the music as well as clearing the clip, so the next clip starts from a stopped
        // source.
        LMMonoSingleton<SoundManager>.GetInstance().MuteMusic();
        mEffectAudioSource.Stop();
        mEffectAudioSource.clip = null;
    }

    /// <summary>
    /// 播放奖池牌型音效
    /// </summary>
    /// <param name="jbType"></param>
    void OnPlayJappyMusicOnceHandler(UIGame6Chips.enJoppyType jbType)
    {
        // Only these four jackpot types have a clip. Any other type plays nothing.
        if (jbType == UIGame6Chips.enJoppyType.RoyalFlush)
        {
            PlayBGEffectSound(mRoyalFlushAudioClip);
        }
        else if (jbType == UIGame6Chips.enJoppyType.FiveOfKind)
        {
            PlayBGEffectSound(m5kAudioClip);
        }
        else if (jbType == UIGame6Chips.enJoppyType.StraightFlush)
        {
            PlayBGEffectSound(mStrFlushAudioClip);
        }
        else if (jbType == UIGame6Chips.enJoppyType.FourOfKind)
        {
            PlayBGEffectSound(m4kAudioClip);
        }

    }

    /// <summary>
    /// 按牌型名称播放奖池牌型音效
    /// </summary>
    /// <param name="typeName"></param>
    internal void PlayJappyMusicByName(string typeName)
    {
        // Maps a type name to one of the four clips. The lookup is exact: "ROYAL" matches, but
        // "royal" or "ROYAL " match nothing and play nothing. Null or empty names return at once.
        if (string.IsNullOrEmpty(typeName))
        {
            return;
        }
        if (typeName.CompareTo("mROYAL") == 0 || typeName.CompareTo("mROYALf") == 0 || typeName.CompareTo("ROYAL") == 0 || typeName.CompareTo("ROYALf") == 0)
        {
            OnPlayJappyMusicOnceHandler(UIGame6Chips.enJoppyType.RoyalFlush);
        }
        else if (typeName.CompareTo("5K") == 0 || typeName.CompareTo("5Kf") == 0)
        {
            OnPlayJappyMusicOnceHandler(UIGame6Chips.enJoppyType.FiveOfKind);
        }
        else if (typeName.CompareTo("mSTR") == 0 || typeName.CompareTo("mSTRf") == 0 || typeName.CompareTo("STR") == 0 || typeName.CompareTo("STRf") == 0)
        {
            OnPlayJappyMusicOnceHandler(UIGame6Chips.enJoppyType.StraightFlush);
        }
        else if (typeName.CompareTo("m4K") == 0 || typeName.CompareTo("m4Kf") == 0 || typeName.CompareTo("4K") == 0 || typeName.CompareTo("4Kf") == 0)
        {
            OnPlayJappyMusicOnceHandler(UIGame6Chips.enJoppyType.FourOfKind);
        }
    }

    /// <summary>
    /// 依次播放所有音效
    /// </summary>
    IEnumerator CountingSound()
    {
        // Plays every sound from SevenPoker_GAME_IN up to SevenPoker_JIPPY_LOOP, five seconds
        // apart, by adding 1 to the enum value. This only covers the whole list if those enum
        // values are consecutive.
        GameSoundTypeEnum item = GameSoundTypeEnum.SevenPoker_GAME_IN;
        while (true)
        {
            string path = LMMonoSingleton<LocManager>.GetInstance().GetText(item);
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(path);
            print("cur sound is " + path);
            yield return new WaitForSeconds(5f);
            if (item == GameSoundTypeEnum.SevenPoker_JIPPY_LOOP)
            {
                break;
            }
            item += 1;
        }
        Debug.LogError("sound end");
    }

    /// <summary>
    /// Turns a bet into the number sprite, man sprite and color for the sport view. UIGame6Config
    /// supplies the two indexes and the color. Each index is checked against its array, so a
    /// negative or too-large index gives a null sprite while the color still comes back.
    /// </summary>
    public void GetSpriteBorden(int bet, out Sprite man, out Sprite num, out Color color)
    {
        man = null;
        num = null;
        int numIndex = 0;
        int manIndex = 0;
        UIGame6Config.GetSportModeImage(bet, out numIndex, out manIndex, out color);

        if (numIndex >= 0 && numIndex < mLYMNumAry.Length)
            num = mLYMNumAry[numIndex];
        if (manIndex >= 0 && manIndex < mLYMManAry.Length)
            man = mLYMManAry[manIndex];

    }

    /// <summary>
    /// 获取卡牌图集
    /// </summary>
    public Sprite[] GetSpriteCardAtlas()
    {
        return mAllCardsSpt;
    }

    /// <summary>
    /// 按钮点击事件
    /// </summary>
    void OnClickExitButton()
    {

        // The leave-room request goes out as soon as the button is clicked, before the player
        // answers the confirm box.
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_CLICK));
        LMMonoSingleton<GameManager>.GetInstance().SetCurFuncType(PelriRel.PBCommonProtoESLive.HelperFunc_Type.enFunc_SevenPage);
        LMMonoSingleton<GameManager>.GetInstance().SendLeaveRoomReq(GetGameID());
        // The player's answer goes to ExitMessageMediator.
        ShowMessageBox(UIMessageBoxPage.enMessageBoxType.enMessageBoxType_OK_CANCEL, LMMonoSingleton<LocManager>.GetInstance().GetText(KEY.KEY_NOTICE_TITLE), LMMonoSingleton<LocManager>.GetInstance().GetText(Game6LangKeys.KEY_ESCAPE_TABLE), ExitMessageMediator);
    }

    /// <summary>
    /// 退出确认框回调
    /// </summary>
    void ExitMessageMediator(UIMessageBoxPage.CallbackTag result)
    {
        // The message box is popped on every answer. Only OK sends the leave request again, opens
        // the wait page and sends CMD_ROOM_BACKLOBBY. The server's reply comes back as sub-command
        // 13 and is handled in ROOM_BACKLOBBY_Handler.
        UIPageManager.PopPage(UIPageManager.MessageBoxPagePath);
        if (result == UIMessageBoxPage.CallbackTag.OK)
        {
            LMMonoSingleton<GameManager>.GetInstance().SetCurFuncType(PelriRel.PBCommonProtoESLive.HelperFunc_Type.enFunc_SevenPage);
            LMMonoSingleton<GameManager>.GetInstance().SendLeaveRoomReq(GetGameID());
            UIPageManager.OpenPage(UIPageManager.WaitTipsPagePath);
            ClientProto.CS_CMD_ROOM_BACKLOBBY data = new ClientProto.CS_CMD_ROOM_BACKLOBBY();
            data.cmd = (int)in_cmd.CMD_ROOM_BACKLOBBY;
            string json = JsonUtility.ToJson(data);
            g_netMessage.SendMessage(json);
        }
    }

    void ShowMessageBox(UIMessageBoxPage.enMessageBoxType type, string title, string tip, Action<UIMessageBoxPage.CallbackTag> callBack)
    {
        // Opens the message-box page and passes the callback on only if the opened object has a
        // UIMessageBoxPage.
        GameObject obj = UIPageManager.OpenPage(UIPageManager.MessageBoxPagePath);
        UIMessageBoxPage messageBox = obj.GetComponent<UIMessageBoxPage>();
        if (messageBox != null)
        {
            messageBox.ShowMessageBox(type, title, tip, callBack);
        }
    }

    /// <summary>
    /// 赢分特效开关按钮
    /// </summary>
    void OnClickPlayWinEffectBtn()
    {
        // Flips the win-effect sound and swaps the button's second child Image between the play
        // and mute sprites. It mutes or unmutes the effect source but does not stop it. If a clip
        // is playing, the music is muted or refreshed at once, instead of waiting for the next
        // Update.
        if (IsPlayBGEffectSound)
        {
            IsPlayBGEffectSound = false;
            mWinEffectButton.GetComponentsInChildren<Image>()[1].sprite = mWinEffectBGMuteSprite;
            mEffectAudioSource.mute = true;
            if (mEffectAudioSource.isPlaying)
            {
                LMMonoSingleton<SoundManager>.GetInstance().MuteMusic();
            }

        }
        else
        {
            IsPlayBGEffectSound = true;
            mWinEffectButton.GetComponentsInChildren<Image>()[1].sprite = mWinEffectBGPlaySprite;
            mEffectAudioSource.mute = false;
            if (mEffectAudioSource.isPlaying)
            {
                LMMonoSingleton<SoundManager>.GetInstance().RefreshBgmMute();
            }
        }
    }

    #region 发送消息

    /// <summary>
    /// 坐下
    /// </summary>
    public void SittedDown(int blind)
    {

        // Sends sub-command 1 (call in) with the current credit as nowCoin. The reply arrives as
        // message 1 and is handled in SC_GAME_CALL_IN_Handler.
        Poker7Proto.CS_SUBS_CALL_IN bet = new Poker7Proto.CS_SUBS_CALL_IN();
        bet.nowCoin = GetTotalJetton();
        bet.callCoinCount = blind;
        string json = JsonUtility.ToJson(bet);
        UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, GetGameID(), 1, json);

        Debug.Log("call in + " + json);
    }

    /// <summary>
    /// 放弃
    /// </summary>
    public void Evert(int blind)
    {
        // Sends sub-command 2 (call out) with the current credit. Its reply is also handled by
        // SC_GAME_CALL_IN_Handler.
        Poker7Proto.CS_SUBS_CALL_IN bet = new Poker7Proto.CS_SUBS_CALL_IN();
        bet.nowCoin = GetTotalJetton();
        bet.callCoinCount = blind;
        string json = JsonUtility.ToJson(bet);
        UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, GetGameID(), 2, json);
        Debug.Log("call out + " + json);
    }

    /// <summary>
    /// 上分或下分
    /// </summary>
    /// <param name="type">2 下分，其他 上分</param>
    public void DoCallCoin(int type)
    {
        // Type 2 calls out and any other value calls in. Either way, DealCallCoin sends a
        // callCoinCount of 1; the ratio, base and coin arguments do not change what is sent.
        if (type == 2)
        {
            DealCallCoin(GetCoinToCash(), GetCallInCoin(), GetTotalJetton(), type);
        }
        else
        {
            DealCallCoin(GetCoinToCash(), GetCallInCoin(), GetAllPacketJetton(), type);
        }
    }

    void DealCallCoin(int coinToCash, int callInCoin, long coins, int type)
    {
        if (type == 2)
        {
            Evert(1);
        }
        else
        {
            SittedDown(1);
        }
    }

    /// <summary>
    /// 下分确认框回调
    /// </summary>
    void EvertMessageMediator(UIMessageBoxPage.CallbackTag result)
    {
        // Pops the confirm box and calls out with count 1 only when the answer is OK.
        UIPageManager.PopPage(UIPageManager.MessageBoxPagePath);
        if (result == UIMessageBoxPage.CallbackTag.OK)
        {
            Evert(1);
        }
    }

    /// <summary>
    /// 下注
    /// </summary>
    /// <param name="type">1,5,30,50</param>
    public bool DoBet(int type)
    {
        // Nothing is sent when the credit is below the blind, and the caller gets false. Example:
        // blind 5 and credit 4 return false; credit 5 sends the bet.
        if (GetTotalJetton() < GetBlind())
        {
            return false;
        }
        print(System.DateTime.Now.Second + ":" + System.DateTime.Now.Millisecond +
            ":-----------------------send bet----------------------------------");
        Poker7Proto.CS_SUBS_SEND_BET bet = new Poker7Proto.CS_SUBS_SEND_BET();
        bet.betType = type;
        string json = JsonUtility.ToJson(bet);
        UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, GetGameID(), 4, json);
        // Sends sub-command 4, then AfterSendBet hides the BF button and moves the local sequence
        // on.
        AfterSendBet();
        return true;
    }

    /// <summary>
    /// Like DoBet but without the blind check, so the request is always sent and true is returned.
    /// </summary>
    public bool DoOnlyBet(int onlyType)
    {
        Poker7Proto.CS_SUBS_SEND_BET bet = new Poker7Proto.CS_SUBS_SEND_BET();
        bet.betType = onlyType;
        string json = JsonUtility.ToJson(bet);
        UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, GetGameID(), 4, json);
        AfterSendBet();
        return true;
    }

    /// <summary>
    /// 保存
    /// </summary>
    public void DoSave()
    {
        print("----------------------------send save-----------------------------");
        // Sends sub-command 8 with a default-constructed bet, so betType goes out as its default
        // value.
        Poker7Proto.CS_SUBS_SEND_BET bet = new Poker7Proto.CS_SUBS_SEND_BET();
        string json = JsonUtility.ToJson(bet);
        UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, GetGameID(), 8, json);
    }

    /// <summary>
    /// Adds one to the stored sequence for the sent bet and stamps the request time. The next
    /// server sequence still has to fall within two of the new value in ProcessNeedRevertGame.
    /// </summary>
    void AfterSendBet()
    {
        mUserBar.HideBFButton();
        SetLogicSeq(GetLogicSeq() + 1);
        g_netMessage.SetRequestTime(Time.realtimeSinceStartup);
    }

    /// <summary>
    /// 设置当前满牌倍数
    /// </summary>
    /// <param name="val"></param>
    public void SetFullVal(int val)
    {
        // Sends sub-command 3 with the chosen value. The reply's card value reaches UpdateFulVal
        // through SC_SUBS_SET_FULL_Handler.
        Poker7Proto.CS_SUBS_SET_FULL data = new Poker7Proto.CS_SUBS_SET_FULL();
        data.card = val;
        string json = JsonUtility.ToJson(data);
        UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, GetGameID(), 3, json);
    }

    /// <summary>
    /// 玩家请求刷新余额
    /// </summary>
    public void PlayGetBonusAwardReq()
    {
        // The wait page opened here is closed by SC_GET_TAKE_AWARD_RESULT_Handler when the balance
        // reply (sub-command 15) arrives.
        UIPageManager.OpenPage(UIPageManager.WaitTipsPagePath);
        Poker7Proto.SC_SUBS_REFRESH_BALANCE data = new Poker7Proto.SC_SUBS_REFRESH_BALANCE();
        string json = JsonUtility.ToJson(data);
        UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, GetGameID(), 15, json);
    }

    public void ShowSaveButton()
    {
        mUserBar.ShowSaveButton();
    }

    /// <summary>
    /// Returns the current logic sequence.
    /// </summary>
    public int GetPlayingGame()
    {
        return GetLogicSeq();
    }

    public void OpenFullPageEx()
    {
        OpenFullPage();
    }

    #endregion

    #region 切换面板

    /// <summary>
    /// 切换主节点面板
    /// </summary>
    void SwitchMainPanel()
    {
    }

    /// <summary>
    /// Called once from MyStart. RemoveAllEventHandler undoes each listener and also clears the
    /// button fields, so it must run only once, from OnDestroy.
    /// </summary>
    void AddAllEventHandler()
    {
        mRulerButton.onClick.AddListener(OnClickRulerButton);
        mSprotButton.onClick.AddListener(OnClickSwitchCardButton);
        mWinEffectButton.onClick.AddListener(OnClickPlayWinEffectBtn);
        mExitButton.onClick.AddListener(OnClickExitButton);
        mCashierButton.onClick.AddListener(OnClickCashierButton);
        mStopWinButoon.onClick.AddListener(StopWinHandler);
    }

    void RemoveAllEventHandler()
    {
        mRulerButton.onClick.RemoveListener(OnClickRulerButton);
        mRulerButton = null;
        mSprotButton.onClick.RemoveListener(OnClickSwitchCardButton);
        mSprotButton = null;
        mWinEffectButton.onClick.RemoveListener(OnClickPlayWinEffectBtn);
        mWinEffectButton = null;
        mExitButton.onClick.RemoveListener(OnClickExitButton);
        mExitButton = null;
        mCashierButton.onClick.RemoveListener(OnClickCashierButton);
        mCashierButton = null;
        mStopWinButoon.onClick.RemoveListener(StopWinHandler);
        mStopWinButoon = null;
    }
    void ResetReferenceUIComponent()
    {
        mRoomIdText = null;
        mPlayerNameText = null;
        mUniqueIdText = null;
    }

    void ResetGameComponent()
    {
        mCardPoker = null;
        mSprotPoker = null;
        mGameChips = null;
    }

    #endregion

    #region 消息传递

    /// <summary>
    /// 消息处理入口
    /// The server's game messages ({"cmd":6,"gameid":"6","subcmd":N,"body":{"privatedata":JSON}}),
    /// by sub-command, with the fields of their privatedata:
    /// 1, 2 call in / out: {logicSeq, nowCoin, allPacketJetton}
    /// 3 FUL set: {logicSeq, card}
    /// 4, 5 bet reply (a bet is betType 5, a fold 1): {logicSeq, betType, betLists, totalJetton,
    ///   allPacketJetton, mGameState, murniWinGet}
    /// 6 deal: {logicSeq, cardList}
    /// 7 settlement, 8 compare: {logicSeq, cardList, ShowKeyCard, cardType, jPCardType,
    ///   nowPlayer: {winJetton, fullWin, murniWin, jpWin, shadowWin, totalJetton}}
    /// 9 round start: {logicSeq, gameUniqueId, murniWinGet, gameStatus, nowPlayer}
    /// 10 dealing over: {logicSeq}
    /// 13 leave reply: {result, reason, levelPlayerId, jetton}
    /// 15 balance: {logicSeq, allPacketJetton}
    /// nowPlayer is a seat: {playerid (null: empty), playerNickName, holeCards, totalJetton (credit),
    /// allPacketJetton (cash), betLists, fullSet}; cards are 1-13 D, 17-29 H, 33-45 C, 49-61 S;
    /// card types 1 (ace pair) to 10 (royal flush); arrays by card type have 11 entries.
    /// The table sends 1 call in / 2 call out {nowCoin, callCoinCount}, 3 {card}, 4 bet {betType},
    /// 8 save {betType}, 14 collect {card}, 15 balance {logicSeq, allPacketJetton}.
    /// </summary>
    /// <param name="eventID"></param>
    /// <param name="data"></param>
    private void HandleMessageEvent(int eventID, object data)
    {
        // Handles a message in two passes. First, the nine sequence-carrying sub-commands (1, 3,
        // 4, 6, 7, 8, 9, 10, 15) are checked, and a gap drops the message. Then it goes to its
        // handler. Sub-commands 2, 5 and 13 skip the check and go straight to the second pass. The
        // cast assumes the event always carries a Game6MessageData.
        Game6MessageData message = (Game6MessageData)data;


        bool reverGameFlag = false;

        switch (message.cmd)
        {
            case 1:
                reverGameFlag = ProcessNeedRevertGame(message.callIn.logicSeq);
                break;
            case 3:
                reverGameFlag = ProcessNeedRevertGame(message.setFull.logicSeq);
                break;
            case 4:
                reverGameFlag = ProcessNeedRevertGame(message.sendBet.logicSeq);
                break;
            case 6:
                reverGameFlag = ProcessNeedRevertGame(message.sendHandCard.logicSeq);
                break;
            case 7:
                reverGameFlag = ProcessNeedRevertGame(message.fixCard.logicSeq);
                break;
            case 9:
                reverGameFlag = ProcessNeedRevertGame(message.gameStart.logicSeq);
                break;
            case 10:
                reverGameFlag = ProcessNeedRevertGame(message.sendOver.logicSeq);
                break;
            case 8:
                reverGameFlag = ProcessNeedRevertGame(message.compareResult.logicSeq);
                break;
            case 15:
                reverGameFlag = ProcessNeedRevertGame(message.refreshBalance.logicSeq);
                break;
            default:
                break;
        }

        if (reverGameFlag)
        {
            return;
        }
        switch (message.cmd)
        {
            case 1:
            // Call in and call out share one handler. Both read the callIn body, but only
            // sub-command 1 is sequence-checked.
            case 2:
                {
                    SC_GAME_CALL_IN_Handler(message.callIn);
                }
                break;
            case 3:
                {
                    SC_SUBS_SET_FULL_Handler(message.setFull);
                }
                break;
            case 4:
            // Sub-command 5 uses the same bet handler as 4 but is not sequence-checked.
            case 5:
                {
                    SC_GAME_SEND_BET_Handler(message.sendBet);
                }
                break;
            case 6:
                {
                    SC_GAME_SEND_CARD_Handler(message.sendHandCard);
                }
                break;
            case 7:
                {
                    SC_GAME_SEND_FIXCARD_Handler(message.fixCard, false);
                }
                break;
            case 9:
                {
                    SC_GAME_GAME_START_Handler(message.gameStart);
                }
                break;
            case 13:
                {
                    ROOM_BACKLOBBY_Handler(message.backLobby);
                }
                break;
            case 8:
                {
                    SC_GAME_SEND_COMPARE_HANDLER(message.compareResult);
                }
                break;
            case 15:
                {
                    SC_GET_TAKE_AWARD_RESULT_Handler(message.refreshBalance);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs on the lobby's room-revert event. Without a room-enter package nothing happens. On a
    /// reconnect where the server's sequence is nonzero and equals the local one, the table is
    /// already current and is left alone. Every other case rebuilds it.
    /// </summary>
    void RevertGameScene(int evtType, object data)
    {
        ClientProto.SC_CMD_ROOM_ENTER_body body = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterPack();
        if (body == null)
        {
            return;
        }
        if (body.isReconnect)
        {
            ClientProto.FixRoomInfo roomInfo = body.roomInfo;
            Poker7Proto.PveRoomPoker7Info pve = JsonUtility.FromJson<Poker7Proto.PveRoomPoker7Info>(roomInfo.fixRoomPrivate);
            if (pve.gameStatus.logicSeq != 0)
            {
                if (pve.gameStatus.logicSeq == GetLogicSeq())
                {
                    return;
                }
            }

        }
        ReloadRoomData();
    }

    /// <summary>
    /// 更新程序内部数据
    /// </summary>
    /// <param name="msg_Event_Type"></param>
    /// <param name="data"></param>
    void HandleUpdateRoomDataEvent(int msg_Event_Type, object data)
    {
        // Any room-data update rebuilds the whole table.
        Debug.Log("==========HandleUpdateRoomDataEvent=========");
        ReloadRoomData();
    }

    /// <summary>
    /// 停止动画、关闭页面后重新读取房间数据
    /// </summary>
    void ReloadRoomData()
    {
        // Animations are stopped and pages closed before RoomData, so old coroutines and dialogs
        // do not act on the rebuilt state.
        StopAllCoroutine(true);
        CloseAllPage();
        RoomData();
    }

    /// <summary>
    /// 点击游戏服务器返回
    /// </summary>
    void ROOM_BACKLOBBY_Handler(Poker7Proto.SC_SUBS_ROOM_BACKLOBBY data)
    {
        // On a refused leave, the wait page is closed and the server's reason is shown. The player
        // stays at the table.
        if (!data.result)
        {
            UIPageManager.PopPage(UIPageManager.WaitTipsPagePath);
            GameManager.ShowMessage(data.reason, GameManager.EnDialogType.enType_Tip, string.Empty);
            return;
        }

        // The broadcast may be about another player; only a leave by this account changes its
        // coin, state and orientation.
        if (LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id.CompareTo(data.levelPlayerId) == 0)//玩家自己
        {
            if (data.jetton > -999999999)
            {
                LMMonoSingleton<LoginManager>.GetInstance().SetAllCoin(data.jetton);
            }
            // The home state is loaded only while the game state is on top, so a reply that
            // arrives after leaving does not load it twice.
            if (appTopState.GetCurStateName() == "CStateGame")
            {
                appTopState.LoadState("CStateHome", false);
                LMMonoSingleton<LobbyManager>.GetInstance().backReason = string.Empty;
                LMMonoSingleton<LobbyManager>.GetInstance().backReason = GameManager.GetLocalizedMessage(data.reason);
                Debug.LogError("backReason444:" + LMMonoSingleton<LobbyManager>.GetInstance().backReason + ":");
                if (LoginManager.IsVerticalMode)
                {
                    // In vertical mode the orientation is set for the lobby. When the table's
                    // layout was VerticalScreen, the screen is locked to landscape-left unless the
                    // device is held in a portrait orientation; in every other layout it is forced
                    // to portrait.
                    switch (LMMonoSingleton<UIGame6PositionChange>.GetInstance().CurPositionType)
                    {
                        case UIGame6PositionChange.enPositionType.VerticalScreen:
                            {
                                if (Input.deviceOrientation != DeviceOrientation.Portrait && Input.deviceOrientation != DeviceOrientation.PortraitUpsideDown)
                                {
                                    Screen.orientation = ScreenOrientation.LandscapeLeft;
                                }
                            }
                            break;
                        default:
                            {
                                Screen.orientation = ScreenOrientation.Portrait;
                            }
                            break;
                    }

                }
            }
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_GAME_OUT));
        }

    }

    /// <summary>
    /// 更新房间数据
    /// roomInfo.fixRoomPrivate: {blind, coinToCash, callInCoin, gameStatus: {logicSeq, gameUniqueId,
    /// gameStatus (enGameState number), fullSet, mWinGet, bBet, nowPlayer (seat, its credit before
    /// any result), gameResult (as message 7/8, in the CompareCard phases)}}.
    /// </summary>
    void RoomData()
    {
        // Rebuilds the table from the lobby's room-enter package. It returns early only when the
        // package itself is null. The private JSON is parsed into PveRoomPoker7Info, and the
        // blind, ratio, call-in base, sequence, seat, round id, game id and room id are stored
        // from it before any view is touched.
        ClientProto.SC_CMD_ROOM_ENTER_body body = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterPack();
        if (body == null)
        {
            return;
        }
        ClientProto.FixRoomInfo roomInfo = body.roomInfo;
        if (roomInfo == null)
        {
            Debug.LogError("RoomInfo is null !!");
        }
        string fix = roomInfo.fixRoomPrivate;
        if (fix == null)
        {
            Debug.LogError("fixRoomPrivate is null !!");
        }
        Poker7Proto.PveRoomPoker7Info pve = JsonUtility.FromJson<Poker7Proto.PveRoomPoker7Info>(fix);

        SetBlind(pve.blind);
        SetCoinToCash(pve.coinToCash);
        SetCallInCoin(pve.callInCoin);

        // Storing the server's sequence here is what clears the -1 that ProcessNeedRevertGame sets
        // after a gap.
        SetLogicSeq(pve.gameStatus.logicSeq);//当前逻辑序列号


        CurPlayerInfo = pve.gameStatus.nowPlayer;    // nowPlayer 不能为null

        SetGameUniqueId(pve.gameStatus.gameUniqueId);

        SetGameID(body.gameid);     //游戏ID
        SetRoomID(body.roomid);     //房间ID


        CurCard = CurPlayerInfo.holeCards;

        SetTotalJetton(CurPlayerInfo.totalJetton);
        // A seat cash of 0 is taken as not reported, so the account coin is shown instead.
        if (CurPlayerInfo.allPacketJetton == 0)
            SetAllPacketJetton(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.coin);
        else
            SetAllPacketJetton(CurPlayerInfo.allPacketJetton);


        // Copied into a new array, so later changes to the parsed status do not reach the stored
        // win list. ResetGameView passes this list to the jackpot display.
        SetWinGetList(new int[pve.gameStatus.mWinGet.Length]);
        for (int i = 0; i < pve.gameStatus.mWinGet.Length; i++)
        {
            GetWinGetList()[i] = pve.gameStatus.mWinGet[i];
        }
        // With no bet list in the seat, the bet list from the previous round is kept.
        if (pve.gameStatus.nowPlayer.betLists != null)
        {
            SetBetlist(new int[pve.gameStatus.nowPlayer.betLists.Length]);
            for (int i = 0; i < GetBetlist().Length; i++)
            {
                GetBetlist()[i] = pve.gameStatus.nowPlayer.betLists[i];
            }
        }

        mStopWinButoon.gameObject.SetActive(false);
        mTishiText.gameObject.SetActive(false);
        mViewModeText.gameObject.SetActive(false);
        mRoomIdText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(Game6LangKeys.KEY_GAME6_INFO_ROOM) + " " + GetRoomID();    //房间ID

        mPlayerNameText.text = CurPlayerInfo.playerNickName;    //玩家名字
        mUniqueIdText.text = UIGame6Config.GetPeriodeStr(GetGameUniqueId());

        // Sets the role: Player when the seat's id matches this account, NoPlayer when the seat is
        // empty, and Watcher otherwise. Only a Player sees the cash.
        if (CurPlayerInfo.playerid != null && CurPlayerInfo.playerid.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id) == 0)
        {//玩家状态
            mCurGameState = StateEnum.Player;
            mGameChips.ShowCash();
        }
        else if (CurPlayerInfo.playerid == null)
        {//无玩家状态
            mCurGameState = StateEnum.NoPlayer;
            mTishiText.gameObject.SetActive(true);
            mGameChips.HideCash();
        }
        else
        {//观察者状态 
            mGameChips.HideCash();
            mCurGameState = StateEnum.Watcher;
            mViewModeText.gameObject.SetActive(true);
            OpenTipsPage(LMMonoSingleton<LocManager>.GetInstance().GetText(Game6LangKeys.KEY_GAME6_INFO_PALYING));
        }

        // Both views start from the seat's hole cards. The compare phases then replace CurCard,
        // and the settlement handler re-initialises the views from it.
        mCardPoker.Init(CurPlayerInfo.holeCards, false);
        mSprotPoker.Init(CurPlayerInfo.holeCards, false);
        mGameChips.Init(true);
        mGameChips.SetChipsInfo(pve.gameStatus);
        mGameChips.SetTFBetValue(GetCoinToCash().ToString());
        mUserBar.Init(mCurGameState, true);
        // The table is rebuilt to match the server's game phase. In the CompareCard states, the
        // result cards and credit are restored before the settlement or compare handler replays
        // the result: the settled credit for the settlement, the seat's credit for the compare,
        // which adds the win to it.
        switch (pve.gameStatus.gameStatus)
        {
            // Bets are closed and the deal is pending, so the idle deal loop runs with its default
            // cards and the coin and FUL buttons are hidden.
            case enGameState.enGameState_betOver_Deal_0:
                {
                    IsStart = false;
                    DisplayDingZhen(new int[0]);
                    mGameChips.HideCash();
                    mUserBar.ShowCoinButton(false, false, 1);
                    mUserBar.ShowBetFoldButton(true, false, false, false);
                    mUserBar.ShowFulButton(false);
                }
                break;
            // Bets are open: the coin, bet, fold and FUL buttons are shown with the logo on both
            // views.
            case enGameState.enGameState_waitBet_1:
                {
                    IsStart = true;
                    mUserBar.ShowCoinButton(false, true, 2);
                    mUserBar.ShowBetFoldButton(false, true, true, false);
                    mUserBar.ShowFulButton(true);
                    mCardPoker.ShowLogo(true);
                    mSprotPoker.ShowLogo(true);
                }
                break;
            case enGameState.enGameState_CompareCard:
                {
                    CurCard = pve.gameStatus.gameResult.cardList;
                    SetTotalJetton(pve.gameStatus.gameResult.nowPlayer.totalJetton);
                    mUserBar.ShowCoinButton(false, false, 3);
                    Poker7Proto.SC_SUBS_GAME_STATUS status = pve.gameStatus;
                    mGameChips.SetChipsCount(enGameState.enGameState_waitBet_3, false, status.nowPlayer.betLists);
                    mGameChips.SetTFCrditValue(status.gameResult.nowPlayer.totalJetton, false, true, false);
                    SC_GAME_SEND_FIXCARD_Handler(status.gameResult, true);
                }
                break;
            case enGameState.enGameState_CompareCard_2:
                {
                    CurCard = pve.gameStatus.gameResult.cardList;
                    SetTotalJetton(pve.gameStatus.nowPlayer.totalJetton);
                    mUserBar.ShowCoinButton(false, false, 3);
                    Poker7Proto.SC_SUBS_GAME_STATUS status = pve.gameStatus;
                    mGameChips.SetChipsCount(enGameState.enGameState_waitBet_3, false, status.nowPlayer.betLists);
                    mGameChips.SetTFCrditValue(status.nowPlayer.totalJetton, false, true, false);
                    SC_GAME_SEND_COMPARE_HANDLER(status.gameResult);
                }
                break;
            // Any other phase leaves the bet buttons hidden except the BF button, with FUL off.
            default:
                {
                    IsStart = true;
                    mUserBar.ShowCoinButton(false, false, 3);
                    mUserBar.ShowBFButton();
                    mUserBar.ShowFulButton(false);
                }
                break;
        }
        // The revert tip is shown once per reconnect. Clearing the flag keeps later rebuilds from
        // the same package from showing it again.
        if (body.isReconnect)
        {
            OpenTipsPage(LMMonoSingleton<LocManager>.GetInstance().GetText(Game6LangKeys.KEY_GAME6_REVERT_OVER));
            body.isReconnect = false;
        }
        // An empty seat takes the table's FUL setting, and an occupied seat takes its own.
        // UpdateFulVal turns 0 into 1.
        if (CurPlayerInfo.playerid == null)
        {
            UpdateFulVal(pve.gameStatus.fullSet);//总值 
        }
        else
        {
            UpdateFulVal(CurPlayerInfo.fullSet);//总值 
        }
    }

    #endregion


    #region /*~~~~~~~~~~~~~~~~~~~~~~~  数据重置  ~~~~~~~~~~~~~~~~~~~~~~~*/
    /// <summary>
    /// GetInstanceWithoutCreate is used so teardown does not create a sound manager or event hub
    /// that has already gone. After the events are removed, the button listeners, text references
    /// and coroutines are cleared.
    /// </summary>
    void OnDestroy()
    {
        if (LMMonoSingleton<SoundManager>.GetInstanceWithoutCreate() != null)
        {
            LMMonoSingleton<SoundManager>.GetInstance().MuteMusic();
        }
        if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate() != null)
        {
            LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEvent(6, HandleUpdateRoomDataEvent);
            LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEvent(LobbyManager.EVENT_GAME_MESSAGE, HandleMessageEvent);
            LMMonoSingleton<GlobalEventNotify>.GetInstance().RemoveEvent(LobbyManager.EVENT_ROOM_REVERT, RevertGameScene);
        }
        RemoveAllEventHandler();
        ResetReferenceUIComponent();
        OnDestoryReset();
    }

    /// <summary>
    /// Stops any stored coroutine and clears each field, so nothing refers to a stopped routine.
    /// </summary>
    void OnDestoryReset()
    {
        mExitAni = null;
        if (WaitAniCor != null)
        {
            StopCoroutine(WaitAniCor);
        }
        WaitAniCor = null;
        if (ShowCardCor != null)
        {
            StopCoroutine(ShowCardCor);
        }
        ShowCardCor = null;
        if (ShowCardCor2 != null)
        {
            StopCoroutine(ShowCardCor2);
        }
        ShowCardCor2 = null;
        if (SelecCardCor != null)
        {
            StopCoroutine(SelecCardCor);
        }
        SelecCardCor = null;
        if (SelecCardCor2 != null)
        {
            StopCoroutine(SelecCardCor2);
        }

        SelecCardCor2 = null;
        if (EndWinCor != null)
        {
            StopCoroutine(EndWinCor);
        }

        EndWinCor = null;
    }

    /// <summary>
    /// 关闭所有弹出页面
    /// </summary>
    void CloseAllPage()
    {
        // Pops the four pop-up pages a phase change can leave open: tips, FUL edit, chips and
        // wait.
        UIPageManager.PopPage(UIPageManager.TipsPagePath);
        UIPageManager.PopPage(UIGame6Config.S_GAME6_EDITFULPAGE);
        UIPageManager.PopPage(UIGame6Config.S_GAME6_CHIPSPAGE);
        UIPageManager.PopPage(UIPageManager.WaitTipsPagePath);
    }
    #endregion


    /// <summary>
    /// 收集筹码棒棒动画
    /// </summary>
    /// <param name="chips">筹码的数量</param>
    void CloseCodeProgress(params int[] chips)
    {

    }



    /// <summary>
    /// Stops every animation, including the result controller, loads the server's cards into both
    /// views, shows the bet and fold buttons and hides FUL.
    /// </summary>
    void GetPoker(params int[] cards)
    {
        StopAllCoroutine(true);
        mCardPoker.GetPokerFromServer(cards, true);
        mSprotPoker.GetPokerFromServer(cards, true);
        mUserBar.ShowBetFoldButton(false, true, true, true);
        mUserBar.ShowFulButton(false);
    }

    void ShowAllBetFoldButton()
    {
        mUserBar.ShowBetFoldButton(false, true, true, true);
    }

    /// <summary>
    /// The highlight coroutines are stored so StopAllCoroutine can end them when the next phase
    /// starts.
    /// </summary>
    void StopDingZhenAni(params int[] cards)
    {
        SelecCardCor = StartCoroutine(mCardPoker.SelectWinCard(cards));
        SelecCardCor2 = StartCoroutine(mSprotPoker.SelectWinCard(cards));
    }

    /// <summary>
    /// 结束之前的动画
    /// </summary>
    void StopAllCoroutine(bool isType = true)
    {
        // Pass false to leave the result controller running. ShowCardMediatorBasedServer does this
        // because it runs as that controller's OnShowCard callback. The shadow bonus display is
        // reset to 0 in every case.
        if (mGameResulet != null && isType)
        {
            mGameResulet.Stop();
        }
        if (WaitAniCor != null)
        {
            StopCoroutine(WaitAniCor);
            WaitAniCor = null;
        }
        if (ShowCardCor != null)
        {
            StopCoroutine(ShowCardCor);
            ShowCardCor = null;
        }
        if (ShowCardCor2 != null)
        {
            StopCoroutine(ShowCardCor2);
            ShowCardCor2 = null;
        }
        if (SelecCardCor != null)
        {
            StopCoroutine(SelecCardCor);
            SelecCardCor = null;
        }
        if (SelecCardCor2 != null)
        {
            StopCoroutine(SelecCardCor2);
            SelecCardCor2 = null;
        }
        if (EndWinCor != null)
        {
            StopCoroutine(EndWinCor);
            EndWinCor = null;
        }
        if (mGameChips != null)
        {
            mGameChips.SetShadowBonusValue(0);
        }
    }






    #region 基础待机动画
    /// <summary>
    /// Shows a tip dialog through GameManager.
    /// </summary>
    public void OpenTipsPage(string tipsMsg)
    {
        GameManager.ShowMessage(tipsMsg, GameManager.EnDialogType.enType_Tip);
    }

    /// <summary>
    /// The game's part of a lobby broadcast: the latest wins of the table.
    /// </summary>
    public void OnHistoryScroll(string history)
    {
        mHistoryText.text = history;
    }

    /// <summary>
    /// 开始待机发牌动画，没有牌时使用默认牌
    /// </summary>
    void DisplayDingZhen(params int[] cardShow)
    {
        // An empty array falls back to a fixed sequence of seven values, the length the idle loop
        // needs.
        if (cardShow.Length == 0)
        {
            cardShow = new int[] { 66, 1, 65, 2, 13, 61, 45 };
        }
        WaitAniCor = StartCoroutine(InitDisplayDingZhen(cardShow));
    }

    /// <summary>
    /// Waits waitTime before the first frame and between frames, so each count stays on screen for
    /// one second at the default value.
    /// </summary>
    IEnumerator InitDisplayDingZhen(int[] disPlayCards)
    {
        int[] cards = null;
        int step = 0;
        int count = 0;
        yield return new WaitForSeconds(waitTime);
        while (true)
        {
            // idleDealCounts shows 1, 2, …, 7 cards and then 0, wrapping by modulo. Each step
            // copies the first count cards, so the idle deal grows card by card and then clears.
            count = idleDealCounts[step++];
            step = step % idleDealCounts.Length;
            cards = new int[count];
            // disPlayCards needs at least seven entries, because the largest count copied is
            // seven.
            System.Array.Copy(disPlayCards, cards, count);
            mCardPoker.ShowPokerAni(cards);
            mSprotPoker.ShowPokerAni(cards);
            yield return new WaitForSeconds(waitTime);
        }
    }

    /// <summary>
    /// 牌的发牌动画等待
    /// </summary>
    /// <param name="waitTime"></param>
    /// <param name="cardShow"></param>
    public void WaitAniShow(float waitTime, params int[] cardShow)
    {
        // CurCard is set before the animation starts, so a settlement during the deal
        // re-initialises the views from these cards.
        CurCard = cardShow;
        if (ShowCardCor != null)
        {
            StopCoroutine(ShowCardCor);
        }
        ShowCardCor = null;
        if (ShowCardCor2 != null)
        {
            StopCoroutine(ShowCardCor2);
        }
        ShowCardCor2 = null;

        //到这里 1.手动玩本局游戏 2.重进游戏 
        if (cardShow.Length != 7)
        {
            // For a deal of any length other than 7, the bet and fold buttons are shown at once. A
            // full seven-card deal shows them only through the views' end callbacks.
            mUserBar.ShowBetFoldButtonAfterSendCard();
        }

        // When the deal animation ends, a seven-card hand is fixed on the view and its last three
        // cards are revealed; shorter hands stop there.
        ShowCardCor = StartCoroutine(mCardPoker.ShowCardAni2(cardShow, waitTime, delegate
        {
            if (cardShow.Length != 7)
            {
                return;
            }
            mCardPoker.SetHandCard(cardShow);
            mCardPoker.ShowLastThreeCard(true);
        }));



        ShowCardCor2 = StartCoroutine(mSprotPoker.ShowCardAni2(cardShow, waitTime, delegate
        {
            if (cardShow.Length != 7)
            {
                return;
            }
            mSprotPoker.SetHandCard(cardShow);
            mSprotPoker.ShowLastThreeCard(true);
        }));
    }

    /// <summary>
    /// A shown win goes into the credit: the credit counts up to the total the server settled.
    /// </summary>
    public void DoFlyNum()
    {
        // Sends the stored total, which the settlement and compare handlers set, to the credit
        // display.
        mGameChips.SetTFCrditValue(GetTotalJetton(), true, true, false);
    }

    void StarCounting(long count)
    {
        // The threshold is strict: 100000 plays the normal win sound and 100001 the big one.
        bool isBig = count > 100000;
        if (isBig)
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_GAME_WIN_BIG));
        }
        else
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_GAME_WIN));
        }
    }

    IEnumerator StartCountWin(Poker7Proto.SC_SUBS_COMP_CARDS_RES data)
    {
        // Plays the stages of a compare result in a fixed order: jackpot, FUL, murni, shadow, then
        // the plain win. Each stage runs only if its amount is positive, and the coroutine waits
        // for the time the chips display returns before the next. The data is changed in place.
        UIGame6Chips.enJoppyType curJPType;
        UIGame6Chips.enJoppyType endJPType;
        //判断JPPY中奖
        if (data.nowPlayer.jpWin > 0)
        {
            print("jppy win");
            // A card type of 0 is treated as 1 before the enum offset 10 minus type is taken.
            // Types 10 and 7 give 0 and 3.
            data.cardType = (data.cardType == 0 ? 1 : data.cardType);
            curJPType = (UIGame6Chips.enJoppyType)(10 - data.cardType);
            endJPType = (UIGame6Chips.enJoppyType)(10 - data.jPCardType);
            // The plain win is shown with the jackpot and then zeroed, so the last stage is
            // skipped and the murni stage gets 0. Example: jpWin 500 and winJetton 20 show 520
            // here, and nothing at the end.
            float jpTime = mGameChips.EndJappyWin(curJPType, endJPType, data.nowPlayer.jpWin + data.nowPlayer.winJetton);//先展示赢的筹码动画 展示完之后再展示奖池翻牌
            data.nowPlayer.winJetton = 0;

            yield return new WaitForSeconds(jpTime);
          
        }
        if (data.nowPlayer.fullWin > 0)
        {
             mCardPoker.ShowFulWin();
             mSprotPoker.ShowFulWin();
             float fullTime = mGameChips.EndFullWIn(data.nowPlayer.fullWin);
       
             yield return new WaitForSeconds(fullTime); 
        }
        if (data.nowPlayer.murniWin > 0)
        {
            mCardPoker.ShowWinImg();
            mSprotPoker.ShowWinImg();
            float murTime = mGameChips.EndMurinWin(data.nowPlayer.murniWin, data.cardType, data.nowPlayer.winJetton);
           
            yield return new WaitForSeconds(murTime);
        }
        if (data.nowPlayer.shadowWin > 0)
        {
            float shadowTime = mGameChips.EndShadowWin(data.nowPlayer.shadowWin);
            yield return new WaitForSeconds(shadowTime);
        }
        if (data.nowPlayer.winJetton > 0)
        {
            float betTime = mGameChips.EndOnlyWin(data.nowPlayer.winJetton, data.cardType);
           
             yield return new WaitForSeconds(betTime);
        }

        yield return null;
    }

    void BeginShadowWinMediator(long shadowWin)
    {
        // Sets the shadow win on the chips display.
        mGameChips.SetShadowWin(shadowWin);
    }
    void BeginOnlyWinMediator(long winGet, int cardType)
    {
        // Plays the voice for the four top hand types, those with an offset 10 minus type of 0 to
        // 3, then the matching jackpot clip. Lower types play neither and only set the win.
        if (10 - cardType == 0)
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_CARDTYPE_ROYALFLUSH));
        }
        else if (10 - cardType == 1)
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_CARDTYPE_5OFKIND));
        }
        else if (10 - cardType == 2)
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_CARDTYPE_STRAIGHTFLUSH));
        }
        else if (10 - cardType == 3)
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_CARDTYPE_4OFKIND));
        }


        OnPlayJappyMusicOnceHandler((UIGame6Chips.enJoppyType)(10 - cardType));
        mGameChips.SetOnlyWin(winGet, cardType);
    }
    void BeginFullWinMediator(long fullWin)
    {
        // Plays the FUL sound, marks the FUL win on both views and sets the amount on the chips
        // display.
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_FUL_GOLD));
        mCardPoker.ShowFulWin();
        mSprotPoker.ShowFulWin();
        mGameChips.SetFullWin(fullWin);
    }
    void BeginMurniWinMediator(long winGet, int cardType, long winJetton)
    {
        // Marks the win on both views and passes the murni amount, type and plain win to the chips
        // display.
        mCardPoker.ShowWinImg();
        mSprotPoker.ShowWinImg();
        mGameChips.SetMurinWin(winGet, cardType, winJetton);
    }

    void BeginJpWinMediator(int cardType, int jpType, long winJpValue)
    {
        mCardPoker.ShowWinImg();
        mSprotPoker.ShowWinImg();
        print("jppy win");
        // Uses the same type mapping as StartCountWin. The end type's jackpot music is handed to
        // PlayJappyBonus as its callback.
        cardType = (cardType == 0 ? 1 : cardType);
        UIGame6Chips.enJoppyType curJPType = (UIGame6Chips.enJoppyType)(10 - cardType);
        UIGame6Chips.enJoppyType endJPType = (UIGame6Chips.enJoppyType)(10 - jpType);

        mGameChips.PlayJappyBonus(curJPType, endJPType, winJpValue, () => { OnPlayJappyMusicOnceHandler(endJPType); });
    }

    void ShowCardMediatorBasedServer(int[] comingCard,int[] shadowLists)
    {
        // Stops animations but leaves the result controller running. Both views then load the
        // cards, show the last three and highlight shadowLists.
        StopAllCoroutine(false);
        mCardPoker.GetPokerFromServer(comingCard, false);
        mSprotPoker.GetPokerFromServer(comingCard, false);
        mCardPoker.ShowLastThreeCard(true);
        mSprotPoker.ShowLastThreeCard(true);
        StopDingZhenAni(shadowLists);
    }

    #endregion



    /// <summary>
    /// Which card view is visible. MyStart presets SPROT so its first toggle ends on CARD.
    /// </summary>
    enum GameType
    {
        CARD,
        SPROT,
    }
    GameType CurGameType;


    /// <summary>
    /// 按钮点击事件
    /// </summary>
    void OnClickRulerButton()
    {
        UIPageManager.OpenPage(UIGame6Config.S_GAME6_RULERPAGE);
    }
    /// <summary>
    /// 按钮点击事件
    /// </summary>
    void OnClickSwitchCardButton()
    {

        // Swaps the two roots and the button icon in one step, so the icon always names the hidden
        // view.
        if (CurGameType == GameType.CARD)
        {
            mSprotPokerRoot.SetActive(true);
            mCardPokerRoot.SetActive(false);
            mSprotButton.transform.GetComponentsInChildren<Image>()[1].sprite = mLYMBtnCardSpt;
            CurGameType = GameType.SPROT;
        }
        else if (CurGameType == GameType.SPROT)
        {
            mSprotPokerRoot.SetActive(false);
            mCardPokerRoot.SetActive(true);
            mSprotButton.transform.GetComponentsInChildren<Image>()[1].sprite = mLYMBtnManSpt;
            CurGameType = GameType.CARD;
        }
    }

    void SC_GAME_SEND_COMPARE_HANDLER(Poker7Proto.SC_SUBS_COMP_CARDS_RES data)
    {
        // Handles a compare. Only a seated Player gets the stop-win button, and StopWinHandler
        // acts only after IsCountWin is set below.
        if (mCurGameState == StateEnum.Player)
        {
            mStopWinButoon.gameObject.SetActive(true);
        }
        StopAllCoroutine();
        CloseAllPage();
        LMMonoSingleton<SoundManager>.GetInstance().StopAllVoice();
        mUserBar.ShowFulButton(false);
        IsStart = false;
        // The five amounts are summed before StartCountWin zeroes winJetton, so the total still
        // includes the plain win. Example: credit 1000 with jpWin 50 and winJetton 30 becomes
        // 1080.
        long awardCoins = data.nowPlayer.jpWin + data.nowPlayer.murniWin + data.nowPlayer.winJetton + data.nowPlayer.fullWin + data.nowPlayer.shadowWin;

        SetTotalJetton(GetTotalJetton() + awardCoins);
        IsCountWin = true;
        // The bar is set to Watcher while the win is shown, whatever the real role.
        mGameChips.Init(false);
        mGameChips.SetChipsCount(enGameState.enGameState_sendCard_4, false, GetBetlist());
        mUserBar.Init(UIGame6Root.StateEnum.Watcher, false);
        mCardPoker.StopCardAnimator();
        mSprotPoker.StopCardAnimator();
        mCardPoker.ShowLastThreeCard(false);
        mSprotPoker.ShowLastThreeCard(false);
        // The key cards from the result are highlighted on both views.
        StopDingZhenAni(data.ShowKeyCard);
        mUserBar.ShowBetFoldButton(false, false, false, false);
        // Each positive amount preloads its display before the count runs.
        if (data.nowPlayer.jpWin > 0)
        {
            mGameChips.SetJappyValue(10 - data.cardType);
        }

        if (data.nowPlayer.shadowWin > 0)
        {
            mGameChips.SetShadowBonusValue(data.nowPlayer.shadowWin);
        }

        if (data.nowPlayer.murniWin > 0)
        {
            mGameChips.SetMurinWin(data.nowPlayer.murniWin, data.cardType, data.nowPlayer.winJetton);
        }
        if (data.nowPlayer.winJetton > 0)
        {
            mGameChips.SetValueRed(10 - data.cardType, data.nowPlayer.winJetton);
        }
        LMMonoSingleton<SoundManager>.GetInstance().StopAllVoice();
        // The win sound is chosen from the summed award, then the staged count starts.
        StarCounting(awardCoins);
        EndWinCor = StartCoroutine(StartCountWin(data));
    }

    void OnClickCashierButton()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_CLICK));
        print("cashier button click");
        // Builds other than the normal live one, and Windows players, open the vertical bank page,
        // adding a fourth false argument when the bank rule applies. The normal live build on
        // other platforms opens the new-API bank page. Each path checks the opened page and its
        // component for null.
        if (Application.identifier != LoginManager.NORMAL_APP_LIVE_ID || Application.platform == RuntimePlatform.WindowsPlayer)
        {//其他的渠道都可以显示这个界面
            GameObject bankPage = UIPageManager.OpenPage(UIPageManager.BankPagePathForVertical);
            if (bankPage != null)
            {
                if (LoginManager.IsBankRequireRule)
                {
                    UIBankPageForVertical bankPageView = bankPage.GetComponent<UIBankPageForVertical>();
                    if (bankPageView != null)
                    {
                        bankPageView.OpenBankPage(true, false, GetRoomID(),false);
                    }
                }
                else
                {
                    UIBankPageForVertical bankPageView = bankPage.GetComponent<UIBankPageForVertical>();
                    if (bankPageView != null)
                    {
                        bankPageView.OpenBankPage(true, false, GetRoomID());
                    }
                }
               
            }
        }
        else
        {
            GameObject bankPage = UIPageManager.OpenPage(UIPageManager.BankPageForVerticalPathForNewApi);
            if (bankPage != null)
            {
                UIBankPageForVertical bankPageView = bankPage.GetComponent<UIBankPageForVertical>();
                if (bankPageView != null)
                {
                    bankPageView.OpenBankPage(true, false, GetRoomID());
                }
            }
        }
    }
    /// <summary>
    /// 点击收分（只有玩家可以点击）
    /// </summary>
    void StopWinHandler()
    {
        // Sends sub-command 14 with a default-constructed body. It is sent only during a shown
        // result and only by a Player.
        if (IsCountWin && mCurGameState == StateEnum.Player)
        {
            Poker7Proto.CS_SUBS_SET_FULL data = new Poker7Proto.CS_SUBS_SET_FULL();
            string json = JsonUtility.ToJson(data);
            UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, GetGameID(), 14, json);
        }
    }

    /// <summary>
    /// 结算
    /// </summary>
    /// <param name="data"></param>
    /// <param name="isReconnect"></param>
    void SC_GAME_SEND_FIXCARD_Handler(Poker7Proto.SC_SUBS_COMP_CARDS_RES data, bool isReconnect = false)
    {
        // Handles a settlement: stops animations, closes pages, stores the server's settled total
        // as the credit and hands the result to mGameResulet, which calls back the mediators wired
        // in MyStart. isReconnect is true when RoomData replays a settlement during a rebuild.
        StopAllCoroutine();
        CloseAllPage();
        mUserBar.ShowFulButton(false);
        IsStart = false;
        long awardCoins = data.nowPlayer.jpWin + data.nowPlayer.murniWin + data.nowPlayer.winJetton + data.nowPlayer.fullWin + data.nowPlayer.shadowWin;
        SetTotalJetton(data.nowPlayer.totalJetton);
        IsCountWin = false;

        mCardPoker.Init(CurCard, false);
        mSprotPoker.Init(CurCard, false);
        mGameChips.Init(false);

        mUserBar.ShowBetFoldButton(false, false, false, false);
        // With no award there is nothing to count, so collecting is allowed at once.
        if (awardCoins <= 0)
        {
            IsCountWin = true;
            mUserBar.ShowBetFoldButton(false, false, false, false);
        }

        mGameResulet.SetResultData(data, this, isReconnect);
    }


    /// <summary>
    /// 发牌
    /// </summary>
    void SC_GAME_SEND_CARD_Handler(Poker7Proto.SC_SUBS_SEND_HAND_CARD body)
    {
        // A new deal stops any animation or count still running and clears the empty-seat tip
        // before the cards are dealt.
        StopAllCoroutine();
        mCardPoker.StopCardAnimator();
        mSprotPoker.StopCardAnimator();
        CloseAllPage();
        IsCountWin = false;

        mTishiText.gameObject.SetActive(false);


        CurCard = body.cardList;

        // The role is recomputed from the stored seat, so CurPlayerInfo must hold a seat with a
        // player id here.
        if (CurPlayerInfo.playerid.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id) == 0)
        {//玩家状态
            mCurGameState = StateEnum.Player;
        }
        else
        {//观察者状态 
            mCurGameState = StateEnum.Watcher;
        }

        IsStart = true;


        // 6.5 is the time given to the deal animation on both views.
        WaitAniShow(6.5f, body.cardList);     //服务器发牌
        mUserBar.ShowFulButton(false);
    }






    /// <summary>
    /// 下注回应
    /// </summary>
    void SC_GAME_SEND_BET_Handler(Poker7Proto.SC_SUBS_SEND_BET body)    //点击下注 + 
    {
        // The server's bet list is copied first, for every bet type.
        SetBetlist(new int[body.betLists.Length]);
        for (int i = 0; i < GetBetlist().Length; i++)
        {
            GetBetlist()[i] = body.betLists[i];
        }
        StopAllCoroutine();
        mCardPoker.StopCardAnimator();
        mSprotPoker.StopCardAnimator();
        mGameChips.Init(false);
        IsStart = false;
        UIPageManager.PopPage(UIPageManager.WaitTipsPagePath);
        // Only betType 5, a bet, updates the credit, cash, chips and prize. Any other type just
        // stops the animations and closes the wait page.
        if (body.betType == 5)
        {
            SetTotalJetton(body.totalJetton);
            SetAllPacketJetton(body.allPacketJetton);

            mGameChips.SetTFCrditValue(body.totalJetton, true, true, false);
            mGameChips.SetCash(body.allPacketJetton, false);
            mGameChips.SetChipsCount((enGameState)body.mGameState, true, body.betLists);
            mGameChips.SetChipsPrize(body.murniWinGet);
        }
    }

    /// <summary>
    /// 倍数设置回应
    /// </summary>
    void SC_SUBS_SET_FULL_Handler(Poker7Proto.SC_SUBS_SET_FULL data)
    {
        // The FUL reply closes the wait and edit pages, then stores the new value.
        UIPageManager.PopPage(UIPageManager.WaitTipsPagePath);
        UIPageManager.PopPage(UIGame6Config.S_GAME6_EDITFULPAGE);
        UpdateFulVal(data.card);
    }

    /// <summary>
    /// 倍数设置
    /// </summary>
    void UpdateFulVal(int fulVal)
    {
        // 0 is stored and shown as 1, so CurFulVal is never 0. The stored value seeds the edit
        // page in OpenFullPage.
        fulVal = fulVal == 0 ? 1 : fulVal;
        CurFulVal = fulVal;
        mGameChips.SetFulShow(fulVal);
    }

    /// <summary>
    /// 打开补牌界面
    /// </summary>
    void OpenFullPage()
    {
        // Opens the FUL edit page with the current value if the page and its component exist.
        GameObject obj = UIPageManager.OpenPage(UIGame6Config.S_GAME6_EDITFULPAGE);
        if (obj != null)
        {
            UIGame6EditFULPage fulPagePanel = obj.GetComponent<UIGame6EditFULPage>();
            if (fulPagePanel != null)
            {
                fulPagePanel.OpenEidtFULPage(CurFulVal);
            }
        }
    }

    #region 比牌开局/计算
    /// <summary>
    /// 游戏开始
    /// </summary>
    /// <param name="data"></param>
    void SC_GAME_GAME_START_Handler(Poker7Proto.SC_SUBS_GAME_START data)
    {
        // Stores the new seat, credit, round id and prize before branching on the phase. The
        // idle-deal phase shows a credit of 0, the waiting-bet phase opens betting, and any other
        // phase rebuilds the table from the room package.
        CurPlayerInfo = data.nowPlayer;
        SetTotalJetton(data.nowPlayer.totalJetton);
        SetGameUniqueId(data.gameUniqueId);
        mGameChips.SetChipsPrize(data.murniWinGet);
        if (data.gameStatus == enGameState.enGameState_betOver_Deal_0)
        {
            BetOverDealHandler();
            mGameChips.SetTFCrditValue(0, false, true, false);

        }
        else if (data.gameStatus == enGameState.enGameState_waitBet_1)
        {//! 可以点击了
            IsStart = true;
            StartClickHandler();
        }
        else
        {
            IsStart = true;
            CurPlayerInfo = data.nowPlayer;
            ReloadRoomData();
        }
    }

    /// <summary>
    /// 下注结束，进入待机发牌动画
    /// </summary>
    void BetOverDealHandler()
    {
        // Closing bets stops all voices, resets the view and starts the idle deal with the default
        // cards.
        LMMonoSingleton<SoundManager>.GetInstance().StopAllVoice();
        ResetGameView();
        DisplayDingZhen(new int[0]);
        mUserBar.ShowCoinButton(false, false, 1);
        mUserBar.ShowBetFoldButton(true, false, false, false);
        mUserBar.ShowFulButton(false);
    }

    void StartClickHandler()
    {
        LMMonoSingleton<SoundManager>.GetInstance().StopAllVoice();
        ResetGameView();
        // The credit shown is the total stored from the start message.
        mGameChips.SetTFCrditValue(GetTotalJetton(), false, true, false);
        mUserBar.SetGameStart();
        mUserBar.ShowCoinButton(false, true, 2);
        mUserBar.ShowBetFoldButton(false, true, true, false);
        mUserBar.ShowFulButton(true);
        mCardPoker.ShowLogo(true);
        mSprotPoker.ShowLogo(true);
        mGameChips.SetShadowBonusValue(0);
    }

    /// <summary>
    /// 新一局开始时重置界面
    /// </summary>
    void ResetGameView()
    {
        // Stops every coroutine and closes pages before re-initialising, so nothing from the last
        // round acts on the new one. The round id, names and role are refreshed from the stored
        // seat.
        StopAllCoroutine(true);
        CloseAllPage();
        mStopWinButoon.gameObject.SetActive(false);
        IsCountWin = false;
        mTishiText.gameObject.SetActive(false);
        // CurCard is reset to the seat's hole cards, dropping the last round's result cards.
        CurCard = CurPlayerInfo.holeCards;
        mRoomIdText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(Game6LangKeys.KEY_GAME6_INFO_ROOM) + " " + GetRoomID();
        mPlayerNameText.text = CurPlayerInfo.playerNickName;
        mUniqueIdText.text = UIGame6Config.GetPeriodeStr(GetGameUniqueId());
        // The seat must have a player id here; an empty seat is only handled in RoomData.
        if (CurPlayerInfo.playerid.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id) == 0)
        {//玩家状态
            mCurGameState = StateEnum.Player;
            mViewModeText.gameObject.SetActive(false);
        }
        else
        {//观察者状态 
            mCurGameState = StateEnum.Watcher;
            mViewModeText.gameObject.SetActive(true);
        }
        // The jackpot display gets the win list stored by the last RoomData; a start message does
        // not update it.
        mGameChips.SetJappyValue(GetWinGetList());
        mCardPoker.Init(CurPlayerInfo.holeCards, false);
        mSprotPoker.Init(CurPlayerInfo.holeCards, false);
        mGameChips.Init(true);
        mUserBar.Init(mCurGameState, true);
        UpdateFulVal(CurPlayerInfo.fullSet);
    }

    #endregion


    #region 取操作，请求服务器

    /// <summary>
    /// 用户上分或者下分之后的广播
    /// </summary>
    /// <param name="data"></param>
    void SC_GAME_CALL_IN_Handler(Poker7Proto.SC_SUBS_CALL_IN data)
    {
        // A nowCoin of 0 plays the take-out sound. Any other value shows the BF button if a round
        // is open. Either way the credit and cash are stored and shown.
        if (data.nowCoin == 0)
        {
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(LMMonoSingleton<LocManager>.GetInstance().GetText(GameSoundTypeEnum.SevenPoker_CHIPS_TAKEOUT));
        }
        else if (IsStart)
        {
            mUserBar.ShowBFButton();

        }

        UIPageManager.PopPage(UIPageManager.WaitTipsPagePath);
        SetTotalJetton(data.nowCoin);
        SetAllPacketJetton(data.allPacketJetton);
        mGameChips.SetTFCrditValue(data.nowCoin, true, true, false);
        mGameChips.SetCash(data.allPacketJetton, true);
    }

    /// <summary>
    /// 刷新余额回复
    /// </summary>
    /// <param name="body"></param>
    void SC_GET_TAKE_AWARD_RESULT_Handler(Poker7Proto.SC_SUBS_REFRESH_BALANCE body)
    {
        // Closes the wait page opened by PlayGetBonusAwardReq and stores the cash the server
        // reported.
        UIPageManager.PopPage(UIPageManager.WaitTipsPagePath);
        SetAllPacketJetton(body.allPacketJetton);
        mGameChips.SetCash(body.allPacketJetton, false);

    }
    #endregion

}
