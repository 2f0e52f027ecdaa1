using System.Collections;
using System.Collections.Generic;
using ClientProto;
using GAPLEProto;
using UnityEngine;

namespace Valravik
{
    /// <summary>
    /// The Gaple table's root: the four chairs and who sits in them, the local player's chair (shown
    /// at seat 0, the bottom one) and the tiles on the table. It hands each game message of the
    /// server to the seats, the table, the pip tracker and the move history, and the local player's
    /// drags of a tile to the table and the server.
    ///
    /// The room: the room-enter reply's roomInfo.fixRoomPrivate is FixRoomGapleInfo
    /// {"roomType":2,"blind":100,"minGold":1000,"maxGold":100000}: the room type and blind the
    /// header shows, and the take-in range of a sit-down.
    ///
    /// A tile is a code whose tens and units are its two pips (35 is 3|5, 6 is 0|6); a tile on the
    /// table is {"card":35,"connectType":1,"chairId":2}, connectType 0 (en66) for a double, 1 (en61)
    /// when the pip that joins the chain is its tens on the left end or its units on the right end,
    /// 2 (en16) the other way round.
    ///
    /// Game messages: {"cmd":6,"gameid":"42","subcmd":N,"body":{"privatedata":"JSON"}}, by subcmd:
    ///  1 SC_TABLE_INFO  {"gameNum":5,"chairs":[ChairStatus x4],"members":[{"id":"9","name":"Bob",
    ///                   "icon":"3","chair":1,"bReady":true,"jetton":5000}],"midCard":null,
    ///                   "leftCards":[],"rightCards":[]}  the table as it stands, on entering
    ///  2 SC_SITDOWN     {"member":{"id":"9","name":"Bob","icon":"3","chair":1,"bReady":true,
    ///                   "jetton":5000}}  a player takes a chair; the local player's chair turns
    ///                   the table so that it is at the bottom
    ///  3 SC_STANDUP     {"chair":1}  the player leaves the chair
    ///  4 SC_READY       {"leftTime":5000}  the countdown to the deal, in ms
    ///  5 SC_GAME_START  {"gameNum":6,"dealer":0,"chairs":[{"charId":0,"playerid":"7",
    ///                   "playerNickName":"Ann","bIsSet":true,"isPlaying":true,"totalJetton":2000,
    ///                   "cardCount":7,"holeCards":[1,23,35,44,56,12,66]},...]}  the round starts
    ///                   and 7 tiles each are dealt; only the local player's hand is known
    ///  6 SC_TURN        {"chair":0,"leftTime":15000,"totalTime":15000,"isFirst":false,"left":3,
    ///                   "right":5}  the chair to play, its time in ms and the pips of the open
    ///                   ends (isFirst: the table is empty and any tile goes in the middle)
    ///  7 SC_PUT_CARD    {"chair":1,"card":35,"isLeft":false,"midCard":{...},"leftCards":[...],
    ///                   "rightCards":[...]}  a tile played and the table after it
    ///  8 SC_PASS        {"chair":2,"notHaveDice":[3,5]}  a chair passes; the pips it lacks
    ///  9 SC_RESULT      {"winner":0,"fee":100,"allBet":400,"players":[{"CharId":0,"playerid":"7",
    ///                   "nickName":"Ann","finalJetton":2300,"allPacketJetton":2300,
    ///                   "holeCards":[]},...]}  the round's end: chips and the tiles left
    /// 10 SC_CHAT        {"chair":1,"text":"hi"}  words (an emoji by its number)
    /// 11 SC_ROBOT       {"chair":0,"isRobot":true}  a chair's auto-play on or off
    ///
    /// The local player's messages, the same way: 7 {"card":35,"connectType":2,"isLeft":false}
    /// plays a tile at an end (the middle on the first turn); 11 {"chair":0,"isRobot":false} ends
    /// auto-play.
    /// </summary>
    internal class UIGame42Root : MonoBehaviour
    {
        internal const string GAME_ID = "42";
        internal const int SUB_TABLE_INFO = 1;
        internal const int SUB_SITDOWN = 2;
        internal const int SUB_STANDUP = 3;
        internal const int SUB_READY = 4;
        internal const int SUB_GAME_START = 5;
        internal const int SUB_TURN = 6;
        internal const int SUB_PUT_CARD = 7;
        internal const int SUB_PASS = 8;
        internal const int SUB_RESULT = 9;
        internal const int SUB_CHAT = 10;
        internal const int SUB_ROBOT = 11;

        private const int CHAIR_COUNT = 4;
        private const int HAND_COUNT = 7;

        internal static UIGame42Root Instance { get; private set; }

        /// <summary>
        /// The seats by place, clockwise from the bottom one.
        /// </summary>
        [SerializeField]
        private UIGame42Player[] m_Players;
        [SerializeField]
        private UIGame42CardTable m_CardTable;
        [SerializeField]
        private UIGame42ForUI m_ForUI;

        private FixRoomGapleInfo _roomInfo;
        private string _roomId;
        private ChairStatus[] _chairs = new ChairStatus[0];
        private RoomMember[] _members = new RoomMember[0];
        /// <summary>
        /// The local player's chair, -1 while watching.
        /// </summary>
        private int _myChair = -1;
        /// <summary>
        /// The placings of the tile being dragged that the table previews: middle, left, right.
        /// </summary>
        private cardPutInTable[] _tryPut = new cardPutInTable[3];
        /// <summary>
        /// The room's events that come before the seats have started, in order; null once the
        /// room is set up.
        /// </summary>
        private List<System.Action> _heldEvents = new List<System.Action>();

        private void Awake()
        {
            Instance = this;
            GlobalEventNotify.GetInstance().AddEvent(LobbyManager.EVENT_GAME_MESSAGE, OnGameMessage);
            GlobalEventNotify.GetInstance().AddEvent(LobbyManager.EVENT_ROOM_REVERT, OnRoomRevert);
        }

        /// <summary>
        /// Each seat builds its hand in its own Start, which has run for all of them a frame on:
        /// only then is the room set up and are the events held till then handed on.
        /// </summary>
        private IEnumerator Start()
        {
            yield return null;
            SetUpRoom(LMMonoSingleton<LobbyManager>.GetInstance().GetRoomEnterPack());
            List<System.Action> held = _heldEvents;
            _heldEvents = null;
            held.ForEach(handle => handle());
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
            GlobalEventNotify.GetInstance().RemoveEvent(LobbyManager.EVENT_GAME_MESSAGE, OnGameMessage);
            GlobalEventNotify.GetInstance().RemoveEvent(LobbyManager.EVENT_ROOM_REVERT, OnRoomRevert);
        }

        private void OnRoomRevert(int eventId, object param)
        {
            if (_heldEvents != null)
            {
                _heldEvents.Add(() => OnRoomRevert(eventId, param));
                return;
            }
            SetUpRoom((SC_CMD_ROOM_ENTER_body)param);
        }

        /// <summary>
        /// Every chair empty, the local player watching, the table and the history clear; the room
        /// list is left. Without a room-enter reply the table takes no game message.
        /// </summary>
        private void SetUpRoom(SC_CMD_ROOM_ENTER_body body)
        {
            if (body == null)
            {
                return;
            }
            _roomId = body.roomid;
            _roomInfo = JsonUtility.FromJson<FixRoomGapleInfo>(body.roomInfo.fixRoomPrivate);
            _chairs = new ChairStatus[CHAIR_COUNT];
            _members = new RoomMember[CHAIR_COUNT];
            for (int i = 0; i < CHAIR_COUNT; i++)
            {
                _chairs[i] = GetChair(null, i);
            }
            _myChair = -1;
            RefreshSeats();
            m_ForUI.SetCurRoomId(_roomInfo.roomType, _roomId);
            m_ForUI.SetWinLimit((int)_roomInfo.blind);
            m_CardTable.ResetTable();
            m_CardTable.SetMePlaying(false);
            UIGame42MoveHistory.ResetHistory();
            UIPageManager.PopPage(UIPageManager.Game42RoomPageName);
        }

        /// <summary>
        /// Each seat shows its chair: the local player's chair at place 0.
        /// </summary>
        private void RefreshSeats()
        {
            for (int place = 0; place < m_Players.Length; place++)
            {
                int chair = (place + Mathf.Max(_myChair, 0)) % CHAIR_COUNT;
                m_Players[place].InitChairStatus(_chairs[chair], _members[chair], chair == _myChair);
            }
        }

        private UIGame42Player GetSeat(int chair)
        {
            return m_Players[(chair - Mathf.Max(_myChair, 0) + CHAIR_COUNT) % CHAIR_COUNT];
        }

        /// <summary>
        /// The chair as the server gives it, or an empty one; a seat needs a hand, empty at least.
        /// </summary>
        private static ChairStatus GetChair(ChairStatus[] chairs, int chair)
        {
            ChairStatus status = chairs != null && chair < chairs.Length && chairs[chair] != null ? chairs[chair] : new ChairStatus { charId = chair };
            if (status.holeCards == null)
            {
                status.holeCards = new int[0];
            }
            return status;
        }

        private bool IsMe(string playerId)
        {
            return playerId == LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id;
        }

        private static UIGame42CardTable.TableData GetTableData(cardPutInTable mid, cardPutInTable[] left, cardPutInTable[] right)
        {
            return new UIGame42CardTable.TableData
            {
                isFirstCard = mid == null,
                midCard = mid,
                leftCards = left ?? new cardPutInTable[0],
                rightCards = right ?? new cardPutInTable[0]
            };
        }

        private void OnGameMessage(int eventId, object param)
        {
            if (_heldEvents != null)
            {
                _heldEvents.Add(() => OnGameMessage(eventId, param));
                return;
            }
            SC_CMD_GAME_MESSAGE msg = param as SC_CMD_GAME_MESSAGE;
            if (msg == null || msg.gameid != GAME_ID || msg.body == null || _roomInfo == null)
            {
                return;
            }
            string data = msg.body.privatedata;
            switch (msg.subcmd)
            {
                case SUB_TABLE_INFO:
                    OnTableInfo(JsonUtility.FromJson<SC_TABLE_INFO>(data));
                    break;
                case SUB_SITDOWN:
                    OnSitDown(JsonUtility.FromJson<SC_SITDOWN>(data).member);
                    break;
                case SUB_STANDUP:
                    OnStandUp(JsonUtility.FromJson<SC_CHAIR>(data).chair);
                    break;
                case SUB_READY:
                    m_ForUI.ShowCountdownTime(JsonUtility.FromJson<SC_READY>(data).leftTime);
                    break;
                case SUB_GAME_START:
                    OnGameStart(JsonUtility.FromJson<SC_GAME_START>(data));
                    break;
                case SUB_TURN:
                    OnTurn(JsonUtility.FromJson<SC_TURN>(data));
                    break;
                case SUB_PUT_CARD:
                    OnPutCard(JsonUtility.FromJson<SC_PUT_CARD>(data));
                    break;
                case SUB_PASS:
                    OnPass(JsonUtility.FromJson<SC_PASS>(data));
                    break;
                case SUB_RESULT:
                    OnResult(JsonUtility.FromJson<SC_RESULT>(data));
                    break;
                case SUB_CHAT:
                    SC_CHAT chat = JsonUtility.FromJson<SC_CHAT>(data);
                    GetSeat(chat.chair).UpdateChat(true, chat.text);
                    break;
                case SUB_ROBOT:
                    SC_ROBOT robot = JsonUtility.FromJson<SC_ROBOT>(data);
                    GetSeat(robot.chair).ShowRobot(robot.isRobot);
                    break;
                default:
                    Debug.LogError("Unknown game 42 message " + msg.subcmd);
                    break;
            }
        }

        private void OnTableInfo(SC_TABLE_INFO info)
        {
            for (int i = 0; i < CHAIR_COUNT; i++)
            {
                _chairs[i] = GetChair(info.chairs, i);
                _members[i] = null;
            }
            if (info.members != null)
            {
                foreach (RoomMember member in info.members)
                {
                    _members[member.chair] = member;
                    if (IsMe(member.id))
                    {
                        _myChair = member.chair;
                    }
                }
            }
            RefreshSeats();
            m_ForUI.SetRoundTurn(info.gameNum);
            m_CardTable.SetData(GetTableData(info.midCard, info.leftCards, info.rightCards));
            m_CardTable.SetMePlaying(_myChair >= 0 && _chairs[_myChair].isPlaying);
        }

        private void OnSitDown(RoomMember member)
        {
            _members[member.chair] = member;
            GetSeat(member.chair).SitDown(member, false);
            if (IsMe(member.id))
            {
                _myChair = member.chair;
                RefreshSeats();
            }
            GetSeat(member.chair).ShowSitDownAni(member.chair);
            UIGame42MoveHistory.AddSitDown(member.name);
        }

        private void OnStandUp(int chair)
        {
            UIGame42Player seat = GetSeat(chair);
            UIGame42MoveHistory.AddStandUp(seat.PlayerNickName);
            seat.StandDown();
            _members[chair] = null;
            if (chair == _myChair)
            {
                _myChair = -1;
                m_CardTable.SetMePlaying(false);
                RefreshSeats();
            }
        }

        /// <summary>
        /// A new round: the last round's flights, effects and banners cleared, the chairs as the
        /// server deals them, the dealer marked, the table cleared, then the deal.
        /// </summary>
        private void OnGameStart(SC_GAME_START start)
        {
            m_ForUI.StopCountdownTime();
            m_ForUI.SetRoundTurn(start.gameNum);
            UIGame42MoveHistory.AddMoveHistory(start.gameNum);
            m_CardTable.ResetTable();
            for (int chair = 0; chair < CHAIR_COUNT; chair++)
            {
                GetSeat(chair).PlayClearAni();
                GetSeat(chair).ShowWinTip(false);
                _chairs[chair] = GetChair(start.chairs, chair);
                GetSeat(chair).UpdateChairStatus(_chairs[chair]);
                GetSeat(chair).ChangePlayerDState(chair == start.dealer);
            }
            m_CardTable.SetMePlaying(_myChair >= 0 && _chairs[_myChair].isPlaying);
            StartCoroutine(Deal());
        }

        /// <summary>
        /// The 28 tiles gather in the middle, then go out one at a time to each chair in the round,
        /// and the local player's hand turns over.
        /// </summary>
        private IEnumerator Deal()
        {
            yield return m_ForUI.ShowAndCountDownCoroutine();
            for (int i = 0; i < HAND_COUNT; i++)
            {
                for (int chair = 0; chair < CHAIR_COUNT; chair++)
                {
                    if (_chairs[chair].isPlaying)
                    {
                        GetSeat(chair).OpenCardNumAnimation(i, m_ForUI.StopAniAndGetPushGoldTransforms());
                    }
                }
                yield return new WaitForSeconds(0.12f);
            }
            m_ForUI.StopAni();
            if (_myChair >= 0 && _chairs[_myChair].isPlaying)
            {
                yield return GetSeat(_myChair).ShowRebootAnimationCoro(GetMyHandCards());
            }
        }

        /// <summary>
        /// Only the chair to play counts down. On the local player's turn the hand takes a drag
        /// and the table dims every tile but the open ends.
        /// </summary>
        private void OnTurn(SC_TURN turn)
        {
            for (int chair = 0; chair < CHAIR_COUNT; chair++)
            {
                if (chair != turn.chair)
                {
                    GetSeat(chair).SetPlayerCountDown(0, 0);
                }
            }
            GetSeat(turn.chair).SetPlayerCountDown(turn.leftTime, turn.totalTime);
            if (_myChair < 0)
            {
                return;
            }
            GetSeat(_myChair).SetMyTurn(turn.chair == _myChair, turn.isFirst, turn.left, turn.right);
            if (turn.chair == _myChair && !turn.isFirst)
            {
                m_CardTable.UpdateHighlight(-1);
            }
        }

        /// <summary>
        /// The local player's own tile has landed already: the table is set to the server's. Any
        /// other chair's tile flies from its seat onto the chain.
        /// </summary>
        private void OnPutCard(SC_PUT_CARD put)
        {
            UIGame42Player seat = GetSeat(put.chair);
            seat.SetPlayerCountDown(0, 0);
            UIGame42MoveHistory.AddMoveHistory(seat.PlayerNickName, enTPBetState.enTPBetState_PLAY, put.card, null, 0, 0);
            UIGame42CardTable.TableData data = GetTableData(put.midCard, put.leftCards, put.rightCards);
            if (put.chair == _myChair)
            {
                seat.UpdateCard(put.card);
                m_CardTable.SetData(data);
                return;
            }
            data.isFirstCard = data.leftCards.Length + data.rightCards.Length == 0;
            StartCoroutine(m_CardTable.PlayOtherPutAnim(data, put.isLeft, put.card, seat.GetPlayerHandCard(put.card)));
            seat.ChangeSelfShowOtherHole(Mathf.Max(_chairs[put.chair].cardCount - 1, 0));
        }

        private void OnPass(SC_PASS pass)
        {
            UIGame42Player seat = GetSeat(pass.chair);
            seat.SetPlayerCountDown(0, 0);
            seat.PlayNotActionMask();
            seat.UpdatePlayerLackInfo(pass.notHaveDice);
            UIGame42MoveHistory.AddMoveHistory(seat.PlayerNickName, enTPBetState.enTPBetState_PASS, 0, null, 0, 0);
        }

        /// <summary>
        /// Each player's chips run to the final count with the amount won or lost, the other
        /// players' tiles left are shown, the losers' chips fly to the winner and, as they land,
        /// the winner's banner shows.
        /// </summary>
        private void OnResult(SC_RESULT result)
        {
            m_CardTable.SetMePlaying(false);
            if (_myChair >= 0)
            {
                GetSeat(_myChair).SetMyTurn(false, false, -1, -1);
            }
            UIGame42Player winner = GetSeat(result.winner);
            float landTime = 0f;
            foreach (CmpPlayer player in result.players)
            {
                UIGame42Player seat = GetSeat(player.CharId);
                seat.SetPlayerCountDown(0, 0);
                seat.ShowChipsWin(player.finalJetton - _chairs[player.CharId].totalJetton);
                seat.UpdateCmpPlayer(player);
                seat.ShowHandCards(player.holeCards);
                seat.UpdatePlayerChips(player.finalJetton, true);
                if (seat != winner)
                {
                    landTime = seat.PlayChipFlightOut(winner.GetPlayerShowPosTransform());
                }
            }
            UIGame42MoveHistory.AddMoveHistory(winner.PlayerNickName, 0, result.fee, result.allBet);
            StartCoroutine(ShowWinTip(winner, landTime));
        }

        private IEnumerator ShowWinTip(UIGame42Player winner, float delay)
        {
            yield return new WaitForSeconds(delay);
            winner.ShowWinTip(true);
        }

        /// <summary>
        /// The local player's tiles in hand, empty while watching.
        /// </summary>
        internal int[] GetMyHandCards()
        {
            return _myChair >= 0 ? GetSeat(_myChair).TakePlayerHandCards() : new int[0];
        }

        /// <summary>
        /// The tiles out of play that the pip tracker marks: those on the table.
        /// </summary>
        internal IEnumerable<int> GetHideCardUnfocusColCard()
        {
            return m_CardTable.GetTableCards();
        }

        /// <summary>
        /// The tiles the pip tracker marks as the local player's own.
        /// </summary>
        internal IEnumerable<int> GetHideCardDownFiveCollectCard()
        {
            return GetMyHandCards();
        }

        internal bool IsHaveSitDownPlayer(int chairId)
        {
            return chairId >= 0 && chairId < _members.Length && _members[chairId] != null;
        }

        /// <summary>
        /// An empty seat pressed: the take-in page for that chair, within the room's range.
        /// </summary>
        internal void DoPlayerChangeSeat(int openType, int chairId)
        {
            UIGame42TakeCoinPage.Show(LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().coin, _roomInfo.minGold, _roomInfo.maxGold, GAME_ID, _roomId, openType, chairId);
        }

        internal void CancelRobot()
        {
            UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, GAME_ID, SUB_ROBOT, JsonUtility.ToJson(new SC_ROBOT { chair = _myChair, isRobot = false }));
        }

        /// <summary>
        /// A drag of a tile starts: the table previews where it would go.
        /// </summary>
        internal Vector3[][] GetTablePutPst(cardPutInTable mid, cardPutInTable left, cardPutInTable right)
        {
            _tryPut = new cardPutInTable[] { mid, left, right };
            return m_CardTable.TryPut(mid, left, right);
        }

        internal void CardTableSelect(UIGame42CardTable.PutSide side)
        {
            m_CardTable.SelectPutSide(side);
        }

        internal IEnumerator TablePutCard(UIGame42CardTable.PutSide side, int card, Vector3 position, UIWhirlScp.Orientation whirl)
        {
            return m_CardTable.PlayPutAnim(side, card, position, whirl);
        }

        /// <summary>
        /// The tile has landed: it goes to the server with the way it joins that end.
        /// </summary>
        internal void TablePutCardDragOver(UIGame42CardTable.PutSide side, int card, Vector3 position)
        {
            cardPutInTable put = side == UIGame42CardTable.PutSide.Left ? _tryPut[1] : (side == UIGame42CardTable.PutSide.Right ? _tryPut[2] : _tryPut[0]);
            CS_PUT_CARD request = new CS_PUT_CARD
            {
                card = card,
                connectType = put != null ? put.connectType : connectType.en66,
                isLeft = side == UIGame42CardTable.PutSide.Left
            };
            UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, GAME_ID, SUB_PUT_CARD, JsonUtility.ToJson(request));
        }

        internal void TablePutCardDragInvalid()
        {
            m_CardTable.TryInvalid();
        }
    }
}
