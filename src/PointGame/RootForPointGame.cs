using ClientProto;
using DominoProto;
using UnityEngine;

namespace PointGame
{
    /// <summary>
    /// The point game's table: the domino game ("5") as skin 11 shows it. It lays the seats out for
    /// the room entered, keeps which chair holds which player, and hands each game message of the
    /// server to the seats, the jackpot panel and the peek card.
    ///
    /// The room: the room-enter reply's roomInfo.fixRoomPrivate is FixRoomTexasInfo
    /// {"minGold":1000,"maxGold":100000,"maxPlayer":5}: the take-in range (minGold is also the
    /// sit-down money) and the table size, 5 seats when maxPlayer is 5, else 7.
    ///
    /// Game messages: {"cmd":6,"gameid":"5","subcmd":N,"body":{"privatedata":"JSON"}}, by subcmd:
    ///  1 SC_SITDOWN     {"chair":2,"member":{"id":"9","name":"Bob"}}  a player takes a chair; for
    ///                   the local player the table turns so that the chair is at the bottom seat
    ///  2 SC_STANDUP     {"chair":2}  the player leaves the chair
    ///  3 SC_GAME_START  {"chairs":[0,2]}  a hand starts for these chairs
    ///  4 SC_DEAL        {"chair":0,"cards":[7,3,12]}  a chair's cards; the local player's last card
    ///                   is the peek card, the other chairs' cards (sent as 0) show their backs
    ///  5 SC_TURN        {"chair":2,"leftTime":15}  the chair to act and its seconds
    ///  6 SC_SUBS_BUY_JACKPOT  {"result":true,"jackpotVal":500}  the answer to a jackpot ticket
    ///                   the player asked for with the same subcmd and {"jackpotVal":500}
    ///  7 SC_BET         {"chair":2,"betType":2,"chip":200}  a chair's move (EnBetType) and chips
    ///  8 SC_FOLD        {"chair":2}  a chair gives up
    ///  9 SC_RESULT      {"players":[{"chair":0,"cards":[7,3,12],"cardType":1}],
    ///                   "pots":[{"chair":0,"win":600}]}  the hands shown and what each winner takes
    /// 10 SC_SUBS_JACKPOT_INFO {"tiers":[500,1000,2000],"jackpotVal":0}  the room's ticket tiers
    ///                   and the ticket the player holds
    /// 11 SC_CHAT        {"chair":2,"text":"hi"}  a player's words
    /// </summary>
    public class RootForPointGame : MonoBehaviour
    {
        public const int SUB_SITDOWN = 1;
        public const int SUB_STANDUP = 2;
        public const int SUB_GAME_START = 3;
        public const int SUB_DEAL = 4;
        public const int SUB_TURN = 5;
        public const int SUB_BUY_JACKPOT = 6;
        public const int SUB_BET = 7;
        public const int SUB_FOLD = 8;
        public const int SUB_RESULT = 9;
        public const int SUB_JACKPOT_INFO = 10;
        public const int SUB_CHAT = 11;

        private static RootForPointGame mInstance;

        /// <summary>
        /// The seats "PlayerInfo_0 (N)" by place, 0 the bottom one; the 5-seat table uses the first 5.
        /// </summary>
        [SerializeField] UIPointPlayer[] mPlayers;
        /// <summary>
        /// The seat places on the 5- and the 7-seat table, clockwise from the bottom.
        /// </summary>
        [SerializeField] Transform[] mPlayerFive;
        [SerializeField] Transform[] mPlayerSeven;
        [SerializeField] UIGamePointBuyJackpot mBuyJackpot;
        [SerializeField] UIPointDragCard mDragCard;

        /// <summary>
        /// The place of the seat whose sit-down button was pressed last.
        /// </summary>
        public int mCurSitNum;
        public string mGameID;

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

        public static RootForPointGame GetInstance()
        {
            return mInstance;
        }

        void Awake()
        {
            mInstance = this;
            mDragCard.onClick = OnPeekCardClick;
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

        public int getPlayerRoomCount()
        {
            return mRoomInfo != null && mRoomInfo.maxPlayer == 5 ? 5 : 7;
        }

        public Transform GetPlayerFivePosition(int chair)
        {
            return mPlayerFive[chair];
        }

        public Transform GetPlayerSevenPosition(int chair)
        {
            return mPlayerSeven[chair];
        }

        /// <summary>
        /// The sit-down money of the room.
        /// </summary>
        public long GetInitCoinNeedForJoin()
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
        /// Every chair empty, the local player watching, no ticket ticked and no peek card. Without
        /// a room-enter reply the table waits for one and takes no game message.
        /// </summary>
        void SetUpRoom(SC_CMD_ROOM_ENTER_body body)
        {
            if (body == null)
            {
                return;
            }
            mGameID = body.gameid;
            mRoomId = body.roomid;
            mRoomInfo = JsonUtility.FromJson<DominoProto.FixRoomTexasInfo>(body.roomInfo.fixRoomPrivate);
            mMembers = new RoomMember[getPlayerRoomCount()];
            mMyChair = -1;
            mBuyJackpot.Init();
            mDragCard.DestroyCard();
            ShowSeats(PlayerMode.enPlayerMode_Watch);
        }

        /// <summary>
        /// The seats in the mode, each at its own place and showing its chair.
        /// </summary>
        void ShowSeats(PlayerMode mode)
        {
            int count = getPlayerRoomCount();
            for (int i = 0; i < mPlayers.Length; i++)
            {
                mPlayers[i].UpdateMode(mode, i < count);
                if (i < count)
                {
                    mPlayers[i].CreatePlayer(-1, count);
                    int chair = (i + Mathf.Max(mMyChair, 0)) % count;
                    mPlayers[i].CreatePlayerFormData(mMembers[chair], chair, mRoomId);
                }
            }
        }

        /// <summary>
        /// The seat showing the chair: the local player's chair is at place 0.
        /// </summary>
        UIPointPlayer GetSeat(int chair)
        {
            return mPlayers[(chair - Mathf.Max(mMyChair, 0) + mMembers.Length) % mMembers.Length];
        }

        void OnGameMessage(int eventId, object param)
        {
            SC_CMD_GAME_MESSAGE msg = param as SC_CMD_GAME_MESSAGE;
            if (msg == null || msg.gameid != mGameID || msg.body == null || mRoomInfo == null)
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
                case SUB_BUY_JACKPOT:
                    mBuyJackpot.OnSCBuyJackpot(msg);
                    break;
                case SUB_BET:
                    OnBet(JsonUtility.FromJson<SC_BET>(data));
                    break;
                case SUB_FOLD:
                    OnFold(JsonUtility.FromJson<SC_FOLD>(data));
                    break;
                case SUB_RESULT:
                    OnResult(JsonUtility.FromJson<SC_RESULT>(data));
                    break;
                case SUB_JACKPOT_INFO:
                    OnJackpotInfo(JsonUtility.FromJson<SC_SUBS_JACKPOT_INFO>(data));
                    break;
                case SUB_CHAT:
                    OnChat(JsonUtility.FromJson<SC_CHAT>(data));
                    break;
                default:
                    Debug.LogError("Unknown point game message " + msg.subcmd);
                    break;
            }
        }

        void OnSitDown(SC_SITDOWN info)
        {
            mMembers[info.chair] = info.member;
            if (info.member.id != LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id)
            {
                GetSeat(info.chair).CreatePlayerFormData(info.member, info.chair, mRoomId);
                return;
            }
            mMyChair = info.chair;
            ShowSeats(PlayerMode.enPlayerMode_Game);
        }

        void OnStandUp(SC_STANDUP info)
        {
            mMembers[info.chair] = null;
            if (info.chair != mMyChair)
            {
                GetSeat(info.chair).CreatePlayerFormData(null, info.chair, mRoomId);
                return;
            }
            mMyChair = -1;
            mDragCard.DestroyCard();
            ShowSeats(PlayerMode.enPlayerMode_Watch);
        }

        /// <summary>
        /// Every seat's last hand cleared; the chairs in the hand play it.
        /// </summary>
        void OnGameStart(SC_GAME_START info)
        {
            mDragCard.DestroyCard();
            for (int i = 0; i < mMembers.Length; i++)
            {
                UIPointPlayer seat = mPlayers[i];
                seat.ResetMemberData();
                seat.ClearTurnBettingChip();
                seat.ResetBetState();
                seat.SetPlayerIsPlaying(System.Array.IndexOf(info.chairs, seat.PlayerChairID) >= 0);
            }
        }

        /// <summary>
        /// The local player sees the own cards but the last, which the peek card holds.
        /// </summary>
        void OnDeal(SC_DEAL info)
        {
            UIPointPlayer seat = GetSeat(info.chair);
            UIPointSendCardAnimation cards = seat.GetSendCardAnimation();
            if (cards == null)
            {
                return;
            }
            cards.SendCards(info.cards, seat.IsThisPlayerMine ? info.cards.Length - 1 : 0);
            if (seat.IsThisPlayerMine)
            {
                mDragCard.GenerateCard();
            }
        }

        void OnTurn(SC_TURN info)
        {
            for (int i = 0; i < mMembers.Length; i++)
            {
                mPlayers[i].InitPlayerBetTimer(info.leftTime, 0);
            }
            GetSeat(info.chair).InitPlayerBetTimer(info.leftTime, info.leftTime);
        }

        void OnBet(SC_BET info)
        {
            UIPointPlayer seat = GetSeat(info.chair);
            seat.InitPlayerBetTimer(0, 0);
            seat.BettingFromServer((EnBetType)info.betType, info.chip);
        }

        void OnFold(SC_FOLD info)
        {
            UIPointPlayer seat = GetSeat(info.chair);
            seat.InitPlayerBetTimer(0, 0);
            seat.SetPlayerGiveUp();
            if (info.chair == mMyChair)
            {
                mDragCard.DestroyCard();
            }
        }

        /// <summary>
        /// The bets go to the pot, the hands are shown and the winners take their share.
        /// </summary>
        void OnResult(SC_RESULT info)
        {
            mDragCard.DestroyCard();
            for (int i = 0; i < mMembers.Length; i++)
            {
                mPlayers[i].InitPlayerBetTimer(0, 0);
                mPlayers[i].TurnoverChip();
            }
            foreach (CmpPlayer player in info.players)
            {
                GetSeat(player.chair).ForceCmpPlayer(player, player.cards);
            }
            foreach (PotCmpRes pot in info.pots)
            {
                UIPointPlayer seat = GetSeat(pot.chair);
                seat.PotCmpRes(pot);
                seat.ShowTurnWin();
            }
        }

        void OnJackpotInfo(SC_SUBS_JACKPOT_INFO info)
        {
            mBuyJackpot.FlushBuyJackpot(info.tiers[0], info.tiers[1], info.tiers[2]);
            mBuyJackpot.SetBuyJackpotChecked(info.jackpotVal);
        }

        void OnChat(SC_CHAT info)
        {
            GetSeat(info.chair).SetTalk(true, info.text, null);
        }

        /// <summary>
        /// The peek card opened (or tapped twice) shows the own cards all face up.
        /// </summary>
        void OnPeekCardClick()
        {
            mDragCard.DestroyCard();
            mPlayers[0]._proForceShowCard();
        }
    }
}
