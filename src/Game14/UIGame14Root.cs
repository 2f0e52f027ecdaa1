using System.Collections;
using System.Collections.Generic;
using Big2Proto;
using ClientProto;
using Game14;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// The Big2 table's root: four chairs, the player's own hand and the buttons to play it. It lays
/// the seats out for the room entered and hands each game message of the server to the seats.
///
/// The room: the room-enter reply's roomInfo.fixRoomPrivate is FixRoomBig2Info
/// {"minGold":1000,"maxGold":20000,"gameStatus":{"isPlaying":true,"chairs":[{"chair":1,
/// "member":{"id":"9","name":"Bob","icon":"3","jetton":5000},"isPlaying":true,"playerAction":1,
/// "playCardList":[8,9],"cardCount":11}],"handCards":[]}}: the take-in range and the table as it
/// was (handCards: the player's own cards when the player is back at a chair mid-hand).
///
/// Cards: card = rank * 4 + suit, rank 0..12 = 3,4,..,K,A,2, suit 0..3 = diamonds, clubs, hearts,
/// spades, so a higher number is a higher card.
///
/// Game messages: {"cmd":6,"gameid":"14","subcmd":N,"body":{"privatedata":"JSON"}}, by subcmd:
///  1 sit down  {"chair":1,"member":{"id":"9","name":"Bob","icon":"3","jetton":5000}}; the player
///              sitting down turns the table so that the own chair is at the bottom seat
///  2 stand up  {"chair":1}
///  3 start     {"chairs":[0,1,2,3],"cards":[..13..]}: the chairs dealt in and the player's own
///              cards (none for a spectator)
///  4 turn      {"chair":1,"maxTime":20000,"leftTime":20000}: the chair to play, in milliseconds
///  5 play      {"chair":1,"cards":[8,9],"cardCount":11}: a chair's move, no cards for a pass; the
///              player's own move goes out with the same subcmd as {"cards":[8,9]}
///  6 result    {"results":[{"chair":0,"win":300,"jetton":5300}]}: won (negative: lost) and the
///              chips now at the table
///  7 take-in   {"chair":1,"add":2000,"jetton":7000}: a seated player took more chips
///  8 chat      {"chair":1,"isEmotion":false,"content":"Nice!"}; an emotion's content is the
///              number of its picture
/// Sitting down: the seat's button sends {"cmd":87,"gameid":"14","sitNum":N} and opens the take-in
/// page, which sends the sit-down request (cmd 29).
/// </summary>
public class UIGame14Root : MonoBehaviour
{
    public const string GAME_ID = "14";

    public const int SUB_SITDOWN = 1;
    public const int SUB_STANDUP = 2;
    public const int SUB_GAME_START = 3;
    public const int SUB_TURN = 4;
    public const int SUB_PLAY = 5;
    public const int SUB_RESULT = 6;
    public const int SUB_ADD_CHIPS = 7;
    public const int SUB_CHAT = 8;

    private const int CHAIR_COUNT = 4;
    private const int HAND_SIZE = 13;
    /// <summary>
    /// Seconds between two rounds of the deal, and the flight of the last card.
    /// </summary>
    private const float DEAL_STEP = 0.05f;
    private const float DEAL_FLIGHT = 0.5f;
    private const string CLIP_PLAY_CARD = "Game14PlayCard";

    private static UIGame14Root mInstance;

    /// <summary>
    /// Picks the cards of the player's own hand; the hand's cards are its children.
    /// </summary>
    public SelectManager cardManager;
    /// <summary>
    /// A settlement's arrow: won, lost.
    /// </summary>
    public Sprite[] Arrows;
    /// <summary>
    /// The chair numbers' pictures by chair + 1.
    /// </summary>
    public Sprite[] SitNum;
    /// <summary>
    /// The player's own chair, -1 while watching.
    /// </summary>
    public int mCurSitNum = -1;

    /// <summary>
    /// The seats by place, 0 the bottom one, and the places on the table's large and small layout.
    /// </summary>
    [SerializeField] UIGame14Player[] mPlayers;
    [SerializeField] Transform[] mSeatPlaces;
    [SerializeField] Transform[] mSeatPlacesS;
    [SerializeField] SpriteAtlas mCardAtlas;
    [SerializeField] CardMove mCardPrefab;
    [SerializeField] float mCardSpace = 100f;
    [SerializeField] Button mPlayButton;
    [SerializeField] Button mPassButton;
    [SerializeField] Sprite[] mTalkSprites;

    private FixRoomBig2Info mRoomInfo;
    private RoomMember[] mMembers = new RoomMember[CHAIR_COUNT];
    /// <summary>
    /// The chairs dealt into the running hand.
    /// </summary>
    private bool[] mInHand = new bool[CHAIR_COUNT];
    /// <summary>
    /// True while the hand the room was entered in runs: its own cards are the room entry's.
    /// </summary>
    private bool mSnapshotHand;
    private readonly List<CardMove> mHand = new List<CardMove>();

    public static UIGame14Root GetInstance()
    {
        return mInstance;
    }

    void Awake()
    {
        mInstance = this;
        mPlayButton.onClick.AddListener(OnPlayClick);
        mPassButton.onClick.AddListener(OnPassClick);
        for (int i = 0; i < mPlayers.Length; i++)
        {
            mPlayers[i].SetSit(i);
        }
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

    public Sprite GetCardSprite(int card)
    {
        return mCardAtlas.GetSprite("card_" + card);
    }

    public Transform GetSeatPlace(int index)
    {
        return mSeatPlaces[index];
    }

    public Transform GetSeatPlaceS(int index)
    {
        return mSeatPlacesS[index];
    }

    /// <summary>
    /// Played cards landed on a seat.
    /// </summary>
    public void PlayCardSound()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(CLIP_PLAY_CARD);
    }

    /// <summary>
    /// The player's own seat is in place. Back at a chair in the middle of the hand the room was
    /// entered in, the room entry's own cards go to the hand.
    /// </summary>
    public void ShowOwnHand(AccountBaseInfo account, SC_SUBS_GAME_STATUS status)
    {
        if (!mSnapshotHand || status == null)
        {
            return;
        }
        foreach (ChairStatus chair in status.chairs)
        {
            if (chair.member != null && chair.member.id == account.id && chair.isPlaying)
            {
                ShowHand(status.handCards);
            }
        }
    }

    /// <summary>
    /// The cards of the own hand that are raised, lowest first.
    /// </summary>
    public List<int> GetRaisedCards()
    {
        List<int> cards = new List<int>();
        foreach (CardMove card in mHand)
        {
            if (card.transform.localPosition.y > 0f)
            {
                cards.Add(int.Parse(card.name));
            }
        }
        return cards;
    }

    void OnRoomRevert(int eventId, object param)
    {
        SetUpRoom((SC_CMD_ROOM_ENTER_body)param);
    }

    /// <summary>
    /// The chairs as the room-enter reply has them; a player back at a chair sees the table turned
    /// to it at once. Without a reply the table waits for one and takes no game message.
    /// </summary>
    void SetUpRoom(SC_CMD_ROOM_ENTER_body body)
    {
        if (body == null)
        {
            return;
        }
        mRoomInfo = JsonUtility.FromJson<FixRoomBig2Info>(body.roomInfo.fixRoomPrivate);
        SC_SUBS_GAME_STATUS status = mRoomInfo.gameStatus ?? new SC_SUBS_GAME_STATUS();
        string myId = LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id;
        int myChair = -1;
        mMembers = new RoomMember[CHAIR_COUNT];
        mInHand = new bool[CHAIR_COUNT];
        foreach (ChairStatus chair in status.chairs)
        {
            mMembers[chair.chair] = chair.member;
            mInHand[chair.chair] = chair.isPlaying;
            if (chair.member.id == myId)
            {
                myChair = chair.chair;
            }
        }
        mSnapshotHand = status.isPlaying;
        ClearHand();
        ShowActions(false);
        SetOwnChair(myChair, false);
        foreach (ChairStatus chair in status.chairs)
        {
            GetSeat(chair.chair).RestoreTable(chair);
        }
    }

    /// <summary>
    /// Stops the seats' moves and shows the table from the chair (-1 watching). With walk, each
    /// seat starts where its chair was shown while watching and goes round to its place.
    /// </summary>
    void SetOwnChair(int chair, bool walk)
    {
        mCurSitNum = -1;
        foreach (UIGame14Player seat in mPlayers)
        {
            seat.StopMove();
        }
        mCurSitNum = chair;
        PlayerMode mode = chair >= 0 ? PlayerMode.enPlayerMode_Game : PlayerMode.enPlayerMode_Watch;
        for (int i = 0; i < CHAIR_COUNT; i++)
        {
            UIGame14Player seat = mPlayers[i];
            int shown = GetChair(i);
            seat.SetPlayerMode(mode);
            if (mMembers[shown] != null)
            {
                seat.PlayerEnter(mMembers[shown], mInHand[shown]);
            }
            else
            {
                seat.SetSitShow(mode == PlayerMode.enPlayerMode_Watch);
            }
            seat.SetStartPosition(shown, walk ? shown : i);
            seat.MoveToSeat();
        }
    }

    /// <summary>
    /// The chair the seat at the place shows: the player's own chair is at place 0.
    /// </summary>
    int GetChair(int place)
    {
        return (place + Mathf.Max(mCurSitNum, 0)) % CHAIR_COUNT;
    }

    UIGame14Player GetSeat(int chair)
    {
        return mPlayers[(chair - Mathf.Max(mCurSitNum, 0) + CHAIR_COUNT) % CHAIR_COUNT];
    }

    void OnGameMessage(int eventId, object param)
    {
        SC_CMD_GAME_MESSAGE msg = param as SC_CMD_GAME_MESSAGE;
        if (msg == null || msg.gameid != GAME_ID || msg.body == null || mRoomInfo == null)
        {
            return;
        }
        string data = msg.body.privatedata;
        switch (msg.subcmd)
        {
            case SUB_SITDOWN:
                OnSitDown(JsonUtility.FromJson<SC_CMD_ROOM_SITDOWN_body>(data));
                break;
            case SUB_STANDUP:
                OnStandUp(JsonUtility.FromJson<SC_STANDUP>(data));
                break;
            case SUB_GAME_START:
                OnGameStart(JsonUtility.FromJson<SC_GAME_START>(data));
                break;
            case SUB_TURN:
                OnTurn(JsonUtility.FromJson<SC_TURN>(data));
                break;
            case SUB_PLAY:
                OnPlay(JsonUtility.FromJson<SC_PLAY>(data));
                break;
            case SUB_RESULT:
                OnResult(JsonUtility.FromJson<SC_RESULT>(data));
                break;
            case SUB_ADD_CHIPS:
                OnAddChips(JsonUtility.FromJson<SC_ADD_CHIPS>(data));
                break;
            case SUB_CHAT:
                OnChat(JsonUtility.FromJson<SC_SHOW_MESSAGE>(data));
                break;
            default:
                Debug.LogError("Unknown game 14 message " + msg.subcmd);
                break;
        }
    }

    void OnSitDown(SC_CMD_ROOM_SITDOWN_body info)
    {
        mMembers[info.chair] = info.member;
        mInHand[info.chair] = false;
        if (info.member.id == LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id)
        {
            SetOwnChair(info.chair, true);
        }
        else
        {
            GetSeat(info.chair).PlayerEnter(info.member, false, info);
        }
    }

    void OnStandUp(SC_STANDUP info)
    {
        mMembers[info.chair] = null;
        mInHand[info.chair] = false;
        if (info.chair == mCurSitNum)
        {
            ClearHand();
            ShowActions(false);
            SetOwnChair(-1, false);
        }
        else
        {
            GetSeat(info.chair).SetRese();
            GetSeat(info.chair).PlayerLeave();
        }
    }

    /// <summary>
    /// Every seat starts over; the chairs in the hand get their thirteen cards, face down on the
    /// other seats and face up in the player's own hand.
    /// </summary>
    void OnGameStart(SC_GAME_START info)
    {
        mSnapshotHand = false;
        ClearHand();
        ShowActions(false);
        List<UIGame14Player> dealt = new List<UIGame14Player>();
        for (int chair = 0; chair < CHAIR_COUNT; chair++)
        {
            UIGame14Player seat = GetSeat(chair);
            mInHand[chair] = System.Array.IndexOf(info.chairs, chair) >= 0;
            seat.SetRese();
            if (mMembers[chair] != null)
            {
                seat.SetInGame(mInHand[chair]);
            }
            if (mInHand[chair] && chair != mCurSitNum)
            {
                dealt.Add(seat);
            }
        }
        StopAllCoroutines();
        StartCoroutine(DealCards(dealt, info.cards));
    }

    IEnumerator DealCards(List<UIGame14Player> seats, int[] cards)
    {
        for (int i = 0; i < HAND_SIZE; i++)
        {
            foreach (UIGame14Player seat in seats)
            {
                seat.DealCard(true);
            }
            yield return new WaitForSeconds(DEAL_STEP);
        }
        yield return new WaitForSeconds(DEAL_FLIGHT);
        foreach (UIGame14Player seat in seats)
        {
            seat.ClearDealCards();
        }
        ShowHand(cards);
    }

    void OnTurn(SC_TURN info)
    {
        GetSeat(info.chair).SetTurn(true, info.maxTime, info.leftTime);
        ShowActions(info.chair == mCurSitNum);
    }

    void OnPlay(SC_PLAY info)
    {
        UIGame14Player seat = GetSeat(info.chair);
        seat.SetTurn(false);
        if (info.cards.Length > 0)
        {
            seat.ShowPlayCards(info.cards, info.cardCount);
        }
        else
        {
            seat.SetPass(true);
        }
        if (info.chair == mCurSitNum)
        {
            ShowActions(false);
            RemoveFromHand(info.cards);
        }
    }

    void OnResult(SC_RESULT info)
    {
        mSnapshotHand = false;
        StopAllCoroutines();
        ClearHand();
        ShowActions(false);
        foreach (SettleInfo result in info.results)
        {
            mInHand[result.chair] = false;
            if (mMembers[result.chair] != null)
            {
                mMembers[result.chair].jetton = result.jetton;
            }
            GetSeat(result.chair).ShowSettlement(result.win, result.jetton);
        }
    }

    void OnAddChips(SC_ADD_CHIPS info)
    {
        if (mMembers[info.chair] == null)
        {
            return;
        }
        mMembers[info.chair].jetton = info.jetton;
        UIGame14Player seat = GetSeat(info.chair);
        seat.SetBuyInMoney(info.add, info.jetton, seat.GetName(), int.Parse(seat.GetHead()));
    }

    void OnChat(SC_SHOW_MESSAGE info)
    {
        GetSeat(info.chair).ShowTalk(!info.isEmotion, info.content, mTalkSprites);
    }

    /// <summary>
    /// The raised cards go out as the player's move; the server judges it.
    /// </summary>
    void OnPlayClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
        SendPlay(GetRaisedCards().ToArray());
    }

    void OnPassClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundManager.EFFECT_CTRL);
        SendPlay(new int[0]);
    }

    void SendPlay(int[] cards)
    {
        ShowActions(false);
        CS_PLAY play = new CS_PLAY();
        play.cards = cards;
        UIPageManager.sendGameMessage(GameCommand.CMD_GAME_MESSAGE, GAME_ID, SUB_PLAY, JsonUtility.ToJson(play));
    }

    void ShowActions(bool show)
    {
        mPlayButton.gameObject.SetActive(show);
        mPassButton.gameObject.SetActive(show);
    }

    /// <summary>
    /// The own cards in a row, lowest on the left, each named by its number.
    /// </summary>
    void ShowHand(int[] cards)
    {
        ClearHand();
        int[] sorted = (int[])cards.Clone();
        System.Array.Sort(sorted);
        foreach (int card in sorted)
        {
            CardMove item = Instantiate(mCardPrefab, cardManager.transform);
            item.name = card.ToString();
            item.GetComponent<Image>().sprite = GetCardSprite(card);
            item.gameObject.SetActive(true);
            mHand.Add(item);
        }
        LayOutHand();
    }

    void LayOutHand()
    {
        for (int i = 0; i < mHand.Count; i++)
        {
            mHand[i].transform.localPosition = new Vector3((i - (mHand.Count - 1) / 2f) * mCardSpace, 0f, 0f);
        }
    }

    void RemoveFromHand(int[] cards)
    {
        for (int i = mHand.Count - 1; i >= 0; i--)
        {
            if (System.Array.IndexOf(cards, int.Parse(mHand[i].name)) >= 0)
            {
                Destroy(mHand[i].gameObject);
                mHand.RemoveAt(i);
            }
        }
        LayOutHand();
    }

    void ClearHand()
    {
        foreach (CardMove card in mHand)
        {
            Destroy(card.gameObject);
        }
        mHand.Clear();
    }
}
