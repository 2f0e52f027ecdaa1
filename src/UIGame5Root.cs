using ClientProto;
using DG.Tweening;
using DominoProto;
using Game5;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The domino table's root: the live table, which of its chairs hold a player and whether a
/// sit-down request is waiting for its answer. It lays the seats out for the room entered and
/// hands each game message of the server to the seats.
///
/// The room: the room-enter reply's roomInfo.fixRoomPrivate is FixRoomTexasInfo
/// {"minGold":1000,"maxGold":100000,"maxPlayer":5}: the take-in range (minGold is also the
/// sit-down money) and the table size, 5 seats when maxPlayer is 5, else 7.
///
/// Game messages: {"cmd":6,"gameid":"5","subcmd":N,"body":{"privatedata":"JSON"}}, by subcmd:
///  1 SC_SITDOWN     {"chair":2,"member":{"id":"9","name":"Bob"}}  a player takes a chair; for the
///                   local player the table turns so that the chair is at the bottom seat
///  2 SC_STANDUP     {"chair":2,"jetton":500}  the player leaves the chair with the chips carried
///  3 SC_GAME_START  {"banker":0,"chairs":[0,2]}  a hand starts for these chairs
///  4 SC_DEAL        {"chair":0,"cards":[7,3,12],"cardType":0}  a chair's cards and their type
///  5 SC_TURN        {"chair":2,"leftTime":15,"betType":2,"minChip":100}  the chair to act
///  6 SC_BET         {"chair":2,"betType":3,"chip":200}  a chair's move
///  7 SC_FOLD        {"chair":2}  a chair folds
///  8 (round end)    {}  the round's bets go to the pot
///  9 SC_SEAT_MOVE   {"from":2,"to":4}  a player moves to another chair
/// 10 SC_RESULT      {"players":[{"chair":0,"cards":[3,7,12],"cardType":1}],"pots":[{"chair":0,"win":600}]}
///                   the hands shown and what each winner takes
/// 11 SC_CHAT        {"chair":2,"text":"hi","isSystem":false,"shortId":0}  words (or phrase shortId)
/// 12 SC_HISTORY     {"members":[{"bIsSet":true,"name":"Bob","cards":[1,2,3]},...]}  the last
///                   hand's record, one entry per chair
/// </summary>
public class UIGame5Root : MonoBehaviour
{
    public const int SUB_SITDOWN = 1;
    public const int SUB_STANDUP = 2;
    public const int SUB_GAME_START = 3;
    public const int SUB_DEAL = 4;
    public const int SUB_TURN = 5;
    public const int SUB_BET = 6;
    public const int SUB_FOLD = 7;
    public const int SUB_ROUND_END = 8;
    public const int SUB_SEAT_MOVE = 9;
    public const int SUB_RESULT = 10;
    public const int SUB_CHAT = 11;
    public const int SUB_HISTORY = 12;

    private static UIGame5Root mInstance;

    /// <summary>
    /// The seats "PlayerInfo_0 (N)" by place, 0 the bottom one; the 5-seat table uses the first 5.
    /// </summary>
    [SerializeField] UIGame5Player[] mPlayers;
    /// <summary>
    /// The seat places on the 5- and the 7-seat table, clockwise from the bottom.
    /// </summary>
    [SerializeField] Transform[] mPlayerFive;
    [SerializeField] Transform[] mPlayerSeven;
    [SerializeField] Text mPotText;

    /// <summary>
    /// The place of the seat whose sit-down button was pressed last.
    /// </summary>
    public int mCurSitNum;

    /// <summary>
    /// The player in each chair, filled from the table's server messages.
    /// </summary>
    private RoomMember[] mMembers = new RoomMember[0];
    private DominoProto.FixRoomTexasInfo mRoomInfo;
    private string mRoomId;
    /// <summary>
    /// The local player's chair, -1 while watching; it is shown at the bottom seat.
    /// </summary>
    private int mMyChair = -1;
    private long mPot;

    private bool mSitDownRequested = false;

    public static UIGame5Root GetInstance()
    {
        return mInstance;
    }

    void Awake()
    {
        mInstance = this;
        SetUpRoom(LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterPack());
        GlobalEventNotify.GetInstance().AddEvent(LobbyManager.EVENT_GAME_MESSAGE, OnGameMessage);
        GlobalEventNotify.GetInstance().AddEvent(LobbyManager.EVENT_ROOM_REVERT, OnRoomRevert);
    }

    void OnDestroy()
    {
        if (mInstance == this)
        {
            mInstance = null;
        }
        GlobalEventNotify.GetInstance().RemoveEvent(LobbyManager.EVENT_GAME_MESSAGE, OnGameMessage);
        GlobalEventNotify.GetInstance().RemoveEvent(LobbyManager.EVENT_ROOM_REVERT, OnRoomRevert);
    }

    /// <summary>
    /// True when the chair already holds a player.
    /// </summary>
    public bool IsSelfHavePlayer(int chair)
    {
        return chair >= 0 && chair < mMembers.Length && mMembers[chair] != null;
    }

    public void SetSitDownRequested(bool requested)
    {
        mSitDownRequested = requested;
    }

    public int GetPlayerRoomCount()
    {
        return mRoomInfo != null && mRoomInfo.maxPlayer == 5 ? 5 : 7;
    }

    public Transform GetPlayerFive(int index)
    {
        return mPlayerFive[index];
    }

    public Transform GetPlayerSeven(int index)
    {
        return mPlayerSeven[index];
    }

    public long GetSitdownMoney()
    {
        return mRoomInfo.minGold;
    }

    /// <summary>
    /// The same room entered again starts over from its reply.
    /// </summary>
    void OnRoomRevert(int eventId, object param)
    {
        SetUpRoom((SC_CMD_ROOM_ENTER_body)param);
    }

    /// <summary>
    /// Every chair empty, the local player watching. Without a room-enter reply the table waits
    /// for one and takes no game message.
    /// </summary>
    void SetUpRoom(SC_CMD_ROOM_ENTER_body body)
    {
        if (body == null)
        {
            return;
        }
        mRoomId = body.roomid;
        mRoomInfo = JsonUtility.FromJson<DominoProto.FixRoomTexasInfo>(body.roomInfo.fixRoomPrivate);
        mMembers = new RoomMember[GetPlayerRoomCount()];
        mMyChair = -1;
        mSitDownRequested = false;
        ShowPot(0);
        ShowSeats(EnPlayerMode.enPlayerMode_Watch);
    }

    /// <summary>
    /// The seats in the mode, each at its own place and showing its chair.
    /// </summary>
    void ShowSeats(EnPlayerMode mode)
    {
        int count = GetPlayerRoomCount();
        // Stops every seat's move still running.
        mPlayers[0].ClearGoldItems();
        for (int i = 0; i < mPlayers.Length; i++)
        {
            mPlayers[i].SetPlayerMode(mode, i < count);
            if (i < count)
            {
                mPlayers[i].SetPlayerPosition(-1, count);
            }
        }
        RefreshSeats();
    }

    /// <summary>
    /// Each seat shows its chair's player, or the empty chair.
    /// </summary>
    void RefreshSeats()
    {
        for (int i = 0; i < GetPlayerRoomCount(); i++)
        {
            int chair = (i + Mathf.Max(mMyChair, 0)) % mMembers.Length;
            mPlayers[i].SetUp(mMembers[chair], chair, mRoomId);
        }
    }

    /// <summary>
    /// The seat showing the chair: the local player's chair is at place 0.
    /// </summary>
    UIGame5Player GetSeat(int chair)
    {
        return mPlayers[(chair - Mathf.Max(mMyChair, 0) + mMembers.Length) % mMembers.Length];
    }

    void ShowPot(long pot)
    {
        mPot = pot;
        mPotText.text = pot > 0 ? WriteAllCoinData.coinFomat(pot) : string.Empty;
    }

    void OnGameMessage(int eventId, object param)
    {
        SC_CMD_GAME_MESSAGE msg = param as SC_CMD_GAME_MESSAGE;
        if (msg == null || msg.gameid != "5" || msg.body == null || mRoomInfo == null)
        {
            return;
        }
        string data = msg.body.privatedata;
        switch (msg.subcmd)
        {
            case SUB_SITDOWN:
                OnSitDown(JsonUtility.FromJson<SC_SITDOWN>(data));
                break;
            case SUB_STANDUP:
                OnStandUp(JsonUtility.FromJson<SC_STANDUP>(data));
                break;
            case SUB_GAME_START:
                OnGameStart(JsonUtility.FromJson<SC_GAME_START>(data));
                break;
            case SUB_DEAL:
                OnDeal(JsonUtility.FromJson<SC_DEAL>(data));
                break;
            case SUB_TURN:
                OnTurn(JsonUtility.FromJson<SC_TURN>(data));
                break;
            case SUB_BET:
                OnBet(JsonUtility.FromJson<SC_BET>(data));
                break;
            case SUB_FOLD:
                OnFold(JsonUtility.FromJson<SC_FOLD>(data));
                break;
            case SUB_ROUND_END:
                OnRoundEnd();
                break;
            case SUB_SEAT_MOVE:
                OnSeatMove(JsonUtility.FromJson<SC_SEAT_MOVE>(data));
                break;
            case SUB_RESULT:
                OnResult(JsonUtility.FromJson<SC_RESULT>(data));
                break;
            case SUB_CHAT:
                OnChat(JsonUtility.FromJson<SC_CHAT>(data));
                break;
            case SUB_HISTORY:
                OnHistory(JsonUtility.FromJson<SC_HISTORY>(data));
                break;
            default:
                Debug.LogError("Unknown game 5 message " + msg.subcmd);
                break;
        }
    }

    /// <summary>
    /// The local player sitting down turns the table: each seat starts at the place its chair
    /// had, the pressed seat's, and moves clockwise home.
    /// </summary>
    void OnSitDown(SC_SITDOWN info)
    {
        mMembers[info.chair] = info.member;
        if (info.member.id != LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id)
        {
            GetSeat(info.chair).SetUp(info.member, info.chair, mRoomId);
            return;
        }
        mMyChair = info.chair;
        ShowSeats(EnPlayerMode.enPlayerMode_Game);
        if (mSitDownRequested)
        {
            int count = GetPlayerRoomCount();
            for (int i = 0; i < count; i++)
            {
                mPlayers[i].SetPlayerPosition((i + mCurSitNum) % count);
                mPlayers[i].SetPlayerMovePosition();
            }
        }
        mSitDownRequested = false;
    }

    void OnStandUp(SC_STANDUP info)
    {
        GetSeat(info.chair).GameOver(info.jetton);
        mMembers[info.chair] = null;
        if (info.chair == mMyChair)
        {
            mMyChair = -1;
            ShowSeats(EnPlayerMode.enPlayerMode_Watch);
        }
    }

    /// <summary>
    /// Every seat back to its player; the chairs in the hand are dealt to, the banker marked.
    /// </summary>
    void OnGameStart(SC_GAME_START info)
    {
        RefreshSeats();
        ShowPot(0);
        for (int i = 0; i < GetPlayerRoomCount(); i++)
        {
            UIGame5Player seat = mPlayers[i];
            seat.ResetNodes();
            seat.SetPlayerIsFold(false);
            seat.TurnStart();
            seat.ClearTurnChip();
            seat.SetPlayerPlayingState(System.Array.IndexOf(info.chairs, seat.GetInfoChair()) >= 0);
            if (seat.GetIsPlayerPlaying())
            {
                seat.StartSendCard();
            }
        }
        GetSeat(info.banker).ShowBankerHeadMove();
        // The banker plays the hand: its cards are shown when dealt.
        GetSeat(info.banker).SetPlayerIsFold(false);
        GetSeat(info.banker).ShowBankerHead();
    }

    void OnDeal(SC_DEAL info)
    {
        UIGame5Player seat = GetSeat(info.chair);
        seat.StopSendCard();
        seat.ShowFixedCards(info.cards, true);
        seat.ShowCardType(0, info.cardType);
    }

    void OnTurn(SC_TURN info)
    {
        for (int i = 0; i < GetPlayerRoomCount(); i++)
        {
            mPlayers[i].HideSelfPending();
        }
        UIGame5Player seat = GetSeat(info.chair);
        seat.ShowSelfPending(info.leftTime);
        seat.SetBetState(info.betType, info.minChip);
    }

    void OnBet(SC_BET info)
    {
        UIGame5Player seat = GetSeat(info.chair);
        seat.HideSelfPending();
        seat.CardDown((EnBetType)info.betType, info.chip);
    }

    void OnFold(SC_FOLD info)
    {
        UIGame5Player seat = GetSeat(info.chair);
        seat.HideSelfPending();
        seat.ShowFold();
        if (info.chair == mMyChair)
        {
            seat.CloseDismissButton();
        }
    }

    /// <summary>
    /// Each seat in the hand adds its round's bets to the pot.
    /// </summary>
    void OnRoundEnd()
    {
        long pot = mPot;
        for (int i = 0; i < GetPlayerRoomCount(); i++)
        {
            UIGame5Player seat = mPlayers[i];
            if (seat.GetIsPlayerExists())
            {
                pot += seat.GetTurnChipMax();
                seat.MoveTurnChipMiddle(UIGame5PlayerChip.StartUpState.Bet);
                seat.ClearTurnChip();
                seat.TurnStart();
            }
        }
        ShowPot(pot);
    }

    /// <summary>
    /// A copy of the player moves to the new chair's seat, then both seats show their chairs.
    /// The local player moving turns the table instead.
    /// </summary>
    void OnSeatMove(SC_SEAT_MOVE info)
    {
        mMembers[info.to] = mMembers[info.from];
        mMembers[info.from] = null;
        if (info.from == mMyChair)
        {
            mMyChair = info.to;
            ShowSeats(EnPlayerMode.enPlayerMode_Game);
            return;
        }
        UIGame5Player from = GetSeat(info.from);
        UIGame5Player to = GetSeat(info.to);
        TweenCallback done = () =>
        {
            from.ChangeSeat(false, null);
            from.SetUp(null, info.from, mRoomId);
            to.SetUp(mMembers[info.to], info.to, mRoomId);
        };
        Tween move = from.ChangeSeat(true, to.transform);
        if (move != null)
        {
            move.OnComplete(done);
        }
        else
        {
            done();
        }
    }

    void OnResult(SC_RESULT info)
    {
        for (int i = 0; i < GetPlayerRoomCount(); i++)
        {
            mPlayers[i].HideSelfPending();
        }
        foreach (CmpPlayer player in info.players)
        {
            UIGame5Player seat = GetSeat(player.chair);
            seat.ShowCmppreCard(player, player.cards);
            seat.CmppreSortCardType();
            seat.OpenTwiceCamera(true);
        }
        foreach (PotCmpRes pot in info.pots)
        {
            UIGame5Player seat = GetSeat(pot.chair);
            seat.ShowChipMoveMiddle4Two(pot);
            seat.ShowWin();
        }
        ShowPot(0);
    }

    void OnChat(SC_CHAT info)
    {
        UIGame5Player seat = GetSeat(info.chair);
        if (info.shortId > 0)
        {
            seat.ShowShortWords(info.shortId);
        }
        else
        {
            seat.ShowSay(info.isSystem, info.text, null);
        }
    }

    /// <summary>
    /// The last hand's record on the seats, until the next hand starts.
    /// </summary>
    void OnHistory(SC_HISTORY info)
    {
        RefreshSeats();
        for (int i = 0; i < GetPlayerRoomCount(); i++)
        {
            int chair = mPlayers[i].GetInfoChair();
            mPlayers[i].SetUp(info.members[chair], chair == mMyChair, mMyChair >= 0);
        }
    }
}
