/*
 * Drives a slot-machine lobby screen that has a horizontal and a vertical layout: it polls the
 * server for the slot game list, shows the matching list items, and opens the room page of the
 * game the player picks. OnEnable clears the cached list and starts polling, Update sends list
 * requests, and OnGetGameListAck stores each reply and re-arms the timer. A room opens in two
 * steps: DownLoadToEnterRoom may show a download prompt, and only when no download is needed is
 * the room page loaded or reactivated. Opening a room stops polling and hides both list roots.
 * OnClickEnterTransPage reverses this by closing every room page through CloseOtherPages and
 * restarting polling.
 */
namespace Game17
{
    #region 引用
    using ClientProto;
    using DG.Tweening;
    using PelriRel.PBCommonProtoESLive;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    #endregion

    /// <summary>
    /// Keeps one static instance, set in Awake and cleared in OnDestroy. Each Inspector block has a
    /// horizontal copy and a vertical copy, and almost every step is applied to both copies.
    /// </summary>
    internal sealed class UIRoomSlotMachine : MonoBehaviour
    {
        #region 公共字符串常量
        #region 游戏 ID
        /// <summary>
        /// Game ids are kept as strings so that they can be compared directly with server gameId
        /// values and with list item names. For example, 17.ToString() gives "17".
        /// </summary>
        internal static readonly string GameDragonId = 17.ToString();
        internal static readonly string GameCashCoveId = 18.ToString();
        internal static readonly string GameSuperDragonId = 19.ToString();
        internal static readonly string GameSuperDragonDeluxeId = 20.ToString();
        /// <summary>
        /// The id "21" for the bird party game has no constant here; it is written inline wherever
        /// it is needed.
        /// </summary>
        internal static readonly string GameNostrumGemsID = 25.ToString();
        #endregion

        // 游戏列表消息事件 ID
        private const int EventLobbyMsgInformation = 35;
        #endregion

        #region Inspector
        #region 横屏
        /// <summary>
        /// List items are matched to games by their GameObject name, so each item in
        /// m_SlotMachineItemArray must be named with its game id.
        /// </summary>
        [Header("Horizontal")]
        // 關閉按鈕
        [SerializeField]
        private Button m_CloseButton = null;

        // 银行按钮
        [SerializeField]
        private Button m_BankButton = null;

        // 游戏列表根节点
        [SerializeField]
        private GameObject m_GameListRoot = null;

        // 龙舟台球转轮
        [SerializeField]
        private ViewForDragons m_DragonScroll = null;

        // 游戏列表项
        [SerializeField]
        private UIRoomSlotMachineItem[] m_SlotMachineItemArray = null;
        #endregion

        #region 竖屏
        /// <summary>
        /// These fields mirror the horizontal ones. Any code path that updates one layout also
        /// updates this one when the field is set.
        /// </summary>
        [Header("Vertical")]
        [Space(10f)]

        // 關閉按鈕
        [SerializeField]
        private Button m_CloseButtonV = null;

        // 银行按钮
        [SerializeField]
        private Button m_BankButtonV = null;

        // 游戏列表根节点
        [SerializeField]
        private GameObject m_GameListRootV = null;

        // 龙舟台球转轮
        [SerializeField]
        private ViewForDragons m_DragonScrollV = null;

        // 游戏列表项
        [SerializeField]
        private UIRoomSlotMachineItem[] m_SlotMachineItemArrayV = null;
        #endregion
        #endregion

        #region 私有成员
        #region 游戏相关 – 特有
        // 当前操作的游戏类型
        private EnGameStatus _enCurGameStatus = EnGameStatus.None;

        // 記錄五龍 PageGo
        private GameObject _dragonPageGo = null;

        // 記錄聚寶櫃 PageGo
        private GameObject _cashcovePageGo = null;

        // 記錄 SD 豪華版 PageGo
        private GameObject _sdDeluxePageGo = null;

        // 記錄 強勁版 PageGo
        private GameObject _superDragonPageGo = null;

        // 記錄 財寶嘉年華 PageGo
        private GameObject _birdpartyPageGo = null;

        // 記錄 NostrumGems PageGo
        private GameObject _NostrumGemsPageGo = null;
        #endregion

        // 點選遊戲主頁而進入游戏 PageGo,記下來最後在顯示出來,Get 使用者 Click 的遊戲主頁
        private string _pageOpenByGameIDStr = null;
        #endregion

        #region 游戏相关 – 共用
        // 游戏列表
        private Dictionary<string, SoltUnitInfo> _slotGameList = new Dictionary<string, SoltUnitInfo>();

        // 请求游戏列表间隔
        private float _requreGameListClipTime = 40f;

        // 获取消息过程等待时间
        private float _messageWaiteTime = 5f;

        // 请求游戏列表 - 下次请求时间
        private float _nextRequreTime = -1f;

        // 点开游戏提示中奖率
        private string _showTipsLeft = "1";
        /// <summary>
        /// The two bounds are formatted into the localized open-room tip, in that order, when no
        /// room could be opened on entry.
        /// </summary>
        private string _showTipsRight = "100";
        #endregion

        /// <summary>
        /// Returned by GetInstance. It is null before Awake runs and after OnDestroy runs.
        /// </summary>
        private static UIRoomSlotMachine _instance = null;

        /// <summary>
        /// Allow-list of game ids, filled once from LoginManager.GameIds. When it is empty,
        /// OnGetGameListAck accepts every slot entry the server sends.
        /// </summary>
        List<string> tempCurGameIdFromServer = new List<string>();
        /// <summary>
        /// Opens a room by numeric game id through UIPageManager's page table. It returns true if
        /// the room page for that id is already the one on record. The previous page is unloaded
        /// before the download check runs. A non-numeric id, a pending download, or a page that
        /// fails to instantiate or comes up inactive all return false, and _pageOpenByGameIDStr is
        /// then left unchanged.
        /// </summary>
        private bool JudgeIsOpenByGameId(string gameID)
        {
            // A non-numeric id such as "" fails TryParse and goes straight to the final return
            // false, with no page popped.
            int gameNumber = 0;
            if (int.TryParse(gameID, out gameNumber))
            {
                // The page name comes from UIPageManager's table for the room page type. For
                // example, "1017" becomes the room page name for 1017, and that name is the value
                // stored in _pageOpenByGameIDStr.
                string pageName = UIPageManager.GetPageName(gameNumber, UIPageManager.PageType.RoomPage);
                if (_pageOpenByGameIDStr == pageName)
                {
                    // 與上次相同遊戲 
                    return true;
                }

                if (!string.IsNullOrEmpty(_pageOpenByGameIDStr))
                {
                    UIPageManager.PopPage(_pageOpenByGameIDStr);
                }
                // The number is cast to EnFunctionType and its enum name is used as the download
                // key. The download items are looked up by the same gameID string.
                if (DownLoadToEnterRoom(((GameDefine.EnFunctionType)gameNumber).ToString(), LocManager.GetInstance().GetText(LocalizationKey.KEY_GAME17_DOWNLOAD_PROMPT_CONTENT), GetUIDoItemDownScpsByGameID(gameID)))
                {
                    return false;
                }

                // The same enum name is passed to LoadPage as the page's function key.
                GameObject pageGo = UIPageManager.LoadPage(pageName, ((GameDefine.EnFunctionType)gameNumber).ToString());
                if (pageGo != null)
                {
                    if (pageGo.activeSelf)
                    {
                        _pageOpenByGameIDStr = pageName;
                        return true;
                    }
                }
                return false;
            }
            return false;
        }
        private bool JudgeIsOpenNostrumGems()
        {
            // Nostrum Gems
            {
                // When a download is still pending, the method returns before any page is created
                // or shown.
                if (DownLoadToEnterRoom(GameDefine.NostrumGemsKey, LocManager.GetInstance().GetText(LocalizationKey.KEY_GAME17_DOWNLOAD_PROMPT_CONTENT), GetUIDoItemDownScpsByGameID(GameNostrumGemsID)))
                {
                    return false;
                }

                // A cached page is reactivated rather than loaded again. CloseOtherPages nulls the
                // reference, so the next open after that loads a fresh page.
                if (_NostrumGemsPageGo != null)
                {
                    _NostrumGemsPageGo.SetActive(true);
                }
                else
                {
                    _NostrumGemsPageGo = UIPageManager.LoadPage(UIPageManager.game25GamblePath, GameDefine.EnFunctionType.NostrumGems.ToString());
                }

                if (_NostrumGemsPageGo != null)
                {
                    // The call succeeds only when the page ended up active. The same pattern holds
                    // in the other JudgeIsOpen methods.
                    if (_NostrumGemsPageGo.activeSelf)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        private bool JudgeIsOpenSDDeluxe()
        {
            // SD 豪華
            {
                // This game uses its own localization table for the download prompt text.
                if (DownLoadToEnterRoom(GameDefine.EnFunctionType.SuperDragonDeluxe.ToString(), LocManager.GetInstance().GetText(LocalizationKeyGame20.KEY_GAME20_DOWNLOAD_PROMPT_CONTENT), GetUIDoItemDownScpsByGameID(GameSuperDragonDeluxeId)))
                {
                    return false;
                }

                // Follows the same reuse-or-load pattern as the other room openers. Here the page
                // is _sdDeluxePageGo under game20RoomPagePath.
                if (_sdDeluxePageGo != null)
                {
                    _sdDeluxePageGo.SetActive(true);
                }
                else
                {
                    _sdDeluxePageGo = UIPageManager.LoadPage(UIPageManager.game20RoomPagePath, GameDefine.EnFunctionType.SuperDragonDeluxe.ToString());
                }

                if (_sdDeluxePageGo != null)
                {
                    if (_sdDeluxePageGo.activeSelf)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #region Event – MonoBehaviour
        private void Awake()
        {
            // The instance is set before anything else, so GetInstance works during the rest of
            // startup.
            _instance = this;
            InitEnter();
        }

        /// <summary>
        /// Use this for initialization
        /// </summary>
        private void Start()
        {
            #region 音效
            // Music playback is set up so that a repeat request does not restart the same track,
            // and the lobby track loops.
            SoundManager.GetInstance().PlayBGMWithNoSamePlay(LocManager.GetInstance().GetText(BindingSoundKey.FIVEDRAGON_BG_LOBBY));
            #endregion

            #region 绑定事件
            // Every listener added here is removed in OnDestroy. Each button is checked for null
            // because a layout may leave it unassigned.
            if (m_CloseButton != null)
            {
                m_CloseButton.onClick.AddListener(OnClickClose);
            }
            if (m_CloseButtonV != null)
            {
                m_CloseButtonV.onClick.AddListener(OnClickClose);
            }
            if (m_DragonScroll != null)
            {
                // Both dragon scrolls are started and given image 1 in the same way.
                m_DragonScroll.MyStart();
                m_DragonScroll.SetDragonImage(1);
            }
            if (m_DragonScrollV != null)
            {
                m_DragonScrollV.MyStart();
                m_DragonScrollV.SetDragonImage(1);
            }
            if (m_BankButton != null)
            {
                m_BankButton.onClick.AddListener(OpenBankPage);
            }
            if (m_BankButtonV != null)
            {
                m_BankButtonV.onClick.AddListener(OpenBankPage);
            }
            #endregion
        }

        private void OnEnable()
        {
            // Removes any leftover tip page from an earlier visit before the list is rebuilt.
            UIPageManager.PopPage(UIPageManager.TipsPagePath);
            // Clearing the list first makes RefreshDataWithGameList show every item as inactive
            // until the next server reply comes in.
            _slotGameList.Clear();
            RefreshDataWithGameList();
            // Makes polling fire on the very next Update.
            _nextRequreTime = Time.time;
        }

        /// <summary>
        /// Update is called once per frame
        /// </summary>
        private void Update()
        {
            #region 游戏列表定时刷新
            // A value of -1 turns polling off. It is set to -1 when a room opens and reset to
            // Time.time when the player returns to the list.
            if (_nextRequreTime != -1 && Time.time >= _nextRequreTime)
            {
                // Requests are sent only while the status is None, and the shown code only ever
                // assigns None.
                if (_enCurGameStatus == EnGameStatus.None)
                {
                    // 请求游戏列表
                    LobbyManager.GetInstance().sendGameListInfoReq();

                    // This is a retry deadline, not the refresh period. If no reply arrives within
                    // 5 seconds, the next Update sends the request again. A reply moves the
                    // deadline to 40 seconds out. For example, a request at t=10 with no reply is
                    // re-sent at t=15.
                    _nextRequreTime = Time.time + _messageWaiteTime;
                }
                else
                {
                    // 跳过游戏列表刷新
                }
            }
            #endregion
        }

        private void OnDestroy()
        {
            _instance = null;
            // Pops every room page this screen opened, so none is left behind when the lobby goes
            // away.
            CloseOtherPages();

            #region 解除绑定事件
            if (m_CloseButton != null)
            {
                m_CloseButton.onClick.RemoveListener(OnClickClose);
            }
            if (m_CloseButtonV != null)
            {
                m_CloseButtonV.onClick.RemoveListener(OnClickClose);
            }
            if (m_BankButton != null)
            {
                m_BankButton.onClick.RemoveListener(OpenBankPage);
            }
            if (m_BankButtonV != null)
            {
                m_BankButtonV.onClick.RemoveListener(OpenBankPage);
            }
            #endregion

            #region 事件监听
            // Uses the WithoutCreate accessors with null checks, so teardown never goes through
            // GetInstance.
            if (GlobalEventNotify.GetInstanceWithoutCreate() != null)
            {
                GlobalEventNotify.GetInstanceWithoutCreate().RemoveEvent(EventLobbyMsgInformation, OnGetGameListAck);
            }
            #endregion

            #region 音效
            if (SoundManager.GetInstanceWithoutCreate() != null)
            {
                // Switches the music back from the lobby track that Start set.
                SoundManager.GetInstanceWithoutCreate().PlayBgMusic(SoundDefine.RESTORE_BG_SOUND);
            }
            #endregion
        }
        #endregion

        #region Public
        /// <summary>
        /// Returns null when no instance is alive, so callers must check for null.
        /// </summary>
        internal static UIRoomSlotMachine GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// Called from Awake. Its body is empty.
        /// </summary>
        private void InitEnter()
        {
        }
        #endregion

        #region Event – GameCommon
        internal void OnEnterWithEtryAnimOver()
        {
            // Refreshes the download state shown on every item in both layouts before any room is
            // opened.
            UIDoItemDownScp downScp = null;
            if (m_SlotMachineItemArray != null)
            {
                foreach (var i in m_SlotMachineItemArray)
                {

                    downScp = i.GetComponent<UIDoItemDownScp>();
                    if (downScp != null)
                    {
                        downScp.SyncDownloadState();
                    }
                }
            }
            if (m_SlotMachineItemArrayV != null)
            {
                foreach (var i in m_SlotMachineItemArrayV)
                {

                    downScp = i.GetComponent<UIDoItemDownScp>();
                    if (downScp != null)
                    {
                        downScp.SyncDownloadState();
                    }
                }
            }
            // The current function type chooses which room opens on entry. The first matching
            // branch wins. The id-based route is tried only when no dedicated type matches.
            if (GameManager.GetInstance().GetCurFuncType() == HelperFunc_Type.enFunc_FiveDragon)
            {
                // 进入 五龙
                JudgeIsOpenFiveDragon();
            }
            else if (GameManager.GetInstance().GetCurFuncType() == HelperFunc_Type.enFunc_CashCove)
            {
                // 进入 聚宝柜
                JudgeIsOpenCashCove();
            }
            else if (GameManager.GetInstance().GetCurFuncType() == HelperFunc_Type.enFunc_SDDeluxe)
            {
                // 进入 SD 豪華
                JudgeIsOpenSDDeluxe();
            }
            else if (GameManager.GetInstance().GetCurFuncType() == HelperFunc_Type.enFunc_SuperDragon)
            {
                // 进入 強勁
                JudgeIsOpenSuperDragon();
            }
            else if (GameManager.GetInstance().GetCurFuncType() == HelperFunc_Type.enFunc_BirdParty)
            {
                // 进入 聚宝嘉年华
                JudgeIsOpenBirdParty();
            }
            else if (GameManager.GetInstance().GetCurFuncType() == HelperFunc_Type.enFunc_NostrumGems)
            {
                // 进入 NostrumGems
                JudgeIsOpenNostrumGems();
            }
            else if (JudgeIsOpenByGameId(GameManager.GetInstance().GetCurEnterFunctionId1()))
            {
                // 按游戏 ID 进入
                GameManager.GetInstance().SetCurEnterFunctionId1(string.Empty);
            }
            else
            {
                // Reached when no room opened, including when a download prompt stopped the open.
                GameObject tipsPageGo = UIPageManager.OpenPage(UIPageManager.TipsPagePath);
                if (tipsPageGo != null)
                {
                    var panel = tipsPageGo.GetComponent<UITipsPage>();
                    if (panel != null)
                    {
                        string desc = string.Format(LocManager.GetInstance().GetText(LocalizationKey.KEY_GAME17_OPEN_ROOM_TIPS), _showTipsLeft, _showTipsRight);
                        // Shows the formatted tip with the value 2 passed through unchanged.
                        panel.ShowTipPage(desc, 2);
                    }
                }
            }

            #region 监听游戏列表
            // The list reply handler is registered only here, after the entry animation. Replies
            // that arrive earlier are not handled by this component, and Update's 5-second retry
            // asks again. The handler is removed in OnDestroy.
            GlobalEventNotify.GetInstance().AddEvent(EventLobbyMsgInformation, OnGetGameListAck);
            #endregion
        }
        #endregion

        #region Event – 积分相关
        /// <summary>
        /// 打开银行界面
        /// </summary>
        internal void OpenBankPage()
        {
            SoundManager.GetInstance().PlayEffect(LocManager.GetInstance().GetText(BindingSoundKey.FIVEDRAGON_CLICK));
            // Plays the click sound first, then opens the bank through GapleAPIUtil with false.
            GapleAPIUtil.OpenBankPage(false);
        }

        /// <summary>
        /// 积分规则页面
        /// </summary>
        internal void OpenBankRecordPage()
        {
            SoundManager.GetInstance().PlayEffect(LocManager.GetInstance().GetText(BindingSoundKey.FIVEDRAGON_CLICK));

            // Opens the bank record page and tags it with the Lobby record source.
            GameObject recordPageGo = UIPageManager.OpenPage(UIPageManager.BankRecordPagePath);
            if (recordPageGo != null)
            {
                UIBankRecordPage uiBankRecordPage = recordPageGo.GetComponent<UIBankRecordPage>();
                if (uiBankRecordPage != null)
                {
                    uiBankRecordPage.SetWindowType(UIBankRecordPageWlClick.RecordSource.Lobby);
                }
            }
        }
        #endregion

        #region Event – 进入游戏房间相关
        /// <summary>
        /// 返回游戏列表
        /// </summary>
        internal void OnClickEnterTransPage()
        {
            // Restarts list polling right away. The same assignment is made again at the end of
            // this method.
            _nextRequreTime = Time.time;
            if (m_GameListRoot != null)
            {
                m_GameListRoot.SetActive(true);
            }
            if (m_GameListRootV != null)
            {
                m_GameListRootV.SetActive(true);
            }
            // Every open room page is popped and its reference nulled, so the next room opens from
            // a fresh load.
            CloseOtherPages();

            // Redraws the items from the cached list at once, before the next server reply
            // arrives.
            RefreshDataWithGameList();
            // Marks the current function as the slot machine lobby, so a later
            // OnEnterWithEtryAnimOver does not reopen a room.
            GameManager.GetInstance().SetCurFuncType(HelperFunc_Type.enFunc_SlotMachine);
            _enCurGameStatus = EnGameStatus.None;
            LobbyManager.GetInstance().sendFastPlayerReq();
            _nextRequreTime = Time.time;
        }

        /// <summary>
        /// 任一游戏列表项被点击
        /// </summary>
        internal void OnSlotGameItemInfoClicked(int index)
        {
            if (m_SlotMachineItemArray == null)
            {
                return;
            }

            // Out-of-range indexes are ignored. Only the horizontal array is indexed here.
            if (index < 0 || index >= m_SlotMachineItemArray.Length)
            {
                return;
            }

            // The item's GameObject name is used as the game id.
            OnSlotGameItemInfoClicked(m_SlotMachineItemArray[index].name);
        }
        internal void OnSlotGameItemInfoClicked(string gameID)
        {
            bool roomOpened = false;
            // Only games already present in the last server list can be opened. A click on an
            // unlisted id leaves roomOpened false and changes nothing.
            if (_slotGameList.ContainsKey(gameID))
            {
                // The deluxe flags send the game through the page table under a separate numeric
                // id. For example, with IsOpenFiveDragonDeluxe set, clicking "17" calls
                // JudgeIsOpenByGameId("1017"); otherwise it calls JudgeIsOpenFiveDragon.
                if (gameID == GameDragonId)
                {
                    roomOpened = GameDefine.IsOpenFiveDragonDeluxe ? JudgeIsOpenByGameId(1017.ToString()) : JudgeIsOpenFiveDragon();
                }
                else if (gameID == GameCashCoveId)
                {
                    roomOpened = GameDefine.IsOpenCashCoveDeluxe ? JudgeIsOpenByGameId(1018.ToString()) : JudgeIsOpenCashCove();
                }
                else if (gameID == GameSuperDragonId)
                {
                    roomOpened = JudgeIsOpenSuperDragon();
                }
                else if (gameID == GameSuperDragonDeluxeId)
                {
                    roomOpened = JudgeIsOpenSDDeluxe();
                }
                else if (gameID.Equals(21.ToString()))
                {
                    roomOpened = JudgeIsOpenBirdParty();
                }
                else if (gameID == GameNostrumGemsID)
                {
                    roomOpened = JudgeIsOpenNostrumGems();
                }
            }

            // Only a successful open hides the list and stops polling. A download prompt or a
            // failed load leaves the list as it is.
            if (roomOpened)
            {
                _nextRequreTime = -1;
                if (m_GameListRoot != null)
                {
                    m_GameListRoot.SetActive(false);
                }
                if (m_GameListRootV != null)
                {
                    m_GameListRootV.SetActive(false);
                }
            }
        }
        #endregion

        #region 私有

        #region Event – 游戏列表请求响应
        /// <summary>
        /// 游戏列表请求应答
        /// </summary>
        private void OnGetGameListAck(int msgID, object msg)
        {
            // The message is cast directly to GS2CSlotInfoPush, so this handler must only receive
            // event 35 payloads.
            GS2CSlotInfoPush slotRecvPush = (GS2CSlotInfoPush)msg;

            // 龍舟 台球 fishing 房間號在線上才打開
            if (LoginManager.GetInstance().GameIds != null && LoginManager.GetInstance().GameIds.Length > 0)
            {
                // The allow-list is filled only while it is empty, so later changes to GameIds are
                // not copied in. When GameIds is null or empty, the list is cleared, which turns
                // the filter off.
                if (tempCurGameIdFromServer.Count == 0)
                {
                    for (int i = 0; i < LoginManager.GetInstance().GameIds.Length; i++)
                    {
                        tempCurGameIdFromServer.Add(LoginManager.GetInstance().GameIds[i].ToString());
                    }
                }
            }
            else if (tempCurGameIdFromServer.Count != 0)
            {
                tempCurGameIdFromServer.Clear();
            }

            if(slotRecvPush.slotInfo != null)
            {
                foreach (var i in slotRecvPush.slotInfo)
                {

                    // An entry is kept when there is no allow-list or when its gameId is on it.
                    // Matching entries are updated or added, but entries missing from a reply stay
                    // in the cache until OnEnable clears it.
                    if (tempCurGameIdFromServer.Count == 0 || tempCurGameIdFromServer.Contains(i.gameId))
                    {
                        // 存在則更新

                        if (_slotGameList.ContainsKey(i.gameId))
                        {
                            // 更新
                            _slotGameList[i.gameId] = i;
                        }
                        else
                        {
                            // 新增一個
                            _slotGameList.Add(i.gameId, i);
                        }
                    }
                }
                // Items are redrawn only when the reply carried slot info.
                RefreshDataWithGameList();
            }
            // 打開
            _nextRequreTime = Time.time + _requreGameListClipTime;
        }
        #endregion

        internal void OnClickClose()
        {
            // The close button pops the game15 room page, and does so only when a UILobby instance
            // exists.
            SoundManager.GetInstance().PlayEffect(LocManager.GetInstance().GetText(BindingSoundKey.FIVEDRAGON_CLICK));
            if (UILobby.GetInstance() != null)
            {
                UIPageManager.PopPage(UIPageManager.game15RoomPagePath);
            }
        }

        /// <summary>
        /// 五龍
        /// </summary>
        private bool JudgeIsOpenFiveDragon()
        {
            // 五龍
            {
                // Uses FiveDragonKey and a prompt text specific to this game, while the download
                // items are looked up by GameDragonId.
                if (DownLoadToEnterRoom(GameDefine.FiveDragonKey, LocManager.GetInstance().GetText(LocalizationKey.KEY_GAME17_DOWNLOAD_PROMPT_CONTENT_5DRAGON), GetUIDoItemDownScpsByGameID(GameDragonId)))
                {
                    return false;
                }

                if (_dragonPageGo != null)
                {
                    _dragonPageGo.SetActive(true);
                }
                else
                {
                    // Loads the page into game16RoomPagePath. CloseOtherPages pops the same path.
                    _dragonPageGo = UIPageManager.LoadPage(UIPageManager.game16RoomPagePath, GameDefine.FiveDragonKey);
                }

                if (_dragonPageGo != null)
                {
                    if (_dragonPageGo.activeSelf)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 聚寶柜
        /// </summary>
        private bool JudgeIsOpenCashCove()
        {
            // 聚寶柜
            {
                // Same flow as the other openers, with the CashCove enum name as both the download
                // key and the page key.
                if (DownLoadToEnterRoom(GameDefine.EnFunctionType.CashCove.ToString(), LocManager.GetInstance().GetText(LocalizationKeyGame18.KEY_GAME18_DOWNLOAD_PROMPT_CONTENT), GetUIDoItemDownScpsByGameID(GameCashCoveId)))
                {
                    return false;
                }

                if (_cashcovePageGo != null)
                {
                    _cashcovePageGo.SetActive(true);
                }
                else
                {
                    _cashcovePageGo = UIPageManager.LoadPage(UIPageManager.game18RoomPagePath, GameDefine.EnFunctionType.CashCove.ToString());
                }
                if (_cashcovePageGo != null)
                {
                    if (_cashcovePageGo.activeSelf)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 強勁
        /// </summary>
        private bool JudgeIsOpenSuperDragon()
        {
            // 強勁
            {
                // Same flow as the other openers, using the SuperDragon key and the game-19 prompt
                // text.
                if (DownLoadToEnterRoom(GameDefine.EnFunctionType.SuperDragon.ToString(), LocManager.GetInstance().GetText(LocalizationKeyGame19.KEY_GAME19_DOWNLOAD_PROMPT_CONTENT), GetUIDoItemDownScpsByGameID(GameSuperDragonId)))
                {
                    return false;
                }

                if (_superDragonPageGo != null)
                {
                    _superDragonPageGo.SetActive(true);
                }
                else
                {
                    _superDragonPageGo = UIPageManager.LoadPage(UIPageManager.game19RoomPagePath, GameDefine.EnFunctionType.SuperDragon.ToString());
                }

                if (_superDragonPageGo != null)
                {
                    if (_superDragonPageGo.activeSelf)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// 聚寶嘉年華
        /// </summary>
        private bool JudgeIsOpenBirdParty()
        {
            // 聚寶嘉年華
            {
                // The download items for this game are looked up by the inline id "21".
                if (DownLoadToEnterRoom(GameDefine.EnFunctionType.BirdsParty.ToString(), LocManager.GetInstance().GetText(LocalizationKey.KEY_GAME17_DOWNLOAD_PROMPT_CONTENT), GetUIDoItemDownScpsByGameID(21.ToString())))
                {
                    return false;
                }

                if (_birdpartyPageGo != null)
                {
                    _birdpartyPageGo.SetActive(true);
                }
                else
                {
                    _birdpartyPageGo = UIPageManager.LoadPage(UIPageManager.game21RoomPagePath, GameDefine.EnFunctionType.BirdsParty.ToString());
                }

                if (_birdpartyPageGo != null)
                {
                    if (_birdpartyPageGo.activeSelf)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 需要下载时弹出下载提示,返回 true 表示需先下载
        /// </summary>
        private bool DownLoadToEnterRoom(string gameKey, string promptContent, params GameObject[] targets)
        {
            // An empty array or a set of targets with no UIDoItemDownScp returns false, so the
            // room opens without any download check.
            if (targets != null)
            {
                List<UIDoItemDownScp> downScps = new List<UIDoItemDownScp>();
                for (int i = 0; i < targets.Length; i++)
                {
                    UIDoItemDownScp downScp = targets[i].GetComponent<UIDoItemDownScp>();
                    if (downScp != null)
                    {
                        downScps.Add(downScp);
                    }
                }

                if (downScps.Count == 0)
                {
                    Debug.Log("------------ no data-------------");
                    return false;
                }

                // Only the first downloader decides, and it is the horizontal item when one
                // exists, because GetUIDoItemDownScpsByGameID adds horizontal items first. Because
                // && short-circuits, the prompt appears only when a download is needed. The method
                // returns true only when the prompt call also returns true.
                if (downScps[0].IsNeedDownload() && downScps[0].ShowDownloadPrompt(promptContent, () =>
                {
                    // The callback passed to the prompt resets the download page, shows the first
                    // item in it, then shows each remaining item and syncs its state.
                    UIDoItemDownPageScp.Dispose();
                    UIDoItemDownPageScp.GShow(downScps[0].gameObject);
                    for (int i = 1; i < downScps.Count; i++)
                    {
                        UIDoItemDownPageScp.GShow(downScps[i].gameObject);
                        downScps[i].SyncDownloadState();
                    }
                }))
                {
                    return true;
                }
            }
            return false;
        }

        #region 游戏列表
        /// <summary>
        /// 刷新游戏列表数据
        /// </summary>
        private void RefreshDataWithGameList()
        {
            if (m_SlotMachineItemArray != null)
            {
                foreach (UIRoomSlotMachineItem slotMachineItem in m_SlotMachineItemArray)
                {
                    // An item is filled from the cached entry whose key equals its GameObject
                    // name. Any item with no entry is set inactive.
                    if (_slotGameList.ContainsKey(slotMachineItem.name))
                    {
                        slotMachineItem.SetSlotMachineItemInfo(_slotGameList[slotMachineItem.name]);
                    }
                    else
                    {
                        slotMachineItem.SetSlotMachineItemInactive();
                    }
                }
            }

            if (m_SlotMachineItemArrayV != null)
            {
                foreach (UIRoomSlotMachineItem slotMachineItem in m_SlotMachineItemArrayV)
                {
                    if (_slotGameList.ContainsKey(slotMachineItem.name))
                    {
                        slotMachineItem.SetSlotMachineItemInfo(_slotGameList[slotMachineItem.name]);
                    }
                    else
                    {
                        slotMachineItem.SetSlotMachineItemInactive();
                    }
                }
            }
        }

        /// <summary>
        /// 按新旧版本开关整理游戏列表项
        /// </summary>
        private UIRoomSlotMachineItem[] FilterSlotMachineItems(UIRoomSlotMachineItem[] items)
        {
            // Each dragon or cash-cove item is replaced in place, so indexes in items and itemList
            // line up until RemoveAll runs.
            List<UIRoomSlotMachineItem> itemList = new List<UIRoomSlotMachineItem>(items);
            GameDefine.EnFunctionType[] dragonTypes = new GameDefine.EnFunctionType[] { GameDefine.EnFunctionType.SlotMachine, GameDefine.EnFunctionType.FiveDragonNew };
            // Each flag pairs with the type at the same index, and the base type is enabled only
            // when its deluxe flag is off. For example, with the dragon deluxe flag on, the item
            // named after SlotMachine is destroyed and the item named after FiveDragonNew is
            // renamed to SlotMachine's number.
            bool[] dragonOpens = new bool[] { !GameDefine.IsOpenFiveDragonDeluxe, GameDefine.IsOpenFiveDragonDeluxe };
            GameDefine.EnFunctionType[] cashCoveTypes = new GameDefine.EnFunctionType[] { GameDefine.EnFunctionType.CashCove, GameDefine.EnFunctionType.CashCoveNew };
            bool[] cashCoveOpens = new bool[] { !GameDefine.IsOpenCashCoveDeluxe, GameDefine.IsOpenCashCoveDeluxe };

            for (int i = 0; i < itemList.Count; i++)
            {
                if (items[i].GetGameId() == GameDragonId)
                {
                    itemList[i] = ReplaceSlotMachineItem(items[i], dragonTypes, dragonOpens);
                }
                else if (items[i].GetGameId() == GameCashCoveId)
                {
                    itemList[i] = ReplaceSlotMachineItem(items[i], cashCoveTypes, cashCoveOpens);
                }
            }

            // Drops destroyed or unmatched items, then activates every item that is left.
            itemList.RemoveAll(item => item == null);
            itemList.ForEach(item => item.gameObject.SetActive(true));
            return itemList.ToArray();
        }

        /// <summary>
        /// 按开关保留或销毁游戏列表项,保留时改为基础版本的名称
        /// </summary>
        private UIRoomSlotMachineItem ReplaceSlotMachineItem(UIRoomSlotMachineItem item, GameDefine.EnFunctionType[] types, bool[] opens)
        {
            // Finds the type whose integer value matches the item name. An enabled item is renamed
            // to types[0], so it matches the base game id.
            for (int i = types.Length - 1; i >= 0; i--)
            {
                if (item.gameObject.name == ((int)types[i]).ToString())
                {
                    if (opens[i])
                    {
                        item.gameObject.name = ((int)types[0]).ToString();
                        return item;
                    }
                    item.gameObject.SetActive(false);
                    Destroy(item.gameObject);
                    return null;
                }
            }
            // An item whose name matches no type comes back as null. The caller then removes it
            // from the list without destroying it.
            return null;
        }
        #endregion

        /// <summary>
        /// Collects the matching items from both layouts in a fixed order, horizontal first, which
        /// is the order DownLoadToEnterRoom relies on.
        /// </summary>
        private GameObject[] GetUIDoItemDownScpsByGameID(string gameId)
        {
            List<GameObject> diScps = new List<GameObject>();
            foreach (var i in m_SlotMachineItemArray)
            {
                if (i.GetGameId() == gameId)
                {
                    diScps.Add(i.gameObject);
                }
            }
            foreach (var i in m_SlotMachineItemArrayV)
            {
                if (i.GetGameId() == gameId)
                {
                    diScps.Add(i.gameObject);
                }
            }
            return diScps.ToArray();
        }

        /// <summary>
        /// 关闭所有的room界面
        /// </summary>
        private void CloseOtherPages()
        {
            if (_dragonPageGo != null)
            {
                UIPageManager.PopPage(UIPageManager.game16RoomPagePath);
                _dragonPageGo = null;
            }
            if (_cashcovePageGo != null)
            {
                UIPageManager.PopPage(UIPageManager.game18RoomPagePath);
                _cashcovePageGo = null;
            }
            if (_sdDeluxePageGo != null)
            {
                UIPageManager.PopPage(UIPageManager.game20RoomPagePath);
                _sdDeluxePageGo = null;
            }
            if (_superDragonPageGo != null)
            {
                UIPageManager.PopPage(UIPageManager.game19RoomPagePath);
                _superDragonPageGo = null;
            }
            if (_birdpartyPageGo != null)
            {
                UIPageManager.PopPage(UIPageManager.game21RoomPagePath);
                _birdpartyPageGo = null;
            }
            if (_NostrumGemsPageGo != null)
            {
                UIPageManager.PopPage(UIPageManager.game25GamblePath);
                _NostrumGemsPageGo = null;
            }

            // The id-opened page is popped by its stored name. Clearing the name lets
            // JudgeIsOpenByGameId load it again next time.
            if (_pageOpenByGameIDStr != null)
            {
                UIPageManager.PopPage(_pageOpenByGameIDStr);
                _pageOpenByGameIDStr = null;
            }
        }
        #endregion

        /// <summary>
        /// Update sends list requests only while the status is None.
        /// </summary>
        private enum EnGameStatus
        {
            None = 0,
            FiveDragon = 1,
        }
    }
}
