/*
 * Runs one roulette-style table screen. It rebuilds the table from the stored room-enter snapshot,
 * turns taps into bet requests sent through UIPageManager.sendGameMessage, and applies the
 * server's replies and round events that arrive through GlobalEventNotify. Bets are kept per
 * table-cell key (number cells from 0, outside boxes 60–80) in three dictionaries: own
 * unconfirmed, own confirmed, and all players' confirmed. Running sums sit in the Cur… properties,
 * and every change is redrawn through UIGame7TableChips. Round messages first pass a
 * logic-sequence check, and a gap drops the message, sets LogicSeq to -1 and reconnects; a
 * room-revert event then rebuilds the table through UpdateRoom. MyStart must run first, either
 * from Start when m_NeedLocalStart is set or from outside, to register the handlers and load the
 * first snapshot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RouletteProto;
using PelriRel.PBCommonProtoESLive;
using UnityEngine;
using UnityEngine.UI;

namespace Game7
{
    public class UIGame7Root : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so Instance is null before this object wakes and
        /// after it is destroyed.
        /// </summary>
        private static UIGame7Root _instance = null;

        public static UIGame7Root Instance
        {
            get { return _instance; }
        }

        [SerializeField] private UIGame7TextInfo mTextInfoScp;
        [SerializeField] private UIGame7DataBase mDataBaseScp;
        [SerializeField] private UIGame7WhirlManager mWhirlMgScp;
        [SerializeField] private UIGame7TableChips mTableChipsScp;
        [SerializeField] private UIGame7TableButtons mTableButtonsScp;
        [SerializeField] private UIGame7Prompt mTableTipsScp;
        [SerializeField] private UIGame7Box mBoxInfoScp;
        [SerializeField] private UIGame7Resulet mResultScp;
        [SerializeField] private UIGame7LiveStream m_LiveStream;
        [SerializeField] private UIGame7FloatingBox m_FloatingBox;  //横屏时出现的浮动赔率和限额
        [SerializeField] private Game12.UIGame12DataHistroyItem mHistoryDetail;

        [SerializeField] private Sprite mArtFontBetConfirmSpt;
        [SerializeField] private Sprite mArtFontChipsBugouSpt;
        [SerializeField] private Sprite mArtFontPlaceBetsSpt;
        [SerializeField] private Sprite mArtFontStartdealingSpt;

        /// <summary>
        /// When set, Start calls MyStart itself; when clear, something outside this class must call
        /// MyStart before any handler is registered or any state is loaded.
        /// </summary>
        [SerializeField] private bool m_NeedLocalStart;

        //current player info
        private ChairStatus CurPlayerInfo;

        /// <summary>
        /// Shown balance. It is replaced from the server (snapshot, bet echo, result) and adjusted
        /// locally: a confirmation subtracts each confirmed stake, a result adds each winJetton,
        /// and ClearUnConfirmBet puts back CurPlayerInfo.jetton.
        /// </summary>
        public long CurTotalJotten { get; private set; }
        public long CurMaxBlind { get; private set; }
        public long CurMinBlind { get; private set; }
        public long CurOneChips { get; private set; }
        /// <summary>
        /// Own confirmed stake for the round: summed from the snapshot and from confirm replies,
        /// replaced by the result message, and zeroed by ClearAllBetEvent.
        /// </summary>
        public long CurConfirmBetChips { get; private set; }
        /// <summary>
        /// Raised with every unconfirmed stake, set to 0 on confirmation, and lowered by the
        /// unconfirmed sum in ClearUnConfirmBet with a floor of 0.
        /// </summary>
        public long CurTotalChips { get; private set; }
        /// <summary>
        /// Sum of the own unconfirmed stakes. The funds checks take it off CurTotalJotten before a
        /// new chip is allowed.
        /// </summary>
        public long CurUnConfirmChips { get; private set; }
        public long CurMinBlindForChips { get; private set; }
        public long CurWinLose { get; private set; }

        /// <summary>
        /// -1 while the last bet stored through SaveBetDicFormOneBet is inside its limits.
        /// Otherwise it holds that bet's type index, which blocks SendConfirmBet and picks the
        /// limits quoted in the tip.
        /// </summary>
        public int CurErrorOddsIndex { get; private set; }

        /// <summary>
        /// CurAllBlind holds the chip values from blindShow. The two limit arrays and CurODDS are
        /// indexed by bet type as the snapshot sends them, and number cells read index 0.
        /// </summary>
        public long[] CurAllBlind { get; private set; }
        public long[] CurAllMinBlind { get; private set; }
        public long[] CurAllMaxBlind { get; private set; }
        public float[] CurODDS { get; private set; }

        public string CurGameId { get; private set; }
        public string CurRoomId { get; private set; }
        public string CurUniqueId { get; private set; }

        public int LogicSeq { get; private set; }    //逻辑步

        /// <summary>
        /// Replaced by the snapshot in UpdateRoom and by each processed result.
        /// </summary>
        public historyBallLists BigballList { get; private set; }

        /// <summary>
        /// Set only during the first UpdateRoom after MyStart. It chooses the key mapping, the
        /// payout and limit layout, and the highlight steps.
        /// </summary>
        public enTableType CurTableType = enTableType.T50;
        private long BaseOneChip = 1000; //each chips size

        /// <summary>
        /// Handle to the running SetHightLight coroutine. It is stopped before a new one starts and
        /// in ClearAllBetEvent, and the coroutine nulls it when it ends.
        /// </summary>
        private Coroutine ShanshuoCor;
        /// <summary>
        /// Title, whirl, chip table and CurTableType are set up only while this is true. MyStart
        /// sets it, so a restart redoes that setup and a room revert does not.
        /// </summary>
        private bool IsFirst = true;

        /// <summary>
        /// Bet types whose odds are 10 or more, filled by UpdateRoom. A winning bet of any of these
        /// types plays the lucky-win sound instead of the plain win sound.
        /// </summary>
        private List<enOneOdds> CurTenWinType = new List<enOneOdds>();

        /// <summary>
        /// All three dictionaries map a cell key from TransformBetTypeIndex to the summed stake on
        /// that cell.
        /// </summary>
        private Dictionary<int, long> mUnConfirmNumberDic = new Dictionary<int, long>();   //未确认数字下注集合
        private Dictionary<int, long> mConfirmBeNumberDic = new Dictionary<int, long>();  //已确认数字下注集合
        private Dictionary<int, long> mTotalCofmNumberDIc = new Dictionary<int, long>(); //合计
        /// <summary>
        /// Keys lit by SetHightLight for the last result, in the order they were lit; cleared with
        /// the rest of the bet state.
        /// </summary>
        private List<int> mWinGameBetDIc = new List<int>();

        private int TotalCount = 80000;
        private int CurCount = 80000;
        private int tempBall = 1;

        /// <summary>
        /// The two handlers are removed only when the notifier instance exists, and _instance is
        /// cleared so Instance returns null after teardown.
        /// </summary>
        private void OnDestroy()
        {
            if (LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate())
            {
                LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEvent(9, HandleGameMessageEvent);
                LMMonoSingleton<GlobalEventNotify>.GetInstanceWithoutCreate().RemoveEvent(14, HandleRoomRevertEvent);
            }
            UIGame7Root._instance = null;
            this.mTextInfoScp = null;
            this.mDataBaseScp = null;
            this.mWhirlMgScp = null;
            this.mTableChipsScp = null;
            this.mTableButtonsScp = null;
            this.mTableTipsScp = null;
            this.mBoxInfoScp = null;
            this.mResultScp = null;
            this.CurPlayerInfo = null;
            this.mUnConfirmNumberDic = null;
            this.mConfirmBeNumberDic = null;
            this.mTotalCofmNumberDIc = null;
            this.CurTenWinType = null;
            this.mWinGameBetDIc = null;
            this.mHistoryDetail = null;
            this.ShanshuoCor = null;
            this.mArtFontBetConfirmSpt = null;
            this.mArtFontChipsBugouSpt = null;
            this.m_LiveStream = null;
        }

        private void Start()
        {
            if (this.m_NeedLocalStart) {
                this.MyStart();
            }
        }

        private void Awake()
        {
            UIGame7Root._instance = this;
        }

        /// <summary>
        /// The sub-scripts start first, then the two handlers are registered (9 to game messages,
        /// 14 to room revert) before UpdateRoom reads the stored room-enter pack. The error index
        /// and IsFirst are reset so the first rebuild also sets up the table type.
        /// </summary>
        public void MyStart()
        {
            this.mDataBaseScp.MyStart();
            this.mTableButtonsScp.MyStart();
            this.m_LiveStream.MyStart();
            LMMonoSingleton<SoundManager>.GetInstance().PlayBgMusic(SoundManager.ROULETTE_BG);
            // With the special function on, the table comes up in the horizontal layout, and
            // HandleSpecialOpen opens the payout page at once.
            if (LMMonoSingleton<GameManager>.GetInstance().CanUseSpecialFunction()){
                //如果是打开全局，那么在打开时显示赔率，并显示按钮状态
                this.HandleSpecialOpen();
            }
            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEvent(9, HandleGameMessageEvent);
            LMMonoSingleton<GlobalEventNotify>.GetInstance().AddEvent(14, HandleRoomRevertEvent);

            // -1 means no pending bet is outside its limits, so confirmation is allowed until a
            // bet says otherwise.
            this.CurErrorOddsIndex = -1;
            this.IsFirst = true;
            this.UpdateRoom();
            LMMonoSingleton<LobbyManager>.GetInstance().GetVIPFixRoomPool().Clear();
            mHistoryDetail.ClearData();
        }

        public enSceneStatus GetCurScenceStatus()
        {
            return this.mWhirlMgScp.GetCurScenceStatus();
        }

        /// <summary>
        /// Leaving goes through the confirmation box; HandleLeaveRequest is handed to the box as
        /// its callback.
        /// </summary>
        public void SendLeaveRequest()
        {
            this.mBoxInfoScp.OpenBox(LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_BOX_TITLE_LEAVE), LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_BOX_CONTENT_LEAVE), HandleLeaveRequest);
        }

        /// <summary>
        /// ShowDataPage reports whether the page ended up open. The data button highlight is set to
        /// the page label when it did and cleared when it did not.
        /// </summary>
        public void HandleLimitClick()
        {
            print("send data request about limit");
            bool isOpen = this.mDataBaseScp.ShowDataPage(UIGame7DataBase.enDataPageType.Limit, this.mWhirlMgScp.GetCurScenceStatus() == enSceneStatus.VerticalScreen);
            this.mTableButtonsScp.ShowDataClickImg(isOpen ? "限制" : string.Empty);
        }

        public void ShowTips(string text, float seconds = 2f)
        {
            this.mTableTipsScp.Show(text, seconds);
        }

        public void ShowTips(Sprite sprite, float seconds = 2f)
        {
            this.mTableTipsScp.Show(sprite, seconds);
        }

        /// <summary>
        /// Shows the not-enough-chips art together with the no-more-bets sound.
        /// </summary>
        public void ShowTipsWithTime0()
        {
            this.mTableTipsScp.Show(this.mArtFontChipsBugouSpt, 2f);
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.ROULETTE_NOMOREBET);
        }

        /// <summary>
        /// Only the history label sends a request, and its reply is applied by ProcessRowHistory.
        /// The statistic label sends nothing here.
        /// </summary>
        public void SendDataRequest(string page, bool showPage = true)
        {
            //send game-server request
            switch (page)
            {
                case "统计":
                    break;
                case "历史":
                    RouletteProto.SC_SUBS_QUERY_ROW_HISTORY reqBody = new RouletteProto.SC_SUBS_QUERY_ROW_HISTORY();
                    string reqJson = JsonUtility.ToJson(reqBody);
                    UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, CurGameId, (int)fbGameMessageType.SC_SUBS_QUERY_ROW_HISTORY, reqJson);
                    break;
                default:
                    break;
            }

            //showPage == false, means client want refresh data page and don't want change now state
            if (true == showPage)
            {
                this.HandleDataPageShow(page);
            }
        }

        /// <summary>
        /// The row index and bet text are stored on the detail view before the request goes out, so
        /// ProcessHistoryDetail's SetData fills in the same entry when the reply arrives.
        /// </summary>
        public void SendHistoryDetail(int index, string betInfo, int historyUniqueId)
        {
            this.mHistoryDetail.SetBetInfo(index, betInfo);
            RouletteProto.CS_SUBS_QUERY_HISTORY_DETAIL reqBody = new RouletteProto.CS_SUBS_QUERY_HISTORY_DETAIL()
            {
                historyUniqueId = historyUniqueId
            };
            string reqJson = JsonUtility.ToJson(reqBody);
            UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, CurGameId, (int)fbGameMessageType.SC_SUBS_QUERY_HISTORY_Detail, reqJson);
        }

        public void HandlePayoutClick()
        {
            print("send data request about payout");
            bool isOpen = this.mDataBaseScp.ShowDataPage(UIGame7DataBase.enDataPageType.Payout, this.mWhirlMgScp.GetCurScenceStatus() == enSceneStatus.VerticalScreen);
            this.mTableButtonsScp.ShowDataClickImg(isOpen ? "赔率" : string.Empty);
        }

        /// <summary>
        /// The payout button is highlighted only when SpecialOpen reports that it opened the payout
        /// page.
        /// </summary>
        private void HandleSpecialOpen()
        {
            if (this.mDataBaseScp.SpecialOpen(UIGame7DataBase.enDataPageType.Payout))
            {
                this.mTableButtonsScp.ShowDataClickImg("赔率");
            }
        }

        /// <summary>
        /// Rebuilds the whole table state from the stored room-enter pack. It runs on first start
        /// and again on every room revert, so everything it sets has to be safe to reset.
        /// The pack's roomInfo is {"roomtype":24|36|50,"fixRoomPrivate":"<snapshot JSON>"}, the
        /// snapshot {"gameStatus":{"gameStatus":0-4 (enGameState),"logicSeq","gameUniqueId",
        /// "curOpAllSce","curOpRemainSec" (ms),"vedioAddress","nowPlayer":{"playerid",
        /// "playerNickName","jetton","notSureBetList":[bet],"confirmBetLists":[bet]},
        /// "allConfirmBetLists":[bet],"bigBallList":{"evenLists":[even,odd],"bigLists":[big,small],
        /// "balls":[...]},"lastResult":result},"blindMin","blindMax","blindShow":[chip values],
        /// "odds","blindMinLists","blindMaxLists"}; the last three are indexed by enOneOdds. A bet is
        /// {"betType","betStart","betCount"}. jetton is the balance after confirmed stakes; the
        /// unconfirmed ones are not taken off it.
        /// </summary>
        private void UpdateRoom()
        {
            ClientProto.SC_CMD_ROOM_ENTER_body roomEnterPack = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterPack();
            // With no stored pack, nothing is rebuilt and every field keeps its current value.
            if (roomEnterPack == null) {
                return;
            }
            ClientProto.FixRoomInfo roomInfo = roomEnterPack.roomInfo;
            if (roomInfo == null)
            {
                Debug.LogError("RoomInfo is null !!");
            }
            string roomPrivate = roomInfo.fixRoomPrivate;
            if (roomPrivate == null)
            {
                Debug.LogError("fixRoomPrivate is null!!");
            }
            RouletteProto.PveRoomRouletteInfo rouletteInfo = JsonUtility.FromJson<RouletteProto.PveRoomRouletteInfo>(roomPrivate);

            // Runs once per MyStart. A roomtype outside the three cases skips the setup and keeps
            // CurTableType as it was, which is T50 on a fresh object.
            if (IsFirst)
            {
                IsFirst = false;
                // The layout follows the special-function flag: on gives horizontal, off gives
                // vertical.
                enSceneStatus curSS = LMMonoSingleton<GameManager>.GetInstance().CanUseSpecialFunction() ? enSceneStatus.HorizontalScreen : enSceneStatus.VerticalScreen;
                switch (roomInfo.roomtype)
                {
                    case (int)enRoomType.enRoomType_24ball:
                        this.mTextInfoScp.SetTitle(LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_LOBBY_TABLE_TITLE_24));
                        this.mWhirlMgScp.InitWhirl(enTableType.T24, curSS);
                        this.mTableChipsScp.Init(enTableType.T24);
                        CurTableType = enTableType.T24;
                        break;
                    case (int)enRoomType.enRoomType_36ball:
                        this.mTextInfoScp.SetTitle(LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_LOBBY_TABLE_TITLE_36));
                        this.mWhirlMgScp.InitWhirl(enTableType.T36, curSS);
                        this.mTableChipsScp.Init(enTableType.T36);
                        CurTableType = enTableType.T36;
                        break;
                    case (int)enRoomType.enRoomType_50ball:
                        this.mTextInfoScp.SetTitle(LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_LOBBY_TABLE_TITLE_50));
                        this.mWhirlMgScp.InitWhirl(enTableType.T50, curSS);
                        this.mTableChipsScp.Init(enTableType.T50);
                        CurTableType = enTableType.T50;
                        break;
                    default:
                        break;
                }
            }

            if (rouletteInfo.gameStatus.gameStatus == enGameState.enGameState_noStart)
            {
                Debug.Log("<color=#00FF41FF>---------------------------- waite game -----------------</color>");
            }
            // Table-wide limits are shown in the text panel by ResetPlayerInfoText. The per-type
            // limits that drive the checks come from blindMinLists and blindMaxLists further down.
            this.CurMinBlind = rouletteInfo.blindMin;
            this.CurMaxBlind = rouletteInfo.blindMax;
            // Only limits and balance are copied from the snapshot here; any unconfirmed stake is
            // counted further below, apart from the balance.
            this.BaseOneChip = rouletteInfo.blindMin;
            this.CurAllBlind = rouletteInfo.blindShow;

            this.LogicSeq = rouletteInfo.gameStatus.logicSeq;
            this.CurPlayerInfo = rouletteInfo.gameStatus.nowPlayer;
            this.CurTotalJotten = rouletteInfo.gameStatus.nowPlayer.jetton;
            this.CurGameId = roomEnterPack.gameid;
            this.CurRoomId = roomEnterPack.roomid;

            // These sums are zeroed here and rebuilt by the replay loops below, so a revert never
            // adds to figures left over from before.
            this.CurConfirmBetChips = 0;
            this.CurUnConfirmChips = 0;
            this.CurWinLose = 0;
            this.BigballList = rouletteInfo.gameStatus.bigBallList;
            mDataBaseScp.SetData(UIGame7DataBase.enDataPageType.Statistic, null);

            // Missing lists become empty arrays, so the replay loops below and later code can
            // iterate them without null checks.
            if (CurPlayerInfo.notSureBetList == null)
            {
                CurPlayerInfo.notSureBetList = new oneBet[0];
            }
            if (CurPlayerInfo.confirmBetLists == null)
            {
                CurPlayerInfo.confirmBetLists = new oneBet[0];
            }

            this.CurMinBlindForChips = -1;
            // Stops any highlight and wipes the dictionaries and every drawn cell before the
            // snapshot's bets are replayed.
            this.ClearAllBetEvent();
            this.mTableChipsScp.RemoveAllBlueImg();
            // Chip buttons are rebuilt from the snapshot's chip values.
            this.mTableButtonsScp.Init(rouletteInfo.blindShow);
            this.mTextInfoScp.SetPeriodeText(rouletteInfo.gameStatus.gameUniqueId);

            //set tenwintype
            for (int i = 0; i < rouletteInfo.odds.Length; i++)
            {
                if (rouletteInfo.odds[i] >= 10)
                {
                    CurTenWinType.Add((enOneOdds)i);
                }
            }

            //fill payout to payout page
            PayoutData mData = new PayoutData()
            {
                straight = new float[2] { 1, rouletteInfo.odds[(int)enOneOdds.enOdds_straightSingle] },
                smallbig = new float[2] { 1, rouletteInfo.odds[(int)enOneOdds.enOdds_smallBig] },
                evenodd = new float[2] { 1, rouletteInfo.odds[(int)enOneOdds.enOdds_evenOdd] },
            };
            if (CurTableType == enTableType.T50)
            {
                mData.redblack = new float[2] { 1, 0 };
                mData.dozen = new float[2] { 1, 0 };
                mData.head = new float[2] { 1, rouletteInfo.odds[(int)enOneOdds.enOdds_head] };
                mData.evenoddbig = new float[2] { 1, rouletteInfo.odds[(int)enOneOdds.enOdds_bigEvenOdd] };
                mData.evenoddsmall = new float[2] { 1, rouletteInfo.odds[(int)enOneOdds.enOdds_smallEvenOdd] };
            }
            else
            {
                mData.redblack = new float[2] { 1, rouletteInfo.odds[(int)enOneOdds.enOdds_redBlack] };
                mData.dozen = new float[2] { 1, rouletteInfo.odds[(int)enOneOdds.enOdds_dozen] };
                mData.head = new float[2] { 1, 0 };
                if (this.CurTableType == enTableType.T24)
                {
                    mData.evenoddbig = new float[2] { 1, rouletteInfo.odds[(int)enOneOdds.enOdds_bigEvenOdd] };
                    mData.evenoddsmall = new float[2] { 1, rouletteInfo.odds[(int)enOneOdds.enOdds_smallEvenOdd] };
                }
                else
                {
                    mData.evenoddbig = new float[2] { 1, 0 };
                    mData.evenoddsmall = new float[2] { 1, 0 };
                }
            }
            mDataBaseScp.SetData(UIGame7DataBase.enDataPageType.Payout, mData);
            this.CurODDS = rouletteInfo.odds;

            // The limit page is set only when both lists arrive, as {min, max} pairs, with {0, 0}
            // for the types the table lacks; the table split matches the payout page above.
            if(rouletteInfo.blindMinLists != null && rouletteInfo.blindMaxLists != null){
                //set limites  to limit page
                PayoutData lData = new PayoutData()
                {
                    straight = new float[2] { rouletteInfo.blindMinLists[(int)enOneOdds.enOdds_straightSingle], rouletteInfo.blindMaxLists[(int)enOneOdds.enOdds_straightSingle]},
                    smallbig = new float[2] { rouletteInfo.blindMinLists[(int)enOneOdds.enOdds_smallBig], rouletteInfo.blindMaxLists[(int)enOneOdds.enOdds_smallBig] },
                    evenodd = new float[2] { rouletteInfo.blindMinLists[(int)enOneOdds.enOdds_evenOdd], rouletteInfo.blindMaxLists[(int)enOneOdds.enOdds_evenOdd] },
                };
                if (CurTableType == enTableType.T50)
                {
                    lData.redblack = new float[2] { 0, 0 };
                    lData.dozen = new float[2] { 0, 0, };
                    lData.head = new float[2] { rouletteInfo.blindMinLists[(int)enOneOdds.enOdds_head], rouletteInfo.blindMaxLists[(int)enOneOdds.enOdds_head] };
                    lData.evenoddbig = new float[2] { rouletteInfo.blindMinLists[(int)enOneOdds.enOdds_bigEvenOdd], rouletteInfo.blindMaxLists[(int)enOneOdds.enOdds_bigEvenOdd] };
                    lData.evenoddsmall = new float[2] { rouletteInfo.blindMinLists[(int)enOneOdds.enOdds_smallEvenOdd], rouletteInfo.blindMaxLists[(int)enOneOdds.enOdds_smallEvenOdd] };
                }
                else
                {
                    lData.redblack = new float[2] { rouletteInfo.blindMinLists[(int)enOneOdds.enOdds_redBlack], rouletteInfo.blindMaxLists[(int)enOneOdds.enOdds_redBlack] };
                    lData.dozen = new float[2] { rouletteInfo.blindMinLists[(int)enOneOdds.enOdds_dozen], rouletteInfo.blindMaxLists[(int)enOneOdds.enOdds_dozen] };
                    lData.head = new float[2] {0, 0};
                    if (this.CurTableType == enTableType.T24)
                    {
                        lData.evenoddbig = new float[2] { rouletteInfo.blindMinLists[(int)enOneOdds.enOdds_bigEvenOdd], rouletteInfo.blindMaxLists[(int)enOneOdds.enOdds_bigEvenOdd] };
                        lData.evenoddsmall = new float[2] { rouletteInfo.blindMinLists[(int)enOneOdds.enOdds_smallEvenOdd], rouletteInfo.blindMaxLists[(int)enOneOdds.enOdds_smallEvenOdd] };
                    }
                    else
                    {
                        lData.evenoddbig = new float[2] { 0, 0 };
                        lData.evenoddsmall = new float[2] { 0, 0 };
                    }
                }
                mDataBaseScp.SetData(UIGame7DataBase.enDataPageType.Limit, lData);
            }
            // Whatever page is open is replaced by the default page on every rebuild.
            mDataBaseScp.OpenDefaultPage();

            // These must be assigned before the replay below, because SaveBetDicFormOneBet indexes
            // both arrays by the bet's type.
            this.CurAllMaxBlind = rouletteInfo.blindMaxLists;
            this.CurAllMinBlind = rouletteInfo.blindMinLists;

            {
                //show confirmed bet
                foreach (oneBet item in CurPlayerInfo.confirmBetLists)
                {
                    // Own confirmed stakes go into the confirmed dictionary and, through
                    // SaveBetDicFormOneBet, into the table totals too.
                    CurConfirmBetChips += item.betCount;
                    SaveBetDicFormOneBet(false, item);
                }

                // Clearing here discards the totals the own-bet loop just added, so the table
                // totals come only from allConfirmBetLists.
                mTotalCofmNumberDIc.Clear();
                foreach (oneBet item in rouletteInfo.gameStatus.allConfirmBetLists)
                {
                    SaveTotalConfmFromOneBet(item);
                }


                //只有在下注的时候，要显示待确认的赔注
                if (rouletteInfo.gameStatus.gameStatus == enGameState.enGameState_bet)
                {
                    foreach (oneBet item in CurPlayerInfo.notSureBetList)
                    {
                        CurUnConfirmChips += item.betCount;
                        SaveBetDicFormOneBet(true, item);
                    }
                }
                // The unconfirmed sum is not taken off the shown balance: the snapshot's balance,
                // like a bet echo's, does not include it, and the funds check takes it off.
                this.CurTotalChips = CurUnConfirmChips;
                this.ResetPlayerInfoText(false);
            }

            // Starts as the snapshot's state and is changed only when a result stage has nothing
            // to show.
            enGameState finalGameStatus = rouletteInfo.gameStatus.gameStatus;
            bool isResultProcessed = false;

            //if in result stage, need process result
            if (rouletteInfo.gameStatus.gameStatus == enGameState.enGameState_result)
            {
                // A result stage with no stored result, or one without a player, is shown as
                // dealing.
                if (rouletteInfo.gameStatus.lastResult == null || rouletteInfo.gameStatus.lastResult.nowPlayer == null)
                {
                    finalGameStatus = enGameState.enGameState_dealing;
                }
                else
                {
                    isResultProcessed = ProcessGameRes(rouletteInfo.gameStatus.lastResult);
                }
            }
            // ProcessGameRes sets the result state itself, so the state is set here only when no
            // result was processed: none stored, not this player's, or not ready (ball 0).
            if (!isResultProcessed)
            {
                this.SetGameStatus(finalGameStatus, rouletteInfo.gameStatus.curOpAllSce, rouletteInfo.gameStatus.curOpRemainSec, false);
            }
            // The video is started again from the snapshot's address on every rebuild.
            this.m_LiveStream.InitVideo(rouletteInfo.gameStatus.vedioAddress, true);
        }

        /// <summary>
        /// Maps a page label to a data page. Any other label, including an empty one, closes all
        /// pages, and because isOpen stays false the button highlight is cleared.
        /// </summary>
        private void HandleDataPageShow(string page)
        {
            bool isOpen = false;
            bool isVertical = this.mWhirlMgScp.GetCurScenceStatus() == enSceneStatus.VerticalScreen;

            switch (page)
            {
                case "历史":
                    {
                        print("send data request about history");
                        isOpen = this.mDataBaseScp.ShowDataPage(UIGame7DataBase.enDataPageType.History, isVertical);
                    }
                    break;
                case "统计":
                    {
                        print("send data request about statistic");
                        isOpen = this.mDataBaseScp.ShowDataPage(UIGame7DataBase.enDataPageType.Statistic, isVertical);
                    }
                    break;
                case "赔率":
                    {
                        print("send data request about payout");
                        isOpen = this.mDataBaseScp.ShowDataPage(UIGame7DataBase.enDataPageType.Payout, isVertical);
                    }
                    break;
                case "限制":
                    {
                        print("send data request about payout");
                        isOpen = this.mDataBaseScp.ShowDataPage(UIGame7DataBase.enDataPageType.Limit, isVertical);
                    }
                    break;
                default:
                    this.mDataBaseScp.CloseAllPage();
                    break;
            }
            this.mTableButtonsScp.ShowDataClickImg(isOpen ? page : string.Empty);
        }

        private void Update()
        {
            // Escape toggles the leave box: it closes the box when it is open and opens the leave
            // confirmation otherwise.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (this.mBoxInfoScp.IsOpen)
                {
                    this.mBoxInfoScp.CloseBox();
                }
                else
                {
                    this.mBoxInfoScp.OpenBox(LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_BOX_TITLE_LEAVE), LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_BOX_CONTENT_LEAVE), HandleLeaveRequest);
                }
            }

            // On Windows the layout is switched by keys; on every other platform it follows the
            // accelerometer.
            switch (Application.platform)
            {
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    //change to V
                    if (Input.GetKeyDown(KeyCode.Q))
                    {
                        // Q asks for the vertical layout and W for the horizontal one. The
                        // follow-up steps run only when ChangeWhirl returns true.
                        if (this.mWhirlMgScp.ChangeWhirl(enSceneStatus.VerticalScreen))
                        {
                            if (this.m_FloatingBox)
                            {
                                this.m_FloatingBox.Close();
                            }
                            this.mDataBaseScp.CloseAllPage();
                            this.mTableButtonsScp.ShowDataClickImg(string.Empty);
                        }
                    }
                    //change to H
                    else if (Input.GetKeyDown(KeyCode.W))
                    {
                        if (this.mWhirlMgScp.ChangeWhirl(enSceneStatus.HorizontalScreen))
                        {
                            if (this.m_FloatingBox)
                            {
                                this.m_FloatingBox.Close();
                            }
                            HandleSpecialOpen();
                        }
                    }
                    break;
                default:
                    // A tilt of 0.8 or more either way on x asks for the VerticalScreen layout,
                    // and on y for HorizontalScreen. Both checks run every frame, so when both
                    // axes pass in one frame the horizontal switch is tried last.
                    if (UnityEngine.Input.acceleration.x >= 0.8f || UnityEngine.Input.acceleration.x <= -0.8f)
                    {
                        //横屏
                        if (this.mWhirlMgScp.ChangeWhirl(enSceneStatus.VerticalScreen))
                        {
                            if (this.m_FloatingBox)
                            {
                                this.m_FloatingBox.Close();
                            }
                            // The special-function flag follows the layout (off for vertical, on
                            // for horizontal). MyStart and UpdateRoom read it to choose the
                            // starting layout.
                            LMMonoSingleton<GameManager>.GetInstance().SetOpenSpecialFunc(false);
                            this.mDataBaseScp.CloseAllPage();
                            this.mTableButtonsScp.ShowDataClickImg(string.Empty);
                        }
                    }

                    if (UnityEngine.Input.acceleration.y >= 0.8f || UnityEngine.Input.acceleration.y <= -0.8f)
                    {
                        if (this.mWhirlMgScp.ChangeWhirl(enSceneStatus.HorizontalScreen))
                        {
                            if (this.m_FloatingBox)
                            {
                                this.m_FloatingBox.Close();
                            }
                            LMMonoSingleton<GameManager>.GetInstance().SetOpenSpecialFunc(true);
                            HandleSpecialOpen();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets the function type, sends the room-leave request, turns the screen to the home
        /// orientation, then sends the back-to-lobby message as JSON; the server's answer is
        /// applied in ProcessLeaveGame.
        /// </summary>
        private void HandleLeaveRequest()
        {
            LMMonoSingleton<GameManager>.GetInstance().SetCurFuncType(HelperFunc_Type.enFunc_NumbergamePage);
            LMMonoSingleton<GameManager>.GetInstance().SendLeaveRoomReq(CurGameId);
            ScreenOrientationMgr.SetOrientation(ScreenOrientationMgr.TargetOrientation.HomeTarget, false);
            ClientProto.CS_CMD_ROOM_BACKLOBBY reqBody = new ClientProto.CS_CMD_ROOM_BACKLOBBY()
            {
                cmd = 32
            };
            string reqJsonStr = JsonUtility.ToJson(reqBody);
            g_netMessage.SendMessage(reqJsonStr);
        }

        /// <summary>
        /// Zero or negative sizes are ignored, so the previous chip size stays in use.
        /// </summary>
        public void SetOneChips(long chips)
        {
            if (chips > 0)
            {
                Debug.LogError("setOneChipS:" + chips);
                CurOneChips = chips;
            }
        }

        /// <summary>
        /// Checks each unconfirmed cell at twice its stake against that cell type's limits, and the
        /// first cell out of range shows a tip and sends nothing. Example: 3000 on key 64 with a
        /// max of 5000 becomes 6000 and is refused. Only the unconfirmed stake is doubled; a
        /// confirmed stake on the same cell is not counted.
        /// </summary>
        public void Send2XBet()
        {
            foreach (KeyValuePair<int, long> item in this.mUnConfirmNumberDic)
            {
                enOneOdds type;
                // Number keys fall to the default case and get the straight-single type.
                TransformTypeFromIndexType(out type, item.Key);

                if (CurAllMinBlind[(int)type] > item.Value * 2 || item.Value * 2 > CurAllMaxBlind[(int)type])
                {
                    ShowTipsOutOfRange(item.Key);
                    return;
                }
            }

            RouletteProto.SC_SUBS_SEND_BET_2X reqBody = new RouletteProto.SC_SUBS_SEND_BET_2X();
            string reqJson = JsonUtility.ToJson(reqBody);
            UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, CurGameId, (int)fbGameMessageType.SC_SUBS_SEND_BET_2X, reqJson);
        }

        /// <summary>
        /// Clear, same and undo send an empty request. The reply carries the outcome, and local
        /// state changes only in ProcessClearBet, ProcessSameBet or ProcessUndoBet.
        /// </summary>
        public void SendClearBet()
        {
            RouletteProto.SC_SUBS_SEND_BET_CLEAR reqBody = new RouletteProto.SC_SUBS_SEND_BET_CLEAR();
            string reqJson = JsonUtility.ToJson(reqBody);
            UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, CurGameId, (int)fbGameMessageType.SC_SUBS_SEND_BET_CLEAR, reqJson);
        }

        public void SendSameBet()
        {
            RouletteProto.SC_SUBS_SEND_SAME_GAME reqBody = new RouletteProto.SC_SUBS_SEND_SAME_GAME();
            string reqJson = JsonUtility.ToJson(reqBody);
            UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, CurGameId, (int)fbGameMessageType.SC_SUBS_SEND_SAME_GAME, reqJson);
        }

        public void SendUndoBet()
        {
            RouletteProto.SC_SUBS_SEND_BET_UNDO reqBody = new RouletteProto.SC_SUBS_SEND_BET_UNDO();
            string reqJson = JsonUtility.ToJson(reqBody);
            UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, CurGameId, (int)fbGameMessageType.SC_SUBS_SEND_BET_UNDO, reqJson);
        }

        /// <summary>
        /// Confirmation is sent only while no pending bet is out of limits. Otherwise the tip
        /// quotes the min and max for the offending type. Example: CurErrorOddsIndex 3 formats both
        /// limits at index 3 through GetKg.
        /// </summary>
        public void SendConfirmBet()
        {
            if (this.CurErrorOddsIndex == -1)
            {
                RouletteProto.SC_SUBS_SEND_BET_CONFIRM reqBody = new RouletteProto.SC_SUBS_SEND_BET_CONFIRM();
                string reqJson = JsonUtility.ToJson(reqBody);
                UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, CurGameId, (int)fbGameMessageType.SC_SUBS_SEND_BET_CONFIRM, reqJson);
            }
            else
            {
                string confirmError = LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_CONFIRM_ERROR);
                confirmError = string.Format(confirmError, UIGame7Config.GetKg(CurAllMinBlind[CurErrorOddsIndex]), UIGame7Config.GetKg(CurAllMaxBlind[CurErrorOddsIndex]));
                ShowTips(confirmError);
            }
        }

        /// <summary>
        /// Checks the funds and the cell's limits locally, then sends a straight-single bet. The
        /// echo arrives in ProcessBet, and only that echo stores the bet.
        /// </summary>
        public void SendNumberClickBet(int num)
        {
            Debug.LogError("CurOneChipsNow:" + this.CurOneChips);
            //check  out of range
            if (CurTotalJotten - CurUnConfirmChips - CurOneChips < 0)
            {
                this.ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_PROMPT_CHIPS_NOTENOUGT));
                return;
            }

            // On a 50 table, num arrives one above the cell key. Example: num 26 becomes key 25
            // and is sent as betStart 25, while num 1 becomes key 0 and is sent as betStart 50. On
            // 24 and 36 tables, num 5 stays 5 and uses key 4.
            if (this.CurTableType == enTableType.T50)
            {
                num--;
            }

            //check overflow
            int len = (this.CurTableType == enTableType.T50) ? num : num - 1;
            long curBetCountInThisBlind = 0;
            if (mUnConfirmNumberDic.ContainsKey(len))
            {
                curBetCountInThisBlind += mUnConfirmNumberDic[len];
            }
            if (mConfirmBeNumberDic.ContainsKey(len))
            {
                curBetCountInThisBlind += mConfirmBeNumberDic[len];
            }
            // The test covers the chip plus everything already on the cell, confirmed or not.
            // Example: min 100, max 10000, 9500 on the cell and a chip of 1000 give 10500, so the
            // bet is refused.
            curBetCountInThisBlind = CurOneChips + curBetCountInThisBlind;
            if (CurAllMinBlind[0] > curBetCountInThisBlind || curBetCountInThisBlind > CurAllMaxBlind[0])
            {
                ShowTipsOutOfRange(len);
                return;
            }

            // Key 0 on a 50 table is sent as betStart 50, which TransformBetTypeIndex maps back to
            // key 0.
            if (num == 0 && this.CurTableType == enTableType.T50)
            {
                num = 50;
            }

            //send number random bet request
            RouletteProto.CS_SUBS_SEND_BET reqBody = new RouletteProto.CS_SUBS_SEND_BET()
            {
                betType = enOneOdds.enOdds_straightSingle,
                betStart = num,
                betCount = this.CurOneChips
            };
            string reqJson = JsonUtility.ToJson(reqBody);
            UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, CurGameId, (int)fbGameMessageType.SC_SUBS_SEND_BET, reqJson);

        }

        /// <summary>
        /// state is an outside-box key from 60 to 80. Example: 62 is sent as a small/big bet with
        /// BET_START_SMALL. The funds and limit checks match SendNumberClickBet, and the limits are
        /// those of the box's type.
        /// </summary>
        public void SendExternClickBet(int state)
        {
            //check  out of range
            if (CurTotalJotten - CurUnConfirmChips - CurOneChips < 0)
            {
                this.ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_PROMPT_CHIPS_NOTENOUGT));
                return;
            }

            enOneOdds type = enOneOdds.enOdds_straightSingle;
            int newS = TransformTypeFromIndexType(out type, state);

            //check overflow
            long curBetCountInThisBlind = 0;
            if (mUnConfirmNumberDic.ContainsKey(state))
            {
                curBetCountInThisBlind += mUnConfirmNumberDic[state];
            }
            if (mConfirmBeNumberDic.ContainsKey(state))
            {
                curBetCountInThisBlind += mConfirmBeNumberDic[state];
            }
            curBetCountInThisBlind = CurOneChips + curBetCountInThisBlind;
            if (CurAllMinBlind[(int)type] > curBetCountInThisBlind || curBetCountInThisBlind > CurAllMaxBlind[(int)type])
            {
                ShowTipsOutOfRange(state);
                return;
            }

            //send number random bet request
            RouletteProto.CS_SUBS_SEND_BET reqBody = new RouletteProto.CS_SUBS_SEND_BET()
            {
                betType = type,
                betStart = newS,
                betCount = this.CurOneChips
            };
            string reqJson = JsonUtility.ToJson(reqBody);
            UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, CurGameId, (int)fbGameMessageType.SC_SUBS_SEND_BET, reqJson);
        }

        /// <summary>
        /// Delegates to UIGame7Config for the current table; an unknown table type gives blue.
        /// </summary>
        public Color GetNumberColor(int now)
        {
            switch (this.CurTableType)
            {
                case enTableType.T24:
                    return UIGame7Config.GetNumberColor(enTableType.T24, now);
                case enTableType.T36:
                    return UIGame7Config.GetNumberColor(enTableType.T36, now);
                case enTableType.T50:
                    return UIGame7Config.GetNumberColor(enTableType.T50, now);
                default:
                    return Color.blue;
            }
        }

        /// <summary>
        /// Outside boxes are numbered from 0 and shifted by 60 into the key range. Example:
        /// boxIndex 2 becomes key 62 and shows small/big limits and odds. Number cells show the
        /// index-0 limits, and odds stay -1 until CurODDS is loaded.
        /// </summary>
        internal void OpenFLoatBoxWillChipsPressDown(int boxIndex, bool isExternBox, bool isTop, Vector3 pos)
        {
            if (this.m_FloatingBox)
            {
                long minBlind = 0;
                long maxBlind = 0;
                float odds = -1f;
                if (isExternBox)
                {
                    boxIndex += 60;
                    enOneOdds type = enOneOdds.enOdds_straightSingle;
                    TransformTypeFromIndexType(out type, boxIndex);
                    minBlind = CurAllMinBlind[(int)type];
                    maxBlind = CurAllMaxBlind[(int)type];
                    if (CurODDS != null)
                    {
                        odds = CurODDS[(int)type];
                    }
                }
                else
                {
                    minBlind = CurAllMinBlind[0];
                    maxBlind = CurAllMaxBlind[0];
                    if (CurODDS != null)
                    {
                        odds = CurODDS[0];
                    }
                }
                this.m_FloatingBox.Show(pos, minBlind, maxBlind, odds, isTop);
            }
        }

        internal void CloseFLoatBoxWillChipsPressUp()
        {
            if (this.m_FloatingBox)
            {
                this.m_FloatingBox.Close();
            }
        }

        /// <summary>
        /// Shrinks the font one point at a time until the text's preferred width fits the rect
        /// width or the size reaches 1. It then sizes the child "image_underline" to that width and
        /// a height of 1. Example: width 100 and preferred width 130 at size 20 step down until the
        /// preferred width is 100 or less. A missing child throws, and the throw is logged.
        /// </summary>
        public void AddXiahuaxian(Text text)
        {
            try
            {
                text.resizeTextForBestFit = false;
                float width = text.rectTransform.sizeDelta.x;
                float preferredWidth = text.preferredWidth;
                for (; width < preferredWidth && text.fontSize > 1; preferredWidth = text.preferredWidth)
                {
                    text.fontSize--;
                }
                RectTransform underline = text.transform.Find("image_underline") as RectTransform;
                underline.sizeDelta = new Vector2(preferredWidth, 1f);
            }
            catch (Exception e)
            {
                Debug.LogError("add underline error.\n" + e.Message);
            }
        }

        /// <summary>
        /// Turns a server bet (type, betStart) into a cell key: numbers from 0, red 60, black 61,
        /// small 62, big 63, even 64, odd 65, 2-to-1 66–68, big even/odd 69/70, small even/odd
        /// 71/72, head 73–77, dozen 78–80. -1 means the bet matches no cell.
        /// </summary>
        private int TransformBetTypeIndex(enOneOdds betType, int betStart)
        {
            int newNum = -1;
            int conversion = -1;
            switch (betType)
            {
                case enOneOdds.enOdds_straightSingle:
                    newNum = betStart;
                    // Example: on a 50 table betStart 50 gives key 0 and 7 gives 7; on 24 and 36
                    // tables betStart 7 gives key 6.
                    if (this.CurTableType == enTableType.T50)
                    {
                        newNum = betStart == 50 ? 0 : betStart;
                    }
                    else
                    {
                        newNum = betStart - 1;
                    }
                    break;
                case enOneOdds.enOdds_redBlack:
                    // Any colour other than exact red or black leaves -1.
                    Color tempC = UIGame7Config.GetNumberColor(this.CurTableType, betStart);
                    if (tempC == Color.red)
                    {
                        newNum = 60;
                    }
                    else if (tempC == Color.black)
                    {
                        newNum = 61;
                    }
                    break;
                case enOneOdds.enOdds_smallBig:
                    int tempTableM = UIGame7Config.GetTableMidNum(this.CurTableType);
                    // A middle number of 0 or less leaves -1; otherwise betStart at or below it is
                    // small (62) and above it big (63).
                    if (tempTableM > 0)
                    {
                        if (betStart <= tempTableM)
                        {
                            newNum = 62;
                        }
                        else
                        {
                            newNum = 63;
                        }
                    }
                    break;
                case enOneOdds.enOdds_evenOdd:
                    // Parity of betStart decides the box; the same test drives both even/odd
                    // splits below.
                    if (betStart % 2 == 0)
                    {
                        newNum = 64;
                    }
                    else
                    {
                        newNum = 65;
                    }
                    break;
                case enOneOdds.enOdds_dozen:
                    conversion = UIGame7Config.GetDozenOrHeadIndex(this.CurTableType, betStart);
                    // A -1 index from the config leaves the result at -1 instead of producing key
                    // 77, 65 or 72.
                    if (conversion == -1)
                    {
                        break;
                    }
                    newNum = 78 + conversion;
                    break;
                case enOneOdds.enOdds_2to1:
                    conversion = UIGame7Config.Get2To1Index(this.CurTableType, betStart);
                    if (conversion == -1)
                    {
                        break;
                    }
                    newNum = 66 + conversion;
                    break;
                case enOneOdds.enOdds_head:
                    conversion = UIGame7Config.GetDozenOrHeadIndex(this.CurTableType, betStart);
                    if (conversion == -1)
                    {
                        break;
                    }
                    newNum = 73 + conversion;
                    break;
                case enOneOdds.enOdds_bigEvenOdd:
                    if (betStart % 2 == 0)
                    {
                        newNum = 69;
                    }
                    else
                    {
                        newNum = 70;
                    }
                    break;
                case enOneOdds.enOdds_smallEvenOdd:
                    if (betStart % 2 == 0)
                    {
                        newNum = 71;
                    }
                    else
                    {
                        newNum = 72;
                    }
                    break;
                default:
                    break;
            }
            return newNum;
        }

        /// <summary>
        /// Reverse of TransformBetTypeIndex for keys 60–80. It returns the betStart to send and
        /// sets the bet type. Any other key, number keys included, falls to straight-single with
        /// betStart 0, and the limit checks rely on that for number cells.
        /// </summary>
        private int TransformTypeFromIndexType(out enOneOdds betType, int key) //返回最终桌面号
        {
            int newNum = 0;
            betType = enOneOdds.enOdds_straightSingle;
            switch (key)
            {
                case 60:
                    newNum = UIGame7Config.BET_START_RED;
                    betType = enOneOdds.enOdds_redBlack;
                    break;
                case 61:
                    newNum = UIGame7Config.BET_START_BLACK;
                    betType = enOneOdds.enOdds_redBlack;
                    break;
                case 62:
                    newNum = UIGame7Config.BET_START_SMALL;
                    betType = enOneOdds.enOdds_smallBig;
                    break;
                case 63:
                    // The big, big-even and big-odd starts differ between the 50 table and the
                    // 24/36 tables.
                    newNum = (this.CurTableType == enTableType.T50) ? UIGame7Config.BET_START_BIG_50 : UIGame7Config.BET_START_BIG_2436;
                    betType = enOneOdds.enOdds_smallBig;
                    break;
                case 64:
                    newNum = UIGame7Config.BET_START_EVEN;
                    betType = enOneOdds.enOdds_evenOdd;
                    break;
                case 65:
                    newNum = UIGame7Config.BET_START_ODD;
                    betType = enOneOdds.enOdds_evenOdd;
                    break;
                case 66:
                    newNum = UIGame7Config.BET_START_TWOTOONE1;
                    betType = enOneOdds.enOdds_2to1;
                    break;
                case 67:
                    newNum = UIGame7Config.BET_START_TWOTOONE2;
                    betType = enOneOdds.enOdds_2to1;
                    break;
                case 68:
                    newNum = UIGame7Config.BET_START_TWOTOONE3;
                    betType = enOneOdds.enOdds_2to1;
                    break;
                case 69:
                    newNum = (this.CurTableType == enTableType.T50) ? UIGame7Config.BET_START_BIGEVEN_50 : UIGame7Config.BET_START_BIGEVEN_2436;
                    betType = enOneOdds.enOdds_bigEvenOdd;
                    break;
                case 70:
                    newNum = (this.CurTableType == enTableType.T50) ? UIGame7Config.BET_START_BIGODD_50 : UIGame7Config.BET_START_BIGODD_2436;
                    betType = enOneOdds.enOdds_bigEvenOdd;
                    break;
                case 71:
                    newNum = UIGame7Config.BET_START_SMALLEVEN;
                    betType = enOneOdds.enOdds_smallEvenOdd;
                    break;
                case 72:
                    newNum = UIGame7Config.BET_START_SMALLODD;
                    betType = enOneOdds.enOdds_smallEvenOdd;
                    break;
                case 73:
                    newNum = UIGame7Config.BET_START_HEAD0;
                    betType = enOneOdds.enOdds_head;
                    break;
                case 74:
                    newNum = UIGame7Config.BET_START_HEAD1;
                    betType = enOneOdds.enOdds_head;
                    break;
                case 75:
                    newNum = UIGame7Config.BET_START_HEAD2;
                    betType = enOneOdds.enOdds_head;
                    break;
                case 76:
                    newNum = UIGame7Config.BET_START_HEAD3;
                    betType = enOneOdds.enOdds_head;
                    break;
                case 77:
                    newNum = UIGame7Config.BET_START_HEAD4;
                    betType = enOneOdds.enOdds_head;
                    break;
                case 78:
                    newNum = UIGame7Config.BET_START_FIRSTTWELVE;
                    betType = enOneOdds.enOdds_dozen;
                    break;
                case 79:
                    newNum = UIGame7Config.BET_START_SECONDTWELVE;
                    betType = enOneOdds.enOdds_dozen;
                    break;
                case 80:
                    newNum = UIGame7Config.BET_START_THIRDTWELVE;
                    betType = enOneOdds.enOdds_dozen;
                    break;
                default:
                    break;
            }
            return newNum;
        }

        #region change status button changes erases
        //清除自己的未确认筹码
        //同时也清除自己的高亮
        private void ClearUnConfirmBet()
        {
            // Each unconfirmed cell is redrawn. Cells that also hold an own confirmed stake keep
            // it shown, and the rest are zeroed. The slots are cell key, all-players total, own
            // unconfirmed and own confirmed, and -1 marks a slot the call does not set.
            foreach (KeyValuePair<int, long> item in this.mUnConfirmNumberDic)
            {
                if (this.mConfirmBeNumberDic.ContainsKey(item.Key))
                {
                    this.mTableChipsScp.SetOneBet(item.Key, -1, 0, this.mConfirmBeNumberDic[item.Key]);
                }
                else
                {
                    this.mTableChipsScp.SetOneBet(item.Key, 0, 0, 0);
                }
            }
            // Example: total 3000 with 5000 unconfirmed goes to -2000 and is floored to 0.
            this.CurTotalChips -= this.CurUnConfirmChips;
            this.CurTotalChips = this.CurTotalChips < 0 ? 0 : this.CurTotalChips;

            mUnConfirmNumberDic.Clear();
            this.CurUnConfirmChips = 0;
            // The balance goes back to the last jetton value from the server.
            this.CurTotalJotten = this.CurPlayerInfo.jetton;
            // With nothing unconfirmed left, no pending bet can be out of limits, so confirmation
            // is unblocked.
            CurErrorOddsIndex = -1;
        }
        #endregion

        #region game status process
        /// <summary>
        /// Returns true when the caller must drop the message. On false, LogicSeq moves to the
        /// message's sequence. Example: accepting 12 from 10 makes 12, 13 and 14 the next
        /// acceptable values.
        /// </summary>
        private bool ProcessNeedRevertGame(int nGameLogID)
        {
            Debug.LogError("ISEQ:" + nGameLogID + ":" + LogicSeq);
            // A message is accepted only if its sequence is the stored one or at most two ahead;
            // anything else (older, or three or more ahead) marks the state stale, sets LogicSeq
            // to -1 and reconnects, as after a lost connection. Example: LogicSeq 10 accepts 10, 11
            // or 12 and rejects 9 or 13.
            if (this.LogicSeq != nGameLogID && this.LogicSeq != (nGameLogID - 1) && this.LogicSeq != (nGameLogID - 2))
            {
                Debug.LogError("ProcessNeedRevertGame:" + nGameLogID+":"+LogicSeq);
                this.LogicSeq = -1;
                ChatNetMgrController.ReconnectToUsefulnessServer(true);
                return true;
            }
            this.LogicSeq = nGameLogID;
            return false;
        }

        /// <summary>
        /// The sequence test applies only to this player's own confirmations. Another player's
        /// confirmation is always accepted and moves LogicSeq to its sequence. Example: LogicSeq 10
        /// and another player's 20 gives LogicSeq 20 with no reconnect.
        /// </summary>
        private bool ProcessNeedRevertGameForConfirm(int nGameLogID, string uid)
        {
            Debug.LogError("ISEQ:" + nGameLogID + ":" + LogicSeq);
            if (LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id.CompareTo(uid) == 0 && this.LogicSeq != nGameLogID && this.LogicSeq != (nGameLogID - 1) && this.LogicSeq != (nGameLogID - 2))
            {
                Debug.LogError("ProcessNeedRevertGame:" + nGameLogID + ":" + LogicSeq);
                this.LogicSeq = -1;
                ChatNetMgrController.ReconnectToUsefulnessServer(true);
                return true;
            }
            this.LogicSeq = nGameLogID;
            return false;
        }
        #endregion

        #region game status change
        //-----------------------------------------------------------------------------------------------------
        //-------------------------------------game status change------------------------------------------------
        //-----------------------------------------------------------------------------------------------------
        private void ResetConfirmBet()
        {
            //清除自己的未确认筹码
            this.ClearUnConfirmBet();
        }

        /// <summary>
        /// Stops any running text tween, then writes the nickname and balance, unconfirmed and
        /// confirmed sums, limits and win/lose from the current fields, animated when needAnim is
        /// set.
        /// </summary>
        private void ResetPlayerInfoText(bool needAnim = true, float time = 0)
        {
            //更新玩家账户信息
            MonoBehaviour.print("<color=#FF0D0DFF>开始动画</color>");
            this.mTextInfoScp.StopTween();
            this.mTextInfoScp.SetPlayerInfoText(this.CurPlayerInfo.playerNickName, this.CurTotalJotten,needAnim,time);
            this.mTextInfoScp.SetTotalBetText(this.CurUnConfirmChips, needAnim, time);
            this.mTextInfoScp.SetConfirmBetText(this.CurConfirmBetChips, needAnim, time);
            this.mTextInfoScp.SetLimitText(this.CurMinBlind, this.CurMaxBlind);
            this.mTextInfoScp.SetWinLose(this.CurWinLose);
        }

        private void ProcessBet(SC_SUBS_SEND_BET msg)
        {
            // Echoes of other players' bets change nothing here.
            if (msg.playerid.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id) != 0)
            {
                return;
            }

            //更新下注信息
            this.SaveBetDicFormOneBet(true, msg.bet);
            this.CurPlayerInfo.jetton = msg.totalJetton;
            this.CurTotalChips += msg.bet.betCount;
            this.CurUnConfirmChips += msg.bet.betCount;
            this.CurTotalJotten = msg.totalJetton;

            //刷新自己的押注数
            this.mTextInfoScp.SetTotalBetText(this.CurUnConfirmChips);
            //刷新余额
            this.mTextInfoScp.SetPlayerInfoText(this.CurPlayerInfo.playerNickName, this.CurTotalJotten);
            //设置anddon和verify
            this.mTableButtonsScp.SetMidBetButtonShow();
            //播放下注声音
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.ROULETTE_CHIPADDON);

            // SaveBetDicFormOneBet above has just set the error index. An out-of-limit stake is
            // kept and drawn, and the tip warns at once.
            if (CurErrorOddsIndex != -1)
            {
                string confirmError = LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_CONFIRM_ERROR);
                confirmError = string.Format(confirmError, UIGame7Config.GetKg(CurAllMinBlind[CurErrorOddsIndex]), UIGame7Config.GetKg(CurAllMaxBlind[CurErrorOddsIndex]));
                ShowTips(confirmError);
            }
        }

        private void ProcessBetError(SC_SUBS_BET_ERROR msg)
        {
            if (string.IsNullOrEmpty(msg.errorMsg)) {
                return;
            }
            this.ShowTips(msg.errorMsg);
        }

        private void Process2xBet(SC_SUBS_SEND_BET_2X msg)
        {
            //自己的协议
            if (msg.playerid.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id) == 0)
            {
                if (!string.IsNullOrEmpty(msg.errorMsg)) {
                    this.ShowTips(msg.errorMsg);
                }
                else if (msg.newBetLists == null || msg.newBetLists.Length == 0) {
                    this.ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_PROMPT_BET_2XBET));
                } else {
                    // ClearUnConfirmBet also resets the balance to CurPlayerInfo.jetton before the
                    // new list is added.
                    ClearUnConfirmBet();
                    foreach (oneBet item in msg.newBetLists)
                    {
                        SaveBetDicFormOneBet(true, item);

                        //刷新自己的押注数
                        CurTotalChips += item.betCount;
                        CurUnConfirmChips += item.betCount;
                    }
                    mTextInfoScp.SetTotalBetText(CurUnConfirmChips);
                }
            }
            //别人的协议
            else
            {
                return;
            }
            //播放下注声音
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.ROULETTE_CHIPADDON);
        }

        private void ProcessClearBet(SC_SUBS_SEND_BET_CLEAR msg)
        {
            //自己的协议
            if (msg.playerid.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id) == 0)
            {
                // With nothing unconfirmed, clearing only shows a tip and leaves the buttons as
                // they are.
                if (this.mUnConfirmNumberDic.Count == 0) {
                    this.ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_PROMPT_BET_CLEAR));
                    return;
                }

                this.ClearUnConfirmBet();
                this.ResetPlayerInfoText();
                // The buttons go back to the start set when no own bet remains at all, and to the
                // end set when confirmed bets remain.
                if (mUnConfirmNumberDic.Count == 0 && mConfirmBeNumberDic.Count == 0)
                {
                    mTableButtonsScp.SetStartBetButtonShow();
                }
                else
                {
                    mTableButtonsScp.SetEndBetButtonShow();
                }
            }
        }

        private void ProcessUndoBet(SC_SUBS_SEND_BET_UNDO msg)
        {
            if (msg.playerid.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id) == 0)
            {
                // The reply's list is the set that remains after the undo, and it replaces the
                // unconfirmed bets.
                if (this.mUnConfirmNumberDic.Count == 0)
                {
                    this.ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_PROMPT_BET_UNDO));
                    return;
                }

                ClearUnConfirmBet();
                foreach (oneBet item in msg.newBetLists)
                {
                    this.CurTotalChips += item.betCount;
                    this.CurUnConfirmChips += item.betCount;
                    this.SaveBetDicFormOneBet(true, item);
                }
                this.mTextInfoScp.SetTotalBetText(this.CurUnConfirmChips);
                //播放下注声音
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.ROULETTE_CHIPADDON);

                // Both dictionaries empty gives the start buttons; only the unconfirmed one empty
                // gives the end buttons; otherwise the buttons stay as they are.
                if(mUnConfirmNumberDic.Count == 0 && mConfirmBeNumberDic.Count == 0)
                {
                    mTableButtonsScp.SetStartBetButtonShow();
                }
                else if(mUnConfirmNumberDic.Count == 0)
                {
                    mTableButtonsScp.SetEndBetButtonShow();
                }

                //检查是否超限红
                foreach (KeyValuePair<int, long> item in mUnConfirmNumberDic)
                {
                    enOneOdds type;
                    TransformTypeFromIndexType(out type, item.Key);

                    if (CurAllMinBlind[(int)type] > item.Value || item.Value > CurAllMaxBlind[(int)type])
                    {
                        ShowTipsOutOfRange(item.Key);
                        return;
                    }
                }
            }
        }

        private void ProcessSameBet(SC_SUBS_SEND_SAME_GAME msg)
        {
            //自己的协议
            if (msg.playerid.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id) != 0)
            {
                return;
            }

            // An error text is shown as given, an empty list shows the same-bet tip, and a list
            // replaces all unconfirmed bets. The total-bet text is refreshed after each of the
            // three.
            if (!string.IsNullOrEmpty(msg.errorMsg)) {
                mTableTipsScp.Show(msg.errorMsg);
            }
            else if (msg.newBetLists == null || msg.newBetLists.Length == 0) {
                this.ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_PROMPT_BET_SAME));
            }else{
                //处理select逻辑
                ClearUnConfirmBet();

                for (int i = 0; i < msg.newBetLists.Length; i++)
                {
                    this.CurTotalChips += msg.newBetLists[i].betCount;
                    this.CurUnConfirmChips += msg.newBetLists[i].betCount;
                    SaveBetDicFormOneBet(true, msg.newBetLists[i]);
                }

                //播放下注声音
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.ROULETTE_CHIPADDON);

                //由多到少，需要显示确认按钮
                this.mTableButtonsScp.SetMidBetButtonShow();
            }
            this.mTextInfoScp.SetTotalBetText(this.CurUnConfirmChips);
        }

        /// <summary>
        /// For this player, the unconfirmed bets are replaced by the confirmed list and each stake
        /// comes off the balance. ClearUnConfirmBet must run first, because it resets the balance
        /// to CurPlayerInfo.jetton. Example: jetton 10000 and confirmed stakes of 500 and 1500
        /// leave 8000. Other players' confirmations only raise the table totals.
        /// </summary>
        private void ProcessConfirmBet(SC_SUBS_SEND_BET_CONFIRM msg)
        {
            //自己的协议
            if (msg.playerid.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id) == 0)
            {
                this.ClearUnConfirmBet();
                foreach (oneBet item in msg.betConfirm)
                {
                    this.CurConfirmBetChips += item.betCount;
                    this.CurTotalJotten -= item.betCount;
                    this.SaveBetDicFormOneBet(false, item);
                }
                mTableButtonsScp.SetEndBetButtonShow();

                this.CurTotalChips = 0;
                this.CurPlayerInfo.jetton = this.CurTotalJotten;
                this.ResetPlayerInfoText();
                this.ShowTips(this.mArtFontBetConfirmSpt);

                //播放下注声音
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.ROULETTE_BETCONFIRM);

                // An open history page is refreshed so the confirmed stake shows up there.
                if (mDataBaseScp.CurPageIsHistory)
                {
                    this.SendDataRequest("历史");
                }
            }
            //别人的协议
            else
            {
                foreach (oneBet item in msg.betConfirm)
                {
                    this.SaveTotalConfmFromOneBet(item);
                }
            }
        }

        /// <summary>
        /// A new round wipes every bet and highlight, hides the result panel, and starts betting
        /// with waitTime as both the full and the remaining time. Example: a waitTime of 15000
        /// counts down from 15 s.
        /// </summary>
        private void ProcessGameStart(SC_SUBS_GAME_START msg)
        {
            this.CurWinLose = 0;
            this.ClearAllBetEvent();
            this.ResetPlayerInfoText(false);
            this.mResultScp.Hide();
            this.CurUniqueId = msg.gameUniqueId;
            this.mTextInfoScp.SetPeriodeText(this.CurUniqueId);
            Debug.Log("cur waite time is " + msg.waitTime);
            this.SetGameStatus(enGameState.enGameState_bet, msg.waitTime, msg.waitTime);
            ShowTips(mArtFontPlaceBetsSpt, 2f);
            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.ROULETTE_PLACEYOURBETS);
            this.m_LiveStream.InitVideo(msg.vedioAddress, true);
        }

        private void ProcessGameStopBet(SC_SUBS_GAME_STOP_BET msg)
        {
            // Unconfirmed stakes are dropped when betting stops. The state comes from the message,
            // with transitions.
            this.ResetConfirmBet();
            this.ResetPlayerInfoText(false);
            this.SetGameStatus(msg.gameStatus);
            this.CurUniqueId = msg.gameUniqueId;
            this.mTextInfoScp.SetPeriodeText(this.CurUniqueId);
        }

        private void ProcessGameDealing(SC_SUBS_GAME_DEALING msg)
        {
            // Dealing also drops unconfirmed stakes and switches with no countdown.
            this.ResetConfirmBet();
            this.ResetPlayerInfoText(false);
            this.SetGameStatus(msg.gameStatus, 0, 0, false);
            this.CurUniqueId = msg.gameUniqueId;
            this.mTextInfoScp.SetPeriodeText(this.CurUniqueId);
        }

        private bool ProcessGameRes(SC_SUBS_GAME_RESULET msg)
        {
            // False tells UpdateRoom that no result was shown, so it sets the state itself.
            if (msg.nowPlayer.playerid.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id) != 0)
            {
                return false;
            }
            MonoBehaviour.print("----------> process result");
            {
                // Ball 0 means the result is not ready yet. The later tip is shown and the state
                // is left as it was.
                if (msg.ball == 0)
                {
                    ShowTips(LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_RESULT_LATER));
                    return false;
                }

                this.CurPlayerInfo.playerNickName = msg.nowPlayer.nickName;
                this.CurPlayerInfo.playerid = msg.nowPlayer.playerid;
                this.CurConfirmBetChips = msg.nowPlayer.confirmBet;
                this.CurTotalChips = msg.nowPlayer.bet;
                // totalJetton is the balance before winnings. Example: 8000 with winning bets of
                // 1000 and 3500 shows 12500, and that value is kept as jetton.
                this.CurTotalJotten = msg.nowPlayer.totalJetton;
                this.CurWinLose = msg.nowPlayer.winLose;
                this.BigballList = msg.bigBallList;

                this.SetGameStatus(enGameState.enGameState_result, 0, 0, false);
                // The panel shows a win when winLose is 0 or more. Its detail part is shown only
                // when this player had a confirmed stake and at least one bet won.
                mResultScp.SetResult(msg.nowPlayer.winLose >= 0, msg.ball, msg.nowPlayer.winLose, !(msg.nowPlayer.confirmBet == 0));
                this.mResultScp.Show(msg.nowPlayer.confirmBet != 0 && msg.winBet != null && msg.winBet.Length > 0);
                mDataBaseScp.SetData(UIGame7DataBase.enDataPageType.Statistic, null);
                // The ball number picks one of the per-number sound clips. Example: ball 7 plays
                // RouletteBall7.
                int k = (msg.ball == 0) ? 50 : msg.ball;
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.ROULETTE_BALL + k);
                if (msg.nowPlayer.confirmBet != 0)
                {
                    if (msg.winBet != null)
                    {
                        for (int i = 0; i < msg.winBet.Length; i++)
                        {
                            this.CurTotalJotten += msg.winBet[i].winJetton;
                        }
                    }
                    this.CurPlayerInfo.jetton = this.CurTotalJotten;
                    //刷新玩家余额
                    this.mTextInfoScp.SetPlayerInfoText(this.CurPlayerInfo.playerNickName, this.CurTotalJotten, true, 1f);
                    this.mTextInfoScp.SetWinLose(CurWinLose);

                    // Only the first winning bet of a type in CurTenWinType is needed to play the
                    // lucky-win sound. Otherwise the plain win sound plays, and with no winning
                    // bets neither sound plays.
                    if (msg.winBet != null && msg.winBet.Length != 0)
                    {
                        bool isPlayed = false;

                        for (int i = 0; i < msg.winBet.Length; i++)
                        {
                            //播放赔率大于10倍的赔钱音效
                            if (CurTenWinType.Contains(msg.winBet[i].betType))
                            {
                                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.ROULETTE_LUCKYWIN);
                                isPlayed = true;
                                break;
                            }
                        }

                        if (!isPlayed)
                        {
                            //播放赔钱音效
                            LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.ROULETTE_BETWIN);
                        }
                    }
                }
                else
                {
                    this.mTextInfoScp.SetPlayerInfoText(this.CurPlayerInfo.playerNickName, this.CurTotalJotten, false);
                }
                // A highlight still running from an earlier result is stopped before the new one
                // starts.
                if (this.ShanshuoCor != null)
                {
                    StopCoroutine(this.ShanshuoCor);
                    this.ShanshuoCor = null;
                }
                this.ShanshuoCor = StartCoroutine(this.SetHightLight(msg.ball));
                // The history page is refreshed in place, without switching pages.
                if (mDataBaseScp.CurIsHistoryPageOpen())
                {
                    this.SendDataRequest("历史", false);
                }
            }
            return true;
        }

        private void ProcessHistory(SC_SUBS_QUERY_HISTORY msg)
        {
            if (this.CurRoomId != CurRoomId)
            {
                return;
            }
            // Lists missing from the message leave the item's defaults in place, while the ball
            // list is always copied.
            StatisticData item = new StatisticData();
            //evenlit
            if (msg.bigBallList.evenLists != null)
            {
                item.evenLst = msg.bigBallList.evenLists;
            }
            //bigball
            if (msg.bigBallList.bigLists != null)
            {
                item.bigLst = msg.bigBallList.bigLists;
            }
            //ballnum
            item.historys = msg.bigBallList.balls;

            mDataBaseScp.SetData(UIGame7DataBase.enDataPageType.Statistic, item);
        }

        private void ProcessHistoryDetail(SC_SUBS_QUERY_HISTORY_Detail msg)
        {

            // A reply without bets leaves the detail view unchanged.
            if (msg.betLists == null)
            {
                return;
            }

            mHistoryDetail.SetData(msg.betLists, msg.ball, msg.gameId);
        }
        #endregion 

        #region
        /// <summary>
        /// 清除自己的未确认和已确认的一切遗留数据
        /// </summary>
        private void ClearAllBetEvent()
        {
            // Stops the highlight, then zeroes the drawing of every cell that holds any stake
            // before the three dictionaries, the win list and the sums are reset.
            if (this.ShanshuoCor != null)
            {
                StopCoroutine(this.ShanshuoCor);
                this.ShanshuoCor = null;
            }
            this.mTableChipsScp.RemoveHighLight();
            foreach (KeyValuePair<int, long> item in this.mUnConfirmNumberDic)
            {
                this.mTableChipsScp.SetOneBet(item.Key, 0, 0, 0);
                // Removing unconfirmed keys from the confirmed dictionary means the confirmed loop
                // below does not zero those cells a second time.
                this.mConfirmBeNumberDic.Remove(item.Key);
            }
            foreach (KeyValuePair<int, long> item in this.mConfirmBeNumberDic)
            {
                this.mTableChipsScp.SetOneBet(item.Key, 0, 0, 0);
            }
            foreach (KeyValuePair<int, long> item in this.mTotalCofmNumberDIc)
            {
                this.mTableChipsScp.SetOneBet(item.Key, 0, 0, 0);
            }
            this.mUnConfirmNumberDic.Clear();
            this.mConfirmBeNumberDic.Clear();
            this.mTotalCofmNumberDIc.Clear();
            this.mWinGameBetDIc.Clear();
            this.CurUnConfirmChips = 0;
            this.CurConfirmBetChips = 0;
            this.CurTotalChips = 0;
            this.CurErrorOddsIndex = -1;
        }

        private IEnumerator SetHightLight(int ball)
        {
            // A ball above the table's highest number lights nothing and just ends after one
            // frame.
            if (ball > UIGame7Config.GetMaxIndex(this.CurTableType))
            {
                yield return null;
                this.ShanshuoCor = null;
                yield break;
            }

            // Ball 50 on a 50 table uses key 0, and from here on it also counts as even and small.
            if (CurTableType == enTableType.T50 && ball == 50)
            {
                ball = 0;
            }
            mTableChipsScp.SetValueHighLight(CurTableType == enTableType.T50 ? ball : ball - 1);
            // Each box lights one after another, with 0.1 s pauses or a single frame between them.
            yield return new WaitForSeconds(0.1f);
            mWinGameBetDIc.Add(CurTableType == enTableType.T50 ? ball : ball - 1);

            int needHighLightType = 0;
            if (CurTableType != enTableType.T50)
            {
                //red or black
                Color tempC = UIGame7Config.GetNumberColor(this.CurTableType, ball);
                // Only black gives 61; any other colour lights red.
                needHighLightType = tempC == Color.black ? 61 : 60;
                mTableChipsScp.SetValueHighLight(needHighLightType);
                mWinGameBetDIc.Add(needHighLightType);
                yield return new WaitForSeconds(0f);
            }

            //small or big
            needHighLightType = ball <= UIGame7Config.GetTableMidNum(this.CurTableType) ? 62 : 63;
            mTableChipsScp.SetValueHighLight(needHighLightType);
            mWinGameBetDIc.Add(needHighLightType);
            yield return new WaitForSeconds(0.1f);

            //even or odd
            needHighLightType = ball % 2 == 0 ? 64 : 65;
            mTableChipsScp.SetValueHighLight(needHighLightType);
            mWinGameBetDIc.Add(needHighLightType);
            yield return new WaitForSeconds(0f);

            if (CurTableType == enTableType.T50)
            {
                //head
                int conversion = (ball == 50) ? 0 : ball;
                // Example: ball 37 lights 73 + 3 = 76, and ball 0 lights 73.
                needHighLightType = 73 + conversion / 10;
                mTableChipsScp.SetValueHighLight(needHighLightType);
                mWinGameBetDIc.Add(needHighLightType);
                yield return new WaitForSeconds(0f);
            }
            else
            {
                //2 to 1
                needHighLightType = 66 + UIGame7Config.Get2To1Index(this.CurTableType, ball);
                mTableChipsScp.SetValueHighLight(needHighLightType);
                mWinGameBetDIc.Add(needHighLightType);
                yield return new WaitForSeconds(0f);
            }

            // A 36 table lights its dozen. A 24 or 50 table lights big even/odd (69/70) above the
            // middle number and small even/odd (71/72) otherwise.
            if (CurTableType == enTableType.T36)
            {
                //dozen
                needHighLightType = 78 + UIGame7Config.GetDozenOrHeadIndex(this.CurTableType, ball);
                mTableChipsScp.SetValueHighLight(needHighLightType);
                mWinGameBetDIc.Add(needHighLightType);
                yield return new WaitForSeconds(0.1f);
            }
            else if (ball > UIGame7Config.GetTableMidNum(this.CurTableType))
            {
                needHighLightType = ball % 2 == 0 ? 69 : 70;
                mTableChipsScp.SetValueHighLight(needHighLightType);
                mWinGameBetDIc.Add(needHighLightType);
                yield return new WaitForSeconds(0f);
            }
            else
            {
                needHighLightType = ball % 2 == 0 ? 71 : 72;
                mTableChipsScp.SetValueHighLight(needHighLightType);
                mWinGameBetDIc.Add(needHighLightType);
                yield return new WaitForSeconds(0f);
            }

            this.ShanshuoCor = null;
        }

        /// <summary>
        /// Clears the history page, then adds the rows from last to first. Example: three rows go
        /// in as 2, 1, 0.
        /// </summary>
        private void ProcessRowHistory(SC_SUBS_QUERY_ROW_HISTORY msg)
        {
            this.mDataBaseScp.ClearData();
            if (msg.his != null && msg.his.Length > 0)
            {
                int i = msg.his.Length - 1;
                HistoryData item = new HistoryData()
                {
                    periode = msg.his[i].periode + string.Empty,
                    type = msg.his[i].type,
                    amount = msg.his[i].amount,
                    balance = msg.his[i].finalJetton,
                    roomId = msg.his[i].historyUniqueId,
                    isAdd = true,
                };
                // gameId "7" names the row after its room type, "12" and "13" after those games'
                // titles, and any other id leaves the game name unset.
                if (msg.his[i].gameId.Equals("7"))
                {
                    item.game = TransformRoomType((enRoomType)msg.his[i].roomType);
                }
                else if (msg.his[i].gameId.Equals("12"))
                {
                    item.game = LMMonoSingleton<LocManager>.GetInstance().GetText(TextKeyGame12.KEY_GAME12_TITLE);
                }
                else if (msg.his[i].gameId.Equals("13"))
                {
                    item.game = LMMonoSingleton<LocManager>.GetInstance().GetText(TextKeyGame13.KEY_GAME13_TITLE);
                }
                this.mDataBaseScp.SetData(UIGame7DataBase.enDataPageType.History, item);
                for (i = msg.his.Length - 2; i >= 0; i--)
                {
                    item = new HistoryData()
                    {
                        periode = msg.his[i].periode + string.Empty,
                        type = msg.his[i].type,
                        amount = msg.his[i].amount,
                        balance = msg.his[i].finalJetton,
                        roomId = msg.his[i].historyUniqueId,
                        isAdd = true,
                    };
                    if (msg.his[i].gameId.Equals("7"))
                    {
                        item.game = TransformRoomType((enRoomType)msg.his[i].roomType);
                    }
                    else if (msg.his[i].gameId.Equals("12"))
                    {
                        item.game = LMMonoSingleton<LocManager>.GetInstance().GetText(TextKeyGame12.KEY_GAME12_TITLE);
                    }
                    else if (msg.his[i].gameId.Equals("13"))
                    {
                        item.game = LMMonoSingleton<LocManager>.GetInstance().GetText(TextKeyGame13.KEY_GAME13_TITLE);
                    }
                    this.mDataBaseScp.SetData(UIGame7DataBase.enDataPageType.History, item);
                }
            }
        }

        private void ProcessLeaveGame(SC_SUBS_ROOM_BACKLOBBY msg)
        {
            // Only this player's leave reply is acted on. A refusal shows the reason as a tip.
            if (msg.levelPlayerId.CompareTo(LMMonoSingleton<LoginManager>.GetInstance().mAccountBaseInfo.id) == 0)
            {
                if (msg.result)
                {
                    // A jetton at or below -999999999 leaves the stored coin total unchanged.
                    if (msg.jetton > -999999999L)
                    {
                        LMMonoSingleton<LoginManager>.GetInstance().SetAllCoin(msg.jetton);
                    }
                    // The home state is loaded only while the game state is current.
                    if (appTopState.GetCurStateName() == "CStateGame")
                    {
                        appTopState.LoadState("CStateHome", false);
                        LMMonoSingleton<LobbyManager>.GetInstance().backReason = string.Empty;
                        // A numeric reason is looked up as a text key, any other text is kept as
                        // is, and an empty reason or "0" leaves backReason empty.
                        if (!string.IsNullOrEmpty(msg.reason) && msg.reason != "0")
                        {
                            //如果a.reason 不为空的words reason
                            int wordId = 0;
                            if (int.TryParse(msg.reason, out wordId))
                            {
                                LMMonoSingleton<LobbyManager>.GetInstance().backReason = LMMonoSingleton<LocManager>.GetInstance().GetText((KEY)wordId);
                            }
                            else
                            {
                                LMMonoSingleton<LobbyManager>.GetInstance().backReason = msg.reason;
                            }
                        }
                        Debug.LogError("backReason444:" + LMMonoSingleton<LobbyManager>.GetInstance().backReason + ":");
                        // In vertical mode, leaving from the horizontal layout keeps the special
                        // function on and turns to landscape unless the device is held upright.
                        // Leaving from the vertical layout turns it off and forces portrait.
                        if (LoginManager.IsVerticalMode)
                        {
                            if (mWhirlMgScp.GetCurScenceStatus() == enSceneStatus.HorizontalScreen)
                            {
                                LMMonoSingleton<GameManager>.GetInstance().SetOpenSpecialFunc(true);
                                if (Input.deviceOrientation != DeviceOrientation.Portrait && Input.deviceOrientation != DeviceOrientation.PortraitUpsideDown)
                                {
                                    Screen.orientation = ScreenOrientation.LandscapeLeft;
                                }
                            }
                            else
                            {
                                LMMonoSingleton<GameManager>.GetInstance().SetOpenSpecialFunc(false);
                                Screen.orientation = ScreenOrientation.Portrait;
                            }
                        }
                    }
                }
                else
                {
                    this.ShowTips(msg.reason);
                }
            }
        }

        /// <summary>
        /// A game message arrives as {"cmd":6,"gameid":"7","subcmd":N,"body":{"privatedata":"<pack>"}}
        /// and LobbyManager hands it on as an SC_NOTY_GAME_MESSAGE with the pack of that sub-command.
        /// Requests go out the same way under the number of the reply they ask for. Packs:
        /// 1 start {"gameUniqueId","waitTime" (ms),"vedioAddress","logicSeq"};
        /// 2 bet {"playerid","bet":bet,"totalJetton","logicSeq"}, asked with a bet;
        /// 3 double and 5 same {"playerid","errorMsg","newBetLists":[bet],"logicSeq"};
        /// 4 clear {"playerid","logicSeq"}; 6 undo {"playerid","newBetLists":[bet],"logicSeq"};
        /// 7 confirm {"playerid","betConfirm":[bet],"logicSeq"}; 8 error {"errorMsg","logicSeq"};
        /// 9 stop bet and 10 dealing {"gameStatus","gameUniqueId","logicSeq"};
        /// 11 result {"nowPlayer":{"playerid","nickName","confirmBet","bet","totalJetton",
        /// "winLose"},"ball","bigBallList","winBet":[{"betType","winJetton"}],"logicSeq"};
        /// 12 statistic {"bigBallList"}; 13 rounds {"his":[{"periode","type","amount",
        /// "finalJetton","historyUniqueId","gameId","roomType"}]}; 14 round detail {"betLists":[bet],
        /// "ball","gameId"}, asked with {"historyUniqueId"}; 15 leave {"levelPlayerId","result",
        /// "jetton","reason"}. The double, clear, same, undo, confirm and rounds requests are sent
        /// as their reply class with nothing set. totalJetton is the balance as in the snapshot;
        /// in a result it is the balance before winJetton is added.
        /// </summary>
        private void HandleGameMessageEvent(int num, object body)
        {
            // Anything other than an SC_NOTY_GAME_MESSAGE is ignored.
            if (body.GetType() != typeof(SC_NOTY_GAME_MESSAGE))
            {
                return;
            }

            SC_NOTY_GAME_MESSAGE gameBody = (SC_NOTY_GAME_MESSAGE)body;
            bool needGameRevert = false;
            // The first pass checks the sequence of the eleven round and bet replies. The history,
            // leave, row-history and detail replies skip the check and never move LogicSeq.
            switch ((fbGameMessageType)gameBody.fbGameMessageType)
            {
                case fbGameMessageType.SC_SUBS_SEND_BET:
                    needGameRevert = ProcessNeedRevertGame(gameBody.packSendBet.logicSeq);
                    break;
                case fbGameMessageType.SC_SUBS_SEND_BET_2X:
                    needGameRevert = ProcessNeedRevertGame(gameBody.pack2xBet.logicSeq);
                    break;
                case fbGameMessageType.SC_SUBS_GAME_START:
                    needGameRevert = ProcessNeedRevertGame(gameBody.packGameStart.logicSeq);
                    break;
                case fbGameMessageType.SC_SUBS_SEND_SAME_GAME:
                    needGameRevert = ProcessNeedRevertGame(gameBody.packSameBet.logicSeq);
                    break;
                case fbGameMessageType.SC_SUBS_SEND_BET_UNDO:
                    needGameRevert = ProcessNeedRevertGame(gameBody.packUndoBet.logicSeq);
                    break;
                case fbGameMessageType.SC_SUBS_SEND_BET_CLEAR:
                    needGameRevert = ProcessNeedRevertGame(gameBody.packClearBet.logicSeq);
                    break;
                case fbGameMessageType.SC_SUBS_GAME_STOP_BET:
                    needGameRevert = ProcessNeedRevertGame(gameBody.packGameStopBet.logicSeq);
                    break;
                case fbGameMessageType.SC_SUBS_GAME_DEALING:
                    needGameRevert = ProcessNeedRevertGame(gameBody.packGameDealing.logicSeq);
                    break;
                case fbGameMessageType.SC_SUBS_SEND_BET_CONFIRM:
                    needGameRevert = ProcessNeedRevertGameForConfirm(gameBody.packConfirmBet.logicSeq, gameBody.packConfirmBet.playerid);
                    break;
                case fbGameMessageType.SC_SUBS_GAME_RESULET:
                    needGameRevert = ProcessNeedRevertGame(gameBody.packGameRes.logicSeq);
                    break;
                case fbGameMessageType.SC_SUBS_BET_ERROR:
                    needGameRevert = ProcessNeedRevertGame(gameBody.packBetError.logicSeq);
                    break;
            }

            // A stale message is dropped whole, and the reconnect started by the check takes over.
            if (needGameRevert)
            {
                return;
            }
            switch ((fbGameMessageType)gameBody.fbGameMessageType)
            {
                case fbGameMessageType.SC_SUBS_SEND_BET:
                    this.ProcessBet(gameBody.packSendBet);
                    break;
                case fbGameMessageType.SC_SUBS_SEND_BET_2X:
                    this.Process2xBet(gameBody.pack2xBet);
                    break;
                case fbGameMessageType.SC_SUBS_SEND_BET_UNDO:
                    this.ProcessUndoBet(gameBody.packUndoBet);
                    break;
                case fbGameMessageType.SC_SUBS_SEND_BET_CLEAR:
                    this.ProcessClearBet(gameBody.packClearBet);
                    break;
                case fbGameMessageType.SC_SUBS_SEND_SAME_GAME:
                    this.ProcessSameBet(gameBody.packSameBet);
                    break;
                case fbGameMessageType.SC_SUBS_GAME_START:
                    this.ProcessGameStart(gameBody.packGameStart);
                    break;
                case fbGameMessageType.SC_SUBS_GAME_STOP_BET:
                    this.ProcessGameStopBet(gameBody.packGameStopBet);
                    break;
                case fbGameMessageType.SC_SUBS_GAME_DEALING:
                    this.ProcessGameDealing(gameBody.packGameDealing);
                    break;
                case fbGameMessageType.SC_SUBS_SEND_BET_CONFIRM:
                    this.ProcessConfirmBet(gameBody.packConfirmBet);
                    break;
                case fbGameMessageType.SC_SUBS_GAME_RESULET:
                    this.ProcessGameRes(gameBody.packGameRes);
                    break;
                case fbGameMessageType.SC_SUBS_QUERY_HISTORY:
                    this.ProcessHistory(gameBody.packHistory);
                    break;
                case fbGameMessageType.SC_SUBS_ROOM_BACKLOBBY:
                    this.ProcessLeaveGame(gameBody.packLeave);
                    break;
                case fbGameMessageType.SC_SUBS_QUERY_ROW_HISTORY:
                    this.ProcessRowHistory(gameBody.packRowHistory);
                    break;
                case fbGameMessageType.SC_SUBS_QUERY_HISTORY_Detail:
                    this.ProcessHistoryDetail(gameBody.packHistoryDetail);
                    break;
                case fbGameMessageType.SC_SUBS_BET_ERROR:
                    this.ProcessBetError(gameBody.packBetError);
                    break;
            }
        }

        /// <summary>
        /// A reconnect whose snapshot has a nonzero sequence equal to LogicSeq keeps the current
        /// table. Anything else rebuilds it through UpdateRoom. Example: LogicSeq 42 with a
        /// snapshot at 42 is kept; after a stale message LogicSeq is -1, so any snapshot rebuilds.
        /// </summary>
        private void HandleRoomRevertEvent(int num, object body)
        {
            ClientProto.SC_CMD_ROOM_ENTER_body roomEnterPack = LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterPack();
            if (roomEnterPack == null) {
                return;
            }

            if (roomEnterPack.isReconnect)
            {
                ClientProto.FixRoomInfo roomInfo = roomEnterPack.roomInfo;
                RouletteProto.PveRoomRouletteInfo rouletteInfo = JsonUtility.FromJson<RouletteProto.PveRoomRouletteInfo>(roomInfo.fixRoomPrivate);
                if (rouletteInfo.gameStatus.logicSeq != 0 && (rouletteInfo.gameStatus.logicSeq == this.LogicSeq))
                {
                    return;
                }
            }

            this.UpdateRoom();         //进行后期初始化
        }

        /// <summary>
        /// allMs and remainMs are times in milliseconds, shown in whole seconds. isTween turns the
        /// table and button transitions on or off.
        /// </summary>
        private void SetGameStatus(enGameState state, int allMs = 0, int remainMs = 0, bool isTween = true)
        {
            // Every state change closes the floating limit box first.
            this.CloseFLoatBoxWillChipsPressUp();
            switch (state)
            {
                // Waiting and betting show the flat table with a countdown, and only betting shows
                // the bet buttons and opens the cells. waitDealing, dealing and result tilt the
                // table, hide the buttons and lock the cells.
                case enGameState.enGameState_noStart:
                    this.mTableChipsScp.TableTo3D(false, isTween);
                    this.mTableButtonsScp.ShowButtons(false);
                    this.mTextInfoScp.CountForWaite(allMs / 1000, remainMs / 1000);
                    this.SetTableBetStatus(false);
                    this.mResultScp.Hide();
                    this.mTableChipsScp.ShowTableMask();
                break;
                case enGameState.enGameState_bet:
                    this.mTableChipsScp.TableTo3D(false, isTween);
                    this.mTableButtonsScp.ShowButtons(isTween);
                    this.mTextInfoScp.CountForStart(allMs / 1000, remainMs / 1000);
                    this.SetTableBetStatus(true);
                    this.mResultScp.Hide();
                    this.mTableChipsScp.ShowTableMask();
                break;
                case enGameState.enGameState_waitDealing:
                    this.mTableChipsScp.TableTo3D(true, isTween);
                    this.mTableButtonsScp.HideButtons(isTween);
                    this.mTextInfoScp.StopCount();
                    this.SetTableBetStatus(false);
                    this.mResultScp.Hide();
                    this.mTableChipsScp.HideTableMask();
                    break;
                case enGameState.enGameState_dealing:
                    // Dealing always switches without animation, whatever isTween is.
                    this.mTableChipsScp.TableTo3D(true, false);
                    this.mTableButtonsScp.HideButtons(false);
                    this.mTextInfoScp.StartDealing();
                    this.SetTableBetStatus(false);
                    this.mResultScp.Hide();
                    this.mTableChipsScp.HideTableMask();
                    this.ShowTips(this.mArtFontStartdealingSpt);
                    LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.ROULETTE_STARTDEALING);
                break;
                case enGameState.enGameState_result:
                    // The result case leaves the result panel as ProcessGameRes set it; every
                    // other state hides it.
                    this.mTableChipsScp.TableTo3D(true, isTween);
                    this.mTableButtonsScp.HideButtons(isTween);
                    this.mTextInfoScp.HideForResult();
                    this.SetTableBetStatus(false);
                    this.mTableChipsScp.HideTableMask();
                    break;
                default:
                    Debug.LogError("Error game status.");
                    break;
            }
        }

        /// <summary>
        /// While betting, the buttons reflect the own stakes: mid when anything is unconfirmed, end
        /// when only confirmed stakes exist, start when there are none. Outside betting, the end
        /// buttons always show.
        /// </summary>
        private void SetTableBetStatus(bool canBet)
        {
            if (canBet)
            {
                if (this.CurUnConfirmChips != 0)
                {
                    this.mTableButtonsScp.SetMidBetButtonShow();
                }
                else
                {
                    if (CurConfirmBetChips != 0)
                    {
                        this.mTableButtonsScp.SetEndBetButtonShow();
                    }
                    else
                    {
                        this.mTableButtonsScp.SetStartBetButtonShow();
                    }
                }
                this.mTableChipsScp.StartBet();
            }
            else
            {
                this.mTableButtonsScp.SetEndBetButtonShow();
                this.mTableChipsScp.StopBet();
            }
        }

        private void HideResult()
        {
            this.mResultScp.Hide();
        }
        #endregion

        #region Show ---hide---Tip
        /// <summary>
        /// 显示越界下住
        /// </summary>
        private void ShowTipsOutOfRange(int num)
        {
            // Number keys take the straight-single type from the default mapping, so their tip
            // quotes the index-0 limits.
            enOneOdds type;
            TransformTypeFromIndexType(out type, num);
            string maxAndMinConfirm = LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_CONFIRM_ERROR);
            maxAndMinConfirm = string.Format(maxAndMinConfirm, UIGame7Config.GetKg(CurAllMinBlind[(int)type]), UIGame7Config.GetKg(CurAllMaxBlind[(int)type]));
            ShowTips(maxAndMinConfirm);
        }
        #endregion

        /// <summary>
        /// Adds the stake to the all-players total at the mapped key and redraws only that slot of
        /// the cell.
        /// </summary>
        private void SaveTotalConfmFromOneBet(oneBet item)
        {
            int bid = TransformBetTypeIndex((enOneOdds)item.betType, item.betStart);
            if (this.mTotalCofmNumberDIc.ContainsKey(bid))
            {
                mTotalCofmNumberDIc[bid] += item.betCount;
            }
            else
            {
                mTotalCofmNumberDIc.Add(bid, item.betCount);
            }
            this.mTableChipsScp.SetOneBet(bid, mTotalCofmNumberDIc[bid], -1, -1);
        }
        //朝mUnconfirmNumberDic添加数字，需要同时添加合计数字
        /// <summary>
        /// SaveBetDicFormOneBet
        /// </summary>
        private void SaveBetDicFormOneBet(bool isNow, oneBet item)
        {
            // isNow picks the own unconfirmed dictionary, otherwise the own confirmed one.
            Dictionary<int, long> tempDic = isNow ? mUnConfirmNumberDic : mConfirmBeNumberDic;

            int betNumIndex = TransformBetTypeIndex((enOneOdds)item.betType, item.betStart);

            // A bet that maps to no key is not stored or drawn, but the range check still runs.
            if (betNumIndex != -1)
            {
                if (tempDic.ContainsKey(betNumIndex))
                {
                    tempDic[betNumIndex] += item.betCount;
                }
                else
                {
                    tempDic.Add(betNumIndex, item.betCount);
                }
            }

            // Confirmed stakes also go into the all-players totals, so the cell's total slot
            // includes them.
            if (!isNow)
            {
                SaveTotalConfmFromOneBet(item);
            }

            //only to unconfirm , show range tips
            bool overFollow = true;
            // The limit test covers the whole own stake on the cell, confirmed and unconfirmed,
            // against the limits of the bet's type. Example: min 100, max 5000, 3000 unconfirmed
            // and 2500 confirmed make 5500, so the error index stays on that type and the cell is
            // drawn as over.
            CurErrorOddsIndex = item.betType;
            long curBetCountInThisBlind = 0;
            if (mUnConfirmNumberDic.ContainsKey(betNumIndex))
            {
                curBetCountInThisBlind += mUnConfirmNumberDic[betNumIndex];
            }
            if (mConfirmBeNumberDic.ContainsKey(betNumIndex))
            {
                curBetCountInThisBlind += mConfirmBeNumberDic[betNumIndex];
            }
            if (CurAllMinBlind[item.betType] <= curBetCountInThisBlind && curBetCountInThisBlind <= CurAllMaxBlind[item.betType])
            {
                overFollow = false;
                CurErrorOddsIndex = -1;
            }

            if (betNumIndex == -1)
            {
                return;
            }
            if (isNow)
            {
                // Only the unconfirmed drawing passes the over-limit flag to the cell.
                this.mTableChipsScp.SetOneBet(betNumIndex, -1, mUnConfirmNumberDic[betNumIndex], -1, overFollow);
            }
            else
            {
                this.mTableChipsScp.SetOneBet(betNumIndex, mTotalCofmNumberDIc[betNumIndex], -1, mConfirmBeNumberDic[betNumIndex]);
            }


        }

        /// <summary>
        /// An unknown room type gives an empty name.
        /// </summary>
        private string TransformRoomType(enRoomType roomType)
        {
            string result = string.Empty;
            switch (roomType)
            {
                case enRoomType.enRoomType_24ball:
                    result = LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_LOBBY_TABLE_TITLE_24);
                    break;
                case enRoomType.enRoomType_36ball:
                    result = LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_LOBBY_TABLE_TITLE_36);
                    break;
                case enRoomType.enRoomType_50ball:
                    result = LMMonoSingleton<LocManager>.GetInstance().GetText(TextKey.KEY_GAME7_LOBBY_TABLE_TITLE_50);
                    break;
                default:
                    break;
            }

            return result;
        }
    }
}
